using System.Collections.ObjectModel;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// One entry of a menu folder's play menu: a caption and the commands under it.
    /// </summary>
    public class DiscPreviewSubOption
    {
        private string m_captions = string.Empty;
        private ObservableCollection<DiscPreviewCommand> m_commandList;

        public string Captions
        {
            get { return m_captions; }
            set { m_captions = value; }
        }

        public ObservableCollection<DiscPreviewCommand> CommandList
        {
            get { return m_commandList; }
            set { m_commandList = value; }
        }
    }
}
