/*
 * Observable list of BgmListItem, so bound lists refresh on add and remove.
 */
using System.Collections.ObjectModel;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public class BgmListItemCollection : ObservableCollection<BgmListItem>
    {

    }
}
