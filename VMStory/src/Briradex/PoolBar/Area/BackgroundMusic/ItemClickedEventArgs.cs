/*
 * Event data that exposes, read-only, the BgmListItem passed to its constructor as the clicked
 * music item.
 */
using System;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public class ItemClickedEventArgs : EventArgs
    {
        public ItemClickedEventArgs(BgmListItem musicItemClicked)
        {
            this.musicItemClicked = musicItemClicked;
        }

        public BgmListItem MusicItemClicked
        {
            get { return musicItemClicked; }
        }

        private BgmListItem musicItemClicked;
    }
}
