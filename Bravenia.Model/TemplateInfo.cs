namespace Bravenia.Model
{
    /// <summary>
    /// One disc menu template of the current category.
    /// </summary>
    public class TemplateInfo
    {
        public string TemplateName { get; set; }
        public uint TemplateIndex { get; set; }
        public string ThumbnailPath { get; set; }
    }
}
