namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A file type choice: its text and its pattern ("*.wav;*.mp3").
    /// </summary>
    public interface IMusicFilter
    {
        string Descript { get; }

        string Filter { get; }
    }
}
