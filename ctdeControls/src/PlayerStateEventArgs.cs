/*
 * Carries a player's state to TemujinPlayControler.SetState. IsPlaying decides whether the play
 * button asks for pause, and CanPrevious and CanNext enable the skip buttons.
 */
using System;

namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// The state a player reports to the play controller.
    /// </summary>
    public class PlayerStateEventArgs : EventArgs
    {
        public PlayerStateEventArgs(bool isPlaying, bool canPrevious, bool canNext)
        {
            IsPlaying = isPlaying;
            CanPrevious = canPrevious;
            CanNext = canNext;
        }

        public bool IsPlaying { get; private set; }
        public bool CanPrevious { get; private set; }
        public bool CanNext { get; private set; }
    }

    public delegate void PlayerStateEventHandler(PlayerStateEventArgs playState);
}
