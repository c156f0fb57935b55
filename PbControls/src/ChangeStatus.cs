namespace PbControls
{
    /// <summary>What a change button does when it is clicked next: expand, or close again.</summary>
    public enum ChangeStatus
    {
        EXTEND,
        CLOSE,
    }
}
