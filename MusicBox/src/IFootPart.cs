namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music box's footer: the file type filter and the decide and cancel buttons.
    /// </summary>
    public interface IFootPart
    {
        IMusicFilter MusicFilter { get; }
    }
}
