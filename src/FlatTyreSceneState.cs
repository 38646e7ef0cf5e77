/// <summary>
/// Seven states numbered 0 to 6 in declared order, ending at Done.
/// </summary>
public enum FlatTyreSceneState
{
    JackUp,
    Unscrew,
    SpareTyre,
    InsertScrews,
    Screws,
    JackDown,
    Done
}
