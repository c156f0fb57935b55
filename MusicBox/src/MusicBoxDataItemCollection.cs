using System.Collections.ObjectModel;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The rows of the music list.
    /// </summary>
    public class MusicBoxDataItemCollection : ObservableCollection<IMusicBoxDataItem>
    {
    }
}
