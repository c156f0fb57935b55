namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A one-shot delay: TimerTick is raised once, with Args, after Start unless Stop comes first.
    /// </summary>
    public interface IMusicBoxTimerControl
    {
        event TimerTickEventHandler TimerTick;

        object[] Args { get; set; }

        void Start();

        void Stop();
    }
}
