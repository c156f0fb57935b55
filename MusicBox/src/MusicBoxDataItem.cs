/*
 * Represents one row of the music list: a music file known by its path, or a channel known by its
 * name. The MusicData constructor defers to the path constructor. ImageSource and IsSearchItem
 * raise PropertyChanged on every set, so bound rows update.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Lanletec.DataSource.MusicData;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// A music file (from a path or a loaded track) or a channel shown as a row.
    /// </summary>
    public class MusicBoxDataItem : IMusicBoxDataItem, INotifyPropertyChanged
    {
        private MusicBoxDataTypeEnum m_dataType;
        private string m_fileName;
        private string m_shortFileName;
        private IChannelAdvance m_channel;
        private ImageSource m_imageSource;
        /// <summary>
        /// Rows start visible until IsSearchItem is changed.
        /// </summary>
        private Visibility m_isSearchItem = Visibility.Visible;

        public event PropertyChangedEventHandler PropertyChanged;

        public MusicBoxDataItem(string fileName)
        {
            m_dataType = MusicBoxDataTypeEnum.MusicFile;
            m_fileName = fileName;
            // Path.GetFileName keeps only the last segment, so C:\Music\a.mp3 gives a.mp3, and a
            // null path gives null.
            m_shortFileName = Path.GetFileName(fileName);
        }

        public MusicBoxDataItem(MusicData music) : this(music.FilePath)
        {
        }

        public MusicBoxDataItem(IChannelAdvance channel)
        {
            m_dataType = MusicBoxDataTypeEnum.Channel;
            m_channel = channel;
            // A channel has no file, so both names take the channel's Name, which the file-name
            // search strategy then matches against.
            m_fileName = channel.Name;
            m_shortFileName = channel.Name;
        }

        public MusicBoxDataTypeEnum DataType
        {
            get { return m_dataType; }
        }

        public string FileName
        {
            get { return m_fileName; }
        }

        public string ShortFileName
        {
            get { return m_shortFileName; }
        }

        public IChannelAdvance Channel
        {
            get { return m_channel; }
        }

        public ImageSource ImageSource
        {
            get { return m_imageSource; }
            set
            {
                m_imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public Visibility IsSearchItem
        {
            get { return m_isSearchItem; }
            set
            {
                m_isSearchItem = value;
                OnPropertyChanged("IsSearchItem");
            }
        }

        /// <summary>
        /// Returns the short name, so a row shown without a template displays just the file or
        /// channel name.
        /// </summary>
        public override string ToString()
        {
            return m_shortFileName;
        }

        private void OnPropertyChanged(string name)
        {
            // Copying the handler to a local avoids a null call if the last subscriber leaves
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
