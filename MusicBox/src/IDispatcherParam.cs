namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The state of the parts at the time a command is sent.
    /// </summary>
    public interface IDispatcherParam
    {
        CurrentTabEnum TabEnum { get; }

        string FolderPath { get; }

        string SearchKey { get; }

        IMusicFilter MusicFilter { get; }
    }
}
