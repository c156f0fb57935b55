namespace PbCore
{
    /// <summary>
    /// The notices MessagerManager passes between the material areas.
    /// </summary>
    public enum MessagerType
    {
        MATERIAL_EXPAND_CHANGED,
        MATERIAL_SELECT_CHANGE,
    }
}
