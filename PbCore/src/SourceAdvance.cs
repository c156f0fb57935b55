using System.ComponentModel;
using System.Windows;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;

namespace PbCore
{
    /// <summary>
    /// A scene of the made timeline as the story boards show it: its place, its comment, the
    /// material it shows and whether it is playing.
    /// </summary>
    public class SourceAdvance : INotifyPropertyChanged
    {
        private ISource m_Source;
        private string m_CommentInfo = string.Empty;
        private Visibility m_IsPlaying = Visibility.Hidden;

        public SourceAdvance(ISource source, int index, SourceType type, IMaterialAdvanceBase material)
        {
            m_Source = source;
            Index = index;
            Type = type;
            Material = material;
            ActiveRange = new ActiveRange(0, 0);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ISource Source
        {
            get { return m_Source; }
        }

        public int Index { get; private set; }

        public SourceType Type { get; set; }

        public IMaterialAdvanceBase Material { get; set; }

        /// <summary>
        /// Where the scene starts in its material.
        /// </summary>
        public ActiveRange ActiveRange { get; set; }

        public IRange TimelineRange
        {
            get { return m_Source.TimelineRange; }
        }

        public ITitle Title
        {
            get { return m_Source.Title; }
            set { m_Source.Title = value; }
        }

        public string VedioFile
        {
            get { return m_Source.VedioFile; }
        }

        public bool HasNoTitle
        {
            get { return null == m_Source.Title; }
        }

        /// <summary>
        /// The comment shown under the scene.
        /// </summary>
        public string CommentInfo
        {
            get { return m_CommentInfo; }
            set
            {
                m_CommentInfo = value;
                OnPropertyChanged("CommentInfo");
            }
        }

        /// <summary>
        /// Shows the playing mark on the scene.
        /// </summary>
        public Visibility IsPlaying
        {
            get { return m_IsPlaying; }
            set
            {
                m_IsPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
