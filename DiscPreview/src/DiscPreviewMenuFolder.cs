using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// One folder of the disc menu tree (top menu, playlist folder, playlist, chapters...), bound to
    /// the preview tree: OpenFlag and SelectFlag follow the tree item's expanded and selected state.
    /// MenuFolderType is the folder type named in the preview file ("TopMenu", "PlayLists",
    /// "PartOfPlayLists", "PlayList", "Chapters", "OnlinePlayLists"...).
    /// </summary>
    public class DiscPreviewMenuFolder : INotifyPropertyChanged
    {
        private int m_menuFolderID;
        private string m_menuFolderType = string.Empty;
        private string m_menuFolderCaption = string.Empty;
        private bool m_menuFolderVisible;
        private bool m_selectTable;
        private bool m_openFlag;
        private bool m_selectFlag;
        private string m_isImageEnable = "Visible";
        private object m_bitSource;
        private double m_margin;
        private ObservableCollection<DiscPreviewMenuFolder> m_menuFolderList;
        private ObservableCollection<DiscPreviewMenuFolder> m_onlinePlayListsList;
        private ObservableCollection<DiscPreviewMenuFolder> m_calenderList;
        private ObservableCollection<DiscPreviewMenuFolder> m_mapViewList;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public int MenuFolderID
        {
            get { return m_menuFolderID; }
            set { m_menuFolderID = value; }
        }

        public string MenuFolderType
        {
            get { return m_menuFolderType; }
            set { m_menuFolderType = value; }
        }

        public string MenuFolderCaption
        {
            get { return m_menuFolderCaption; }
            set { m_menuFolderCaption = value; OnPropertyChanged("MenuFolderCaption"); }
        }

        public bool MenuFolderVisible
        {
            get { return m_menuFolderVisible; }
            set { m_menuFolderVisible = value; }
        }

        /// <summary>
        /// The folder can be chosen in the menu (its preview can be shown).
        /// </summary>
        public bool SelectTable
        {
            get { return m_selectTable; }
            set { m_selectTable = value; }
        }

        public bool OpenFlag
        {
            get { return m_openFlag; }
            set { m_openFlag = value; OnPropertyChanged("OpenFlag"); }
        }

        public bool SelectFlag
        {
            get { return m_selectFlag; }
            set { m_selectFlag = value; OnPropertyChanged("SelectFlag"); }
        }

        /// <summary>
        /// Visibility of the folder's icon, as a Visibility name ("Visible", "Collapsed").
        /// </summary>
        public string IsImageEnable
        {
            get { return m_isImageEnable; }
            set { m_isImageEnable = value; OnPropertyChanged("IsImageEnable"); }
        }

        /// <summary>
        /// The folder's icon (an image source of the UI).
        /// </summary>
        public object BitSource
        {
            get { return m_bitSource; }
            set { m_bitSource = value; OnPropertyChanged("BitSource"); }
        }

        /// <summary>
        /// Indent of the folder's item in the tree.
        /// </summary>
        public double Margin
        {
            get { return m_margin; }
            set { m_margin = value; OnPropertyChanged("Margin"); }
        }

        public ObservableCollection<DiscPreviewMenuFolder> MenuFolderList
        {
            get { return m_menuFolderList; }
            set { m_menuFolderList = value; }
        }

        /// <summary>
        /// The online album playlists folders under a top menu.
        /// </summary>
        public ObservableCollection<DiscPreviewMenuFolder> OnlinePlayListsList
        {
            get { return m_onlinePlayListsList; }
            set { m_onlinePlayListsList = value; }
        }

        /// <summary>
        /// The calendar folders ("PartOfYearLists") under a top menu.
        /// </summary>
        public ObservableCollection<DiscPreviewMenuFolder> CalenderList
        {
            get { return m_calenderList; }
            set { m_calenderList = value; }
        }

        /// <summary>
        /// The map view folders ("MapView") under a top menu.
        /// </summary>
        public ObservableCollection<DiscPreviewMenuFolder> MapViewList
        {
            get { return m_mapViewList; }
            set { m_mapViewList = value; }
        }
    }
}
