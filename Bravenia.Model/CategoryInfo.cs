namespace Bravenia.Model
{
    /// <summary>
    /// One template category offered by the authoring server for the current disc type.
    /// </summary>
    public class CategoryInfo
    {
        public string CategoryName { get; set; }
        public uint CategoryIndex { get; set; }
    }
}
