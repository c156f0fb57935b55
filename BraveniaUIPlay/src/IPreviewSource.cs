namespace Bravenia.UI.Play
{
    /// <summary>
    /// One picture of a PreviewTimeline: its place in the timeline and the URL of its image.
    /// InPoint and OutPoint are in milliseconds.
    /// </summary>
    public interface IPreviewSource
    {
        int Index { get; set; }
        ulong InPoint { get; set; }
        ulong OutPoint { get; set; }
        string ImageURL { get; }
    }
}
