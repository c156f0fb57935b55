namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A command sent through MusicBoxDispatcher; ConfigureCommand fills its Param.
    /// </summary>
    public interface IMusicBoxCommand
    {
        MusicBoxCommandEnum Option { get; }

        IDispatcherParam Param { get; set; }
    }
}
