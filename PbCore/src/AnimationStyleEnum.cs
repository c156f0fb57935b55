namespace PbCore
{
    /// <summary>
    /// How a material item marks its animation in the tray.
    /// </summary>
    public enum AnimationStyleEnum
    {
        Simple,
        IsMarksAnimated,
        TailMarker,
    }
}
