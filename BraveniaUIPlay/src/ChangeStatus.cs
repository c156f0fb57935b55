namespace Bravenia.UI.Play
{
    /// <summary>
    /// Status of a ChangeButtonBase: a click toggles Default and Change.
    /// </summary>
    public enum ChangeStatus
    {
        Default,
        Change
    }
}
