namespace Bravenia.Model
{
    /// <summary>
    /// One slideshow transition offered by the authoring server.
    /// </summary>
    public class SlideShowData
    {
        public string TransitionName { get; set; }
        public uint TransitionIndex { get; set; }
        public string TransitionFilePath { get; set; }
    }
}
