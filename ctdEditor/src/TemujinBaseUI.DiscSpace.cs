using System.Windows.Threading;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// Shows the disc space again: the capacity of the disc in the drive (or of a blank disc
        /// of the export's kind), the space already used on it and the space the project needs.
        /// Called from any thread.
        /// </summary>
        private void RushSpaceShow()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateRushSpaceShow(RushSpaceShow));
                return;
            }
            if (dsdDiscSpace != null)
            {
                dsdDiscSpace.SetSpace(m_MediaMaxCapacity, m_MediaUsedSpace, m_MediaRequireSpace);
            }
        }
    }
}
