namespace PbCore
{
    /// <summary>
    /// Whether a movie in the tray is shown split into its scenes (EXTEND_ON), as one item (EXTEND_OFF), or is the header of a split movie.
    /// </summary>
    public enum AnimationExtendType
    {
        EXTEND_OFF,
        EXTEND_ON,
        ANIMATIONEXTENDTYPE_HEADER,
    }
}
