public enum FlatTyreSceneState
{
    Screws
}
