namespace PbControls
{
    /// <summary>Which edge of the list the dragged item is held past.</summary>
    public enum OutLineType
    {
        None,
        Left,
        Right,
    }
}
