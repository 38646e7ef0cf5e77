/// <summary>
/// Dialogue.OpenDialogueYesNo opens the coin shop on yes only for GoToStore.
/// </summary>
public enum DialogueMode
{
    GoToStore
}
