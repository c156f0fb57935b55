using System;

namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// What the play controller asks of the player: the pressed button, the volume and mute state.
    /// </summary>
    public class PlayCotrolerEventArgs : EventArgs
    {
        public PlayCotrolerEventArgs(PlayControlButton btnState, double volume, bool isMute)
        {
            BtnState = btnState;
            Volume = volume;
            IsMute = isMute;
        }

        public PlayControlButton BtnState { get; private set; }
        public double Volume { get; private set; }
        public bool IsMute { get; private set; }
    }

    public delegate void PlayCotrolerEventHandler(PlayCotrolerEventArgs args);
}
