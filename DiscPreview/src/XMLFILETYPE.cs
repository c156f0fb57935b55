namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// Where the contents handed to the preview come from.
    /// </summary>
    public enum XMLFILETYPE
    {
        PROJECT
    }
}
