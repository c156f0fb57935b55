using System.Collections.Generic;
using Lanletec.FileSelect;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music box's body: its tabs, the channel tree and folder tree, and the selected rows.
    /// </summary>
    public interface IBodyPart
    {
        IList<IMusicBoxDataItem> SelectedItems { get; }

        IChannelAdvance SelectedChannel { get; }

        IFolder SelectedFolder { get; }

        CurrentTabEnum TabEnum { get; set; }

        int SelectedChannelNum { get; }
    }
}
