namespace PbCore
{
    /// <summary>
    /// What a drag brings: no material, material files, or a movie's pictures.
    /// </summary>
    public enum DragDropFileType
    {
        Normal,
        Material,
        PICTURE_ANIMATION,
    }
}
