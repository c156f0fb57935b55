namespace PbCore
{
    /// <summary>
    /// How the template list is grouped.
    /// </summary>
    public enum DataViewMode
    {
        Theme,
        Category,
    }
}
