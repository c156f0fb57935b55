using System;
using Bravenia.UI.ctdeControls;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// A player page that the main window shows in place of the disc menu preview: it plays what
    /// a menu command names, is driven by the play controller under it, reports its state back to
    /// the controller and asks to go back to the menu when it is done.
    /// </summary>
    public interface ITemujinPlayer
    {
        event PlayerStateEventHandler StateChange;

        event Action Back;

        void Initialize(Bravenia.Logic.TemujinApp.TemujinApp temujinApp);

        /// <summary>
        /// source: the list to play; startContentIndex / startChapterIndex: where to start, -1 for
        /// the beginning.
        /// </summary>
        void SetSource(object source, int startContentIndex, int startChapterIndex);

        void ExecuteAcion(PlayControlButton btnState, double volume, bool isMute);

        void Stop();
    }
}
