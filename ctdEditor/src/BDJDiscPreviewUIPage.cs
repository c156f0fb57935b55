using System.Collections;
using System.Collections.ObjectModel;
using Bravenia.Logic.DiscPreview;
using Bravenia.Model;
using Bravenia.Utility;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The BD-J preview page as the main window and the edit window use it (ITemujinDiscPreview):
    /// start-up from the editor's logic, updates, the edit and drag-and-drop states, navigation to
    /// the players, and the menu tree of the edit window kept in step through PreviewUpdated /
    /// UpdateDiscpreviewArea.
    /// </summary>
    public partial class BDJDiscPreviewPage : ITemujinDiscPreview, IDiscPreviewNavigate
    {
        private bool m_isStartByEditUI = false;
        private bool isEditable;

        public BDJDiscPreviewPage(bool isStartByEditUI)
        {
            InitializeComponent();
            m_isStartByEditUI = isStartByEditUI;
        }

        public bool Initialize(Bravenia.Logic.TemujinApp.TemujinApp temujinApp, TemujinBaseUI baseUI)
        {
            if (temujinApp == null || baseUI == null)
            {
                return false;
            }
            SetTemujinInterface(baseUI);
            SetLogicInterface(temujinApp.GetDiscPreviewInterface());
            SetLogicInterface(temujinApp.GetContentsEditorInterface());
            BDJSettingInterfaceDiscEditor(temujinApp.GetDiscEditorInterface());
            return true;
        }

        /// <summary>
        /// The preview's image element, under the name the inline edit commands use.
        /// </summary>
        internal DiscPreviewAreaImage discPreviewImg
        {
            get { return currentImage; }
        }

        public DiscPreviewMenuFolder CurMenuFolder
        {
            get { return m_currentMenuFolder; }
            set
            {
                m_currentMenuFolder = value;
                if (value != null)
                {
                    m_currentMenuFolderID = value.MenuFolderID;
                }
            }
        }

        public bool Editable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }

        public void SetEditState(bool bEditable)
        {
            isEditable = bEditable;
        }

        public void SetDragDropState(bool bEnable)
        {
            this.AllowDrop = bEnable;
        }

        public bool Update(bool bKeepState)
        {
            UpdataForDiscPreView(bKeepState, m_TemujinUI.CurPlaylistName, m_TemujinUI.CurPlaylistType, false, true, false, false);
            return true;
        }

        public bool Update(DiscPreviewUpdateInfo info)
        {
            if (null == info)
            {
                return false;
            }
            UpdataForDiscPreView(info.HasDataToExport, info.PlaylistName, info.PlaylistType, info.IsKeepTreeState, info.IsDiscPreviewShowing, info.IsProjectFile, info.IsTopMenu);
            return true;
        }

        public void DestroyLayout(PreviewAreaBkType bkType)
        {
            if (m_layoutFactory != null)
            {
                m_layoutFactory.DestoryLayout();
            }
            BDJClearDiscAreaResource();
        }

        public void NavigateToTopMenu()
        {
            ClickTopMenu();
        }

        public void Dispose()
        {
            if (this.currentImage.Source != null)
            {
                this.currentImage.Source = null;
            }
        }

        public event NavigateEventHandler Navigated;

        public void RaiseNavigateEvent(NavigateEventArgs e)
        {
            NavigateEventHandler handler = Navigated;
            if (handler != null)
            {
                handler(e);
            }
        }

        public event DiscPreviewUpdateEventHandler PreviewUpdated;

        /// <summary>
        /// Hands the shown tree to the edit window's menu tree.
        /// </summary>
        private void RaiseUpdateTreeEvent()
        {
            DiscPreviewUpdateEventHandler handler = PreviewUpdated;
            if (handler == null)
            {
                return;
            }
            DiscPreviewBindingCollection colls = new DiscPreviewBindingCollection();
            colls.MenuTreeHeader = trvMovieMenu.Header as DiscPreviewMenuFolder;
            colls.MenuTreeDataCollection = BDJ_DiscPreviewDataList;
            colls.TopMenuSelectable = colls.MenuTreeHeader != null && colls.MenuTreeHeader.SelectTable;
            colls.CurMenuFolderID = m_currentMenuFolderID;
            handler(colls);
        }

        /// <summary>
        /// A folder chosen in the edit window's menu tree: shown as a click on it.
        /// </summary>
        public void UpdateDiscpreviewArea(object sender)
        {
            StartClickTimer(sender);
        }

        /// <summary>
        /// A page-turn button of the preview: the linked folder is shown as a click on it.
        /// </summary>
        public void DiscPreviewTransitPage(object discPreviewMenuFolder)
        {
            StartClickTimer(discPreviewMenuFolder);
        }

        /// <summary>
        /// The folders the tree shows.
        /// </summary>
        public ObservableCollection<DiscPreviewMenuFolder> GetMenuFolderCollection()
        {
            return BDJTreeviewItemSource().ItemsSource as ObservableCollection<DiscPreviewMenuFolder>;
        }

        /// <summary>
        /// The folders last read from the preview.
        /// </summary>
        public ObservableCollection<DiscPreviewMenuFolder> GetPreviewDatalist()
        {
            return DiscPreviewDataList;
        }

        /// <summary>
        /// The contents a play command names, as the files of the project that the players play:
        /// each content's file with its in and out points and, for a movie, its chapters.
        /// </summary>
        private ArrayList BDJSettingDiscPreviewContenDef(ObservableCollection<PartsContenDef> contentDefs)
        {
            return DiscPreviewData.DiscPreviewContents.ToMediaFiles(contentDefs);
        }
    }
}
