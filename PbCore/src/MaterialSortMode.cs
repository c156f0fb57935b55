namespace PbCore
{
    /// <summary>
    /// Sort direction of the material tray.
    /// </summary>
    public enum MaterialSortMode
    {
        DESC,
    }
}
