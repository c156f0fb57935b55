using System.Windows;
using System.Windows.Media;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A row of the music list.
    /// </summary>
    public interface IMusicBoxDataItem
    {
        MusicBoxDataTypeEnum DataType { get; }

        string FileName { get; }

        string ShortFileName { get; }

        ImageSource ImageSource { get; set; }

        Visibility IsSearchItem { get; set; }
    }
}
