/*
 * Dialog where the user picks an existing playlist, names a new one, or chooses the PMB option.
 * The constructor takes the playlist names, the work type, the export format, the starting index
 * and the file source. OnLoaded enables options according to per-format playlist limits. OK and
 * Cancel store the outcome, which the caller reads through IsClickOk, ExistPlaylistIsSelected,
 * IsSelectPMB, SelectedPlayListName and SelectedIndex.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using Bravenia.UI;
using Temujin.Model;
using Bravenia.UI.Base;
using System.Text;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeControl;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for SelectPlayListUI.xaml
    /// </summary>
    public partial class SelectPlayListUI : Window
    {
        public SelectPlayListUI(List<String> playList, PlayListType workType, DISC_FORMAT exportFormat, int selectedIndex, AddedFileSource fileSource)
        {
            InitializeComponent();

            // A null list becomes an empty list, so the Count checks in OnLoaded take the "no
            // existing playlists" path.
            if (playList == null)
            {
                m_PlayList = new List<String>();
            }
            else
            {
                m_PlayList = playList;
            }

            m_WorkType = workType;
            m_ExportFormat = exportFormat;
            m_SelectedIndex = selectedIndex;

            m_StringLoader = new StringLoader();

            txtFromPMB.Text = String.Format(m_StringLoader.GetString(ID_PMB_CONTENT), m_StringLoader.GetString(ID_PMB_UNLABLE));

            // The PMB panel is shown only when the file source includes PMB.
            if (fileSource == AddedFileSource.FilesFoldersAndPMB)
            {
                this.FromPMBPanel.Visibility = Visibility.Visible;
            }
            else
            {
                this.FromPMBPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// With existing playlists, the dialog preselects the given index and checks the "existing"
        /// option. Then the export format and work type decide whether the playlist limit blocks a
        /// new playlist. With no playlists, only the "new" option is offered.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            this.Title = m_StringLoader.GetString(ID_WIN_TITLE);

            this.cmbExistPlaylist.ItemsSource = m_PlayList;

            if (m_PlayList.Count > 0)
            {
                this.cmbExistPlaylist.SelectedIndex = m_SelectedIndex;

                this.rdoExistPlaylist.IsChecked = true;
                this.rdoExistPlaylist.IsEnabled = true;
                this.cmbExistPlaylist.IsEnabled = true;

                bool isStopNewPlayList = false;

                switch (this.m_ExportFormat)
                {
                    case DISC_FORMAT.FORMAT_BDJ:

                        // Under BD-J only mixed playlists are limited. Example: with 52 mixed
                        // playlists, new ones are blocked. Other work types are never blocked
                        // here.
                        if ((m_WorkType == PlayListType.MixPlayList) && (m_PlayList.Count >= MAX_COUNT_BDJ))
                        {
                            isStopNewPlayList = true;
                        }

                        break;

                    // HDMV allows 5 still-picture playlists and 30 video playlists. DVD-Video
                    // allows 5 and 15. Mixed playlists are not limited for either format.
                    case DISC_FORMAT.FORMAT_HDMVDVD:

                        if (m_WorkType == PlayListType.StillMapPlayList)
                        {
                            if (m_PlayList.Count >= MAX_COUNT_HDMV_PICTURE)
                            {
                                isStopNewPlayList = true;
                            }
                        }
                        else if (m_WorkType == PlayListType.VideoPlayList)
                        {
                            if (m_PlayList.Count >= MAX_COUNT_HDMV_VIDEO)
                            {
                                isStopNewPlayList = true;
                            }
                        }

                        break;

                    case DISC_FORMAT.FORMAT_DVDVIDEO:

                        if (m_WorkType == PlayListType.StillMapPlayList)
                        {
                            if (m_PlayList.Count >= MAX_COUNT_DVDVIDEO_PICTURE)
                            {
                                isStopNewPlayList = true;
                            }
                        }
                        else if (m_WorkType == PlayListType.VideoPlayList)
                        {
                            if (m_PlayList.Count >= MAX_COUNT_DVDVIDEO_VIDEO)
                            {
                                isStopNewPlayList = true;
                            }
                        }

                        break;
                }

                this.rdoNewtPlaylist.IsChecked = false;
                this.txtNewtPlaylist.IsEnabled = false;

                // Reaching a limit disables both the new-playlist option and the PMB option,
                // leaving only the existing playlists.
                if (isStopNewPlayList)
                {
                    this.rdoNewtPlaylist.IsEnabled = false;
                    this.rbFromPMB.IsEnabled = false;
                    this.txtFromPMBLable.IsEnabled = false;
                }
                else
                {
                    this.rdoNewtPlaylist.IsEnabled = true;
                    SetNewPlaylistName();
                }
            }
            else
            {
                this.rdoExistPlaylist.IsChecked = false;
                this.rdoExistPlaylist.IsEnabled = false;
                this.cmbExistPlaylist.IsEnabled = false;
                this.rdoNewtPlaylist.IsChecked = true;
                this.rdoNewtPlaylist.IsEnabled = true;
                this.txtNewtPlaylist.IsEnabled = true;
                SetNewPlaylistName();
            }

            // Work types other than these three leave the header text unchanged.
            switch (this.m_WorkType)
            {
                case PlayListType.MixPlayList:
                    this.txtTitle.Text = m_StringLoader.GetString(ID_MIX_TITLE);
                    break;

                case PlayListType.StillMapPlayList:
                    this.txtTitle.Text = m_StringLoader.GetString(ID_PICTURE_TITLE);
                    break;

                case PlayListType.VideoPlayList:
                    this.txtTitle.Text = m_StringLoader.GetString(ID_VIDEO_TITLE);
                    break;
            }
        }

        /// <summary>
        /// Fills the new-name box with FolderName cut to 40 characters. Example: a 45-character
        /// folder name gives its first 40 characters. FolderName must be set before loading for
        /// this to take effect.
        /// </summary>
        private void SetNewPlaylistName()
        {
            if (!string.IsNullOrEmpty(m_FolderName))
            {
                if (m_FolderName.Length > MAX_LENGTH_PLAYLIST_NAME)
                {
                    string text = m_FolderName.Substring(0, MAX_LENGTH_PLAYLIST_NAME);
                    this.txtNewtPlaylist.Text = text;
                }
                else
                {
                    this.txtNewtPlaylist.Text = m_FolderName;
                }
            }
            else
            {
                this.txtNewtPlaylist.Text = string.Empty;
            }
        }

        /// <summary>
        /// Only the input that belongs to the chosen option stays enabled and in the tab order.
        /// </summary>
        private void OnSelectExist(object sender, RoutedEventArgs e)
        {
            this.rdoExistPlaylist.IsTabStop = true;
            this.cmbExistPlaylist.IsEnabled = true;

            this.rdoNewtPlaylist.IsTabStop = false;
            this.txtNewtPlaylist.IsEnabled = false;
        }

        private void OnSelectNew(object sender, RoutedEventArgs e)
        {
            this.rdoExistPlaylist.IsTabStop = false;
            this.cmbExistPlaylist.IsEnabled = false;

            this.rdoNewtPlaylist.IsTabStop = true;
            this.txtNewtPlaylist.IsEnabled = true;
        }

        /// <summary>
        /// The arrow keys move the check between the two radio buttons, but only toward an enabled
        /// one. The key is marked handled in any case, so arrows never move focus anywhere else.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            RadioButton rdoWork = sender as RadioButton;

            if ((e.Key == Key.Left) || (e.Key == Key.Up))
            {
                if (rdoWork == this.rdoNewtPlaylist && this.rdoExistPlaylist.IsEnabled)
                {
                    this.rdoExistPlaylist.IsChecked = true;
                    Keyboard.Focus(this.rdoExistPlaylist);
                }

                e.Handled = true;
            }
            else if ((e.Key == Key.Right) || (e.Key == Key.Down))
            {
                if (rdoWork == this.rdoExistPlaylist && this.rdoNewtPlaylist.IsEnabled)
                {
                    this.rdoNewtPlaylist.IsChecked = true;
                    Keyboard.Focus(this.rdoNewtPlaylist);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// The existing option is checked first, then PMB, and the new name last. A new name is
        /// trimmed. If it is empty, for example "   ", a message is shown and the dialog stays
        /// open.
        /// </summary>
        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            if (this.rdoExistPlaylist.IsChecked == true)
            {
                m_ExistPlaylistIsSelected = true;
                this.m_SelectedIndex = this.cmbExistPlaylist.SelectedIndex;

                // The name comes from the combo box's text, and the index from its selection.
                this.m_SelectedPlayListName = this.cmbExistPlaylist.Text;
            }
            else if (this.rbFromPMB.IsChecked == true)
            {
                // The PMB choice returns a null name and keeps the incoming SelectedIndex.
                this._isSelectPMB = true;
                this.m_ExistPlaylistIsSelected = false;
                this.m_SelectedPlayListName = null;
            }
            else
            {
                string newPlaylistName = this.txtNewtPlaylist.Text.Trim();

                if (string.IsNullOrEmpty(newPlaylistName))
                {
                    String msg = m_StringLoader.GetString(ID_DISC_MSG_NON_PLAYLIST_NAME);
                    String title = m_StringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);

                    MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.None);
                    return;
                }

                m_ExistPlaylistIsSelected = false;
                this.m_SelectedPlayListName = newPlaylistName;
            }
            
            // IsClickOk becomes true only after one of the branches has stored a result.
            this.m_IsClickOk = true;
            this.Close();
        }

        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            this.m_IsClickOk = false;
            this.Close();
        }

        public String SelectedPlayListName
        {
            set
            {
                this.m_SelectedPlayListName = value;
            }
            get
            {
                return this.m_SelectedPlayListName;
            }
        }

        public bool IsClickOk
        {
            get
            {
                return this.m_IsClickOk;
            }
        }

        public bool ExistPlaylistIsSelected
        {
            get
            {
                return this.m_ExistPlaylistIsSelected;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return this.m_SelectedIndex;
            }
        }

        public string FolderName
        {
            set
            {
                m_FolderName = value;
            }

            get
            {
                return m_FolderName;
            }
        }

        public bool IsSelectPMB
        {
            get
            {
                return this._isSelectPMB;
            }
        }
        /// <summary>
        /// Setting this updates the PMB radio text at once, using the string loader created in the
        /// constructor.
        /// </summary>
        public bool IsHasLable
        {
            set
            {
                _isHasLabel = value;
                SetTextFromPMB();
            }
        }
        private void SetTextFromPMB()
        {
            if (this._isHasLabel)
            {
                this.rbFromPMBText.Text = m_StringLoader.GetString(ID_PMB_LABLE);
            }
            else
            {
                this.rbFromPMBText.Text = m_StringLoader.GetString(ID_PMB_UNLABLE);
            }
        }

        private const string ID_DISC_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";
        private const string ID_MIX_TITLE              = "D_PLIST_STR_3";
        private const string ID_VIDEO_TITLE            = "D_PLIST_STR_3_1";
        private const string ID_PICTURE_TITLE          = "D_PLIST_STR_3_2";
        private const string ID_WIN_TITLE              = "D_PLIST_STR_1";

        private const string ID_DISC_MSG_NON_PLAYLIST_NAME    = "DISC_MSG_NON_PLAYLIST_NAME";
        private const string ID_PMB_LABLE = "D_PLIST_STR_4_3";
        private const string ID_PMB_UNLABLE = "D_PLIST_STR_4_3_1";
        private const string ID_PMB_CONTENT = "D_PLIST_STR_4_4";

        public static RoutedCommand m_AccessKey_Exit = new RoutedCommand();

        /// <summary>
        /// Per-format counts at which OnLoaded blocks a new playlist.
        /// </summary>
        private const int MAX_COUNT_BDJ           = 52;
        private const int MAX_COUNT_DVDVIDEO_PICTURE = 5;
        private const int MAX_COUNT_DVDVIDEO_VIDEO   = 15;
        private const int MAX_COUNT_HDMV_PICTURE  = 5;
        private const int MAX_COUNT_HDMV_VIDEO    = 30;

        /// <summary>
        /// New-playlist names taken from FolderName are cut to this length.
        /// </summary>
        private const int MAX_LENGTH_PLAYLIST_NAME = 40;

        private string m_FolderName = String.Empty;

        private PlayListType m_WorkType    = PlayListType.UnKnownPlayList;
        private DISC_FORMAT  m_ExportFormat = DISC_FORMAT.FORMAT_NONE;

        string m_SelectedPlayListName = "";

        bool _isSelectPMB;

        /// <summary>
        /// Holds the starting index on entry. It is overwritten with the combo selection only when
        /// OK is clicked with the existing option checked.
        /// </summary>
        int m_SelectedIndex;

        private const int CODE_TYPE_OF_TEXT = 54936;

        bool m_IsClickOk;
        bool m_ExistPlaylistIsSelected;

        List<String> m_PlayList;

        private StringLoader m_StringLoader;


        AddFileFromType _fromType = AddFileFromType.Other;

        bool _isHasLabel;
    }

}
