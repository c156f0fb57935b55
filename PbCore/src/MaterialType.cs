namespace PbCore
{
    /// <summary>
    /// What kind of file a piece of material is.
    /// </summary>
    public enum MaterialType
    {
        Movie,
        Picture,
    }
}
