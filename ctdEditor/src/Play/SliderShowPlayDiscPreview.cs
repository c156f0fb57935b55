namespace Bravenia.UI.Play
{
    /// <summary>
    /// Plays a slideshow command of the disc menu preview: its pictures one after another, as the
    /// list player plays files.
    /// </summary>
    public class SliderShowPlayDiscPreview : ListPlayDiscPreview
    {
    }
}
