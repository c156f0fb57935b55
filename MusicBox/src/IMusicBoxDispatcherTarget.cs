namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A part that receives the commands sent through MusicBoxDispatcher.
    /// </summary>
    public interface IMusicBoxDispatcherTarget
    {
        void HookCommandMessage(object excuter, IMusicBoxCommand command, IDispatcherParam param);
    }
}
