/*
 * Shows a dialog where the user picks between clustering events across everything or within one
 * playlist chosen from a combo box, and reports that choice through read-only properties once it
 * closes. Before the dialog is shown, the caller supplies a clustering type, a default selection
 * index, and either a generic playlist list or separate video and photo name lists. On load the
 * dialog resets to the all-mode radio button, and FileMenuItemLoad fills the combo box with styled
 * header and item rows. The playlist radio button is enabled only when there is something to list.
 * Radio clicks, arrow keys and combo selection keep the mode flags and chosen index in step with
 * the controls, and Execute or Cancel records the outcome before closing.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using Bravenia.UI.ResourceLoad;
using System.Windows.Automation.Peers;


namespace Bravenia
{
    /// <summary>
    /// Logica di interazione per DLGEventClustering.xaml
    /// </summary>
    public partial class DLGEventClustering : Window
    {
        #region Fale ClusteringType

        /// <summary>
        /// Selects which branch FileMenuItemLoad takes for m_playlistDatas and which title
        /// SetWindowTitle applies. Mix lists the playlists with no header row, while Video and
        /// Picture put a header row at index 0 and shift the default selection by one.
        /// </summary>
        public enum ClusteringType
        {
            MixPlaylistClustering = 0,
            VideoPlaylistClustering = 1,
            PicturePlaylistClustering = 2,
        };

        #endregion

        #region Help Field

        /// <summary>
        /// Help topic ID that OnClickHelp hands to StringLoader.ShowHelpDocument, for both the help
        /// button and the F1 key.
        /// </summary>
        const string HELP_MAIN_ID = "035";
        const string HELPFILE_NAME_E = "ctde_en.chm";
        const string HELPFILE_NAME_J = "ctde_ja.chm";
        const string CULTURE_NAME_J = "ja-JP";

        #endregion

        #region static field

        public static RoutedCommand m_AccessKey_ShowHelp = new RoutedCommand();

        #endregion

        #region field

        /// <summary>
        /// Assigned only by SetPlaylistDatas with a non-empty list. When present, its entries
        /// replace whatever the video and photo name lists put into the combo box.
        /// </summary>
        private ArrayList m_playlistDatas;
        private bool m_allClustering;
        private bool m_playlistClustering;
        /// <summary>
        /// The caller reads this after the window closes. Only the Execute button sets it to true;
        /// closing through the title bar leaves it at its default of false.
        /// </summary>
        private bool m_whetherExecuteClusterinig;
        /// <summary>
        /// Stores the raw combo box SelectedIndex, so header rows are counted. For example, with a
        /// Video list the first playlist sits at index 1, not 0. It stays 0 if the combo box never
        /// raises a selection change.
        /// </summary>
        private int m_indexInPLData;
        /// <summary>
        /// -2 is a "no default" marker: FileMenuItemLoad then leaves the selection alone. With
        /// m_playlistDatas, -1 selects the first playlist row; in the name-list pass, -1 is
        /// assigned directly, giving no selection.
        /// </summary>
        private int m_defaultSelectedPlaylistIndex = -2;
        private StringLoader stringLoader = new StringLoader();
        private ClusteringType m_clusteringType;
        private ObservableCollection<string> m_playlistNameVideo;
        private ObservableCollection<string> m_playlistNamePhoto;
        /// <summary>
        /// The single collection used as the combo box ItemsSource. It is cleared and refilled when
        /// m_playlistDatas is present, so any rows built from the name lists are dropped in that
        /// case.
        /// </summary>
        private ObservableCollection<ComboBoxItem> itemlist = new ObservableCollection<ComboBoxItem>();
        /// <summary>
        /// Cached in OnLoaded before FileMenuItemLoad runs. The name-list pass falls back to an
        /// empty Style when a lookup returned null.
        /// </summary>
        private Style m_menuHeaderFileStyle;
        private Style m_menuItmeFileStyle;
        /// <summary>
        /// String resource IDs for the header rows that introduce the video and picture sections of
        /// the combo box.
        /// </summary>
        private const string M_MESID_CLUSTERING_VIDEO_PLHEADER = "D_EVNT_STR_6_1";
        private const string M_MESID_CLUSTERING_PICTURE_PLHEADER = "D_EVNT_STR_6_2";

        private const string M_TITLEBAR_BDJ = "D_EVNT_STR_1";
        private const string M_TITLEBAR_VIDEO = "D_EVNT_STR_1";
        private const string M_TITLEBAR_STILL = "D_EVNT_STR_1";

        #endregion

        #region 初期化

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DLGEventClustering()
        {
            this.InitializeComponent();
		}

        /// <summary>
        /// PlayListのプロパティをSet
        /// </summary>
        public int SetDefaultSelectedIndex
        {
            // Must be set before the window loads, because only FileMenuItemLoad, called from
            // OnLoaded, reads it.
            set
            {
                m_defaultSelectedPlaylistIndex = value;
            }
        }

        /// <summary>
        /// Mirrors the all-mode radio button. OnLoaded sets it true, so it reads true unless the
        /// user switched to playlist mode.
        /// </summary>
        public bool AllClustering
        {
            get
            {
                return m_allClustering;
            }
        }

        public bool PlayListClustering
        {
            get
            {
                return m_playlistClustering;
            }
        }

        public bool WhetherExecuteClustering
        {
            get
            {
                return m_whetherExecuteClusterinig;
            }
        }

        public int IndexInPLData
        {
            get
            {
                return m_indexInPLData;
            }
        }

        #endregion
        #region ローカライズ用メソッド

        /// <summary>
        /// Returns the value it just stored. It must be called before the window loads for
        /// FileMenuItemLoad to pick the matching branch; otherwise the enum default,
        /// MixPlaylistClustering, is used.
        /// </summary>
        public ClusteringType SetClusteringType(ClusteringType format)
        {
            this.m_clusteringType = format;
            return this.m_clusteringType;
        }

        /// <summary>
        /// WindowのTitle
        /// </summary>
        /// <param name="format"></param>
        public void SetWindowTitle(ClusteringType format)
        {
            // A value outside the three named cases leaves the title unchanged.
            switch (format)
            {
                case ClusteringType.MixPlaylistClustering:
                    this.EventClusteringPage.Title = stringLoader.GetString(M_TITLEBAR_BDJ);
                    break;
                case ClusteringType.VideoPlaylistClustering:
                    this.EventClusteringPage.Title = stringLoader.GetString(M_TITLEBAR_VIDEO);
                    break;
                case ClusteringType.PicturePlaylistClustering:
                    this.EventClusteringPage.Title = stringLoader.GetString(M_TITLEBAR_STILL);
                    break;
            }
        }
        #endregion
        /// <summary>
        /// 画面が初期化されたら
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, EventArgs e)
        {
            //選択状態にしとく
            this.AllClusteringRadiobtn.IsChecked = true;
            // Loading always starts in all-mode. The list and the playlist radio button stay
            // disabled until FileMenuItemLoad finds entries to show.
            this.PLClusteringRadioBtn.IsChecked = false;
            this.PLDataList.IsEnabled = false;
            this.m_allClustering = true;
            this.m_playlistClustering = false;
            this.PLClusteringRadioBtn.IsEnabled = false;

            // ComboBoxItemのスタイルの取得
            m_menuHeaderFileStyle = this.FindResource("MenuHeaderFileStyle") as Style;
            // The styles are fetched before FileMenuItemLoad because it applies them to every row
            // it creates.
            m_menuItmeFileStyle = this.FindResource("MenuItemFileStyle") as Style;
            this.FileMenuItemLoad();
        }


        /// <summary>
        /// [ctdEditor]ALL Playlist Files Clusteringのデータを「総括」のプレイリスとClusteringするのに用いる
        /// </summary>
        /// <param name="datas"></param>
        public void SetPlaylistDatas(ArrayList datas)
        {
            // A null or empty list is ignored, so any earlier non-empty list is kept.
            if (datas != null && datas.Count > 0)
            {
                this.m_playlistDatas = datas;
            }
        }

        /// <summary>
        /// [モードがALL]の表示TabIndex設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAllClustering(object sender, RoutedEventArgs e)
        {
            // Only the checked radio button is a tab stop, so Tab lands on the current choice and
            // the arrow keys move between the two.
            this.AllClusteringRadiobtn.IsTabStop = true;
            this.PLClusteringRadioBtn.IsTabStop = false;
        }

        /// <summary>
        /// [モードがPlayList]の表示TabIndex設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPLClustering(object sender, RoutedEventArgs e)
        {
            this.AllClusteringRadiobtn.IsTabStop = false;
            this.PLClusteringRadioBtn.IsTabStop = true;
        }

        /// <summary>
        /// 「上矢印」と「下矢印」キー入力を出来るように
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Up from the playlist button moves to all-mode, and Down from the all button moves to
            // playlist mode, applying the same flag and enable changes as the click handlers. Up
            // and Down are marked handled even when focus stays put, which suppresses default
            // navigation.
            RadioButton src = sender as RadioButton;
            if (sender != null)
            {
                //「上矢印」キー
                if (e.Key == Key.Up)
                {
                    if (src == this.PLClusteringRadioBtn)
                    {
                        this.AllClusteringRadiobtn.IsChecked = true;
                        //移動
                        Keyboard.Focus(this.AllClusteringRadiobtn);
                        this.m_allClustering = true;
                        this.m_playlistClustering = false;
                        //選択状態没有
                        this.PLClusteringRadioBtn.IsChecked = false;
                        this.PLDataList.IsEnabled = false;
                    }
                    e.Handled = true;
                }
                //「下矢印」キー
                else if (e.Key == Key.Down)
                {
                    if (src == this.AllClusteringRadiobtn)
                    {
                        this.PLClusteringRadioBtn.IsChecked = true;
                        //移動
                        Keyboard.Focus(this.PLClusteringRadioBtn);
                        this.m_allClustering = false;
                        this.m_playlistClustering = true;
                        //選択状態没有
                        this.AllClusteringRadiobtn.IsChecked = false;
                        this.PLDataList.IsEnabled = true;
                    }
                    e.Handled = true;
                }
            }
            // Help opens only when this handler runs for the window itself, on a first, unmodified
            // F1 press.
            if ((sender is Window) &&
                e.Key == Key.F1 &&
                e.IsRepeat == false &&
                e.IsDown &&
                e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                // Passes nulls because OnClickHelp uses neither argument.
                OnClickHelp(null, null);
            }
        }

        /// <summary>
        /// AllClusteringRadiobtnボタンがクリックの時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAllClusteringRadiobtnClick(object sender, EventArgs e)
        {
            // The other radio button is unchecked explicitly, and the list is usable only in
            // playlist mode, which keeps the flags, buttons and list consistent.
            this.m_allClustering = true;
            this.m_playlistClustering = false;
            this.PLClusteringRadioBtn.IsChecked = false;
            this.PLDataList.IsEnabled = false;
        }

        /// <summary>
        /// PLClusteringRadioBtnの選択状態
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPLClusteringRadioBtnClick(object sender, EventArgs e)
        {
            this.m_allClustering = false;
            this.m_playlistClustering = true;
            this.AllClusteringRadiobtn.IsChecked = false;
            this.PLDataList.IsEnabled = true;
        }

        /// <summary>
        /// 画面のExcutebtnがクリックのメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExecuteBtnClick(object sender, EventArgs e)
        {
            // The flag is set before Close so the caller sees it as soon as the dialog returns.
            this.m_whetherExecuteClusterinig = true;
            this.Close();
        }

        /// <summary>
        /// 画面のCancelBtnがクリックのメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelBtnClick(object sender, EventArgs e)
        {
            this.m_whetherExecuteClusterinig = false;
            this.Close();
        }

        /// <summary>
        /// 指定したすクラスタリングプレイリスト対象を選択する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPLDataListSelected(object sender, EventArgs e)
        {
            ComboBox src = sender as ComboBox;
            // Stores the index as the combo box reports it, header rows included; see
            // m_indexInPLData.
            this.m_indexInPLData = src.SelectedIndex;
        }

        private void OnClickHelp(object sender, RoutedEventArgs e)
        {
            // Help failures are swallowed, so a missing help document leaves the dialog usable.
            try
            {
                this.stringLoader.ShowHelpDocument(HELP_MAIN_ID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// [ctdEditor]
        /// Video Playlist Clustering下でのPI情報と画面上での情報の取得のため
        /// V-PLのClusterリストの転送メソッド
        /// </summary>
        /// <param name="videoPlayistNames"></param>
        internal void SetVideoPlaylist(ObservableCollection<string> videoPlayistNames)
        {
            // Same rule as SetPlaylistDatas: null or empty input is ignored and any earlier list
            // is kept.
            if (videoPlayistNames != null && videoPlayistNames.Count > 0)
            {
                this.m_playlistNameVideo = videoPlayistNames;
            }
        }

        /// <summary>
        /// [ctdEditor]
        /// PicPlaylist Clustering下でのPI情報と画面上での情報の取得のため
        /// P-PLのClusterリストの転送メソッド
        /// </summary>
        /// <param name="photoPlaylistNames"></param>
        internal void SetPhotoPlaylist(ObservableCollection<string> photoPlaylistNames)
        {
            if (photoPlaylistNames != null && photoPlaylistNames.Count > 0)
            {
                this.m_playlistNamePhoto = photoPlaylistNames;
            }
        }

        /// <summary>
        /// [ctdEditor]
        /// Combobox表示メソッド
        /// </summary>
        private void FileMenuItemLoad()
        {
            // Builds the rows in two passes. The first pass lists a video header and the video
            // names, then a photo header and the photo names; for example, two videos and one
            // photo give header, v1, v2, header, p1, with the default index used directly as a row
            // index. The second pass, taken only when m_playlistDatas is set, rebuilds the list
            // from it according to m_clusteringType. Any exception is swallowed.
            try
            {
                if (this.m_playlistNameVideo != null && this.m_playlistNameVideo.Count > 0)
                {
                    ComboBoxItem menuHeaderV = new ComboBoxItem();
                    menuHeaderV.Content = stringLoader.GetString(M_MESID_CLUSTERING_VIDEO_PLHEADER);
                    menuHeaderV.Style = this.m_menuHeaderFileStyle ?? new Style();
                    this.itemlist.Add(menuHeaderV);
                    foreach (string itemV in m_playlistNameVideo)
                    {
                        menuHeaderV = new ComboBoxItem();
                        menuHeaderV.Content = itemV;
                        menuHeaderV.Style = this.m_menuItmeFileStyle ?? new Style();
                        this.itemlist.Add(menuHeaderV);
                    }
                }

                if (this.m_playlistNamePhoto != null && this.m_playlistNamePhoto.Count > 0)
                {
                    ComboBoxItem menuHeaderP = new ComboBoxItem();
                    menuHeaderP.Content = stringLoader.GetString(M_MESID_CLUSTERING_PICTURE_PLHEADER);
                    menuHeaderP.Style = this.m_menuHeaderFileStyle ?? new Style();
                    this.itemlist.Add(menuHeaderP);
                    foreach (string itemP in m_playlistNamePhoto)
                    {
                        menuHeaderP = new ComboBoxItem();
                        menuHeaderP.Content = itemP;
                        menuHeaderP.Style = this.m_menuItmeFileStyle ?? new Style();
                        this.itemlist.Add(menuHeaderP);
                    }
                }

                // Any rows at all enable the playlist radio button and bind the list.
                if (this.itemlist != null && this.itemlist.Count > 0)
                {
                    this.PLClusteringRadioBtn.IsEnabled = true;
                    this.PLDataList.ItemsSource = this.itemlist;
                    // When the default index is -2, SelectedIndex is left unassigned here.
                    if (m_defaultSelectedPlaylistIndex >= -1)
                    {
                        this.PLDataList.SelectedIndex = m_defaultSelectedPlaylistIndex;
                    }
                }
                
                // Without m_playlistDatas, the rows from the name lists are the final result.
                if (this.m_playlistDatas == null)
                {
                    return;
                }
                ComboBoxItem menuHeader;
                if (this.m_playlistDatas.Count > 0)
                {
                    this.PLClusteringRadioBtn.IsEnabled = true;
                    // Clearing the ObservableCollection that is already bound empties the combo
                    // box before the new rows are added.
                    this.itemlist.Clear();
                    switch (this.m_clusteringType)
                    {
                        case ClusteringType.MixPlaylistClustering:
                            for (int i = 0; i < m_playlistDatas.Count; i++)
                            {
                                menuHeader = new ComboBoxItem();
                                menuHeader.Content = m_playlistDatas[i].ToString();
                                // This pass looks the style up again with FindResource instead of
                                // using the cached field.
                                menuHeader.Style = this.FindResource("MenuItemFileStyle") as Style;
                                this.itemlist.Add(menuHeader);
                            }
                            this.PLDataList.ItemsSource = this.itemlist;
                            // Mix has no header, so the default index maps straight to a row: 2
                            // selects the third playlist, and -1 selects the first.
                            if (m_defaultSelectedPlaylistIndex > -1)
                            {
                                this.PLDataList.SelectedIndex = m_defaultSelectedPlaylistIndex;
                            }
                            else if (m_defaultSelectedPlaylistIndex == -1)
                            {
                                this.PLDataList.SelectedIndex = 0;
                            }
                            break;

                        case ClusteringType.VideoPlaylistClustering:
                            menuHeader = new ComboBoxItem();
                            menuHeader.Content = stringLoader.GetString(M_MESID_CLUSTERING_VIDEO_PLHEADER);
                            menuHeader.Style = this.FindResource("MenuHeaderFileStyle") as Style;
                            this.itemlist.Add(menuHeader);
                            for (int i = 0; i < m_playlistDatas.Count; i++)
                            {
                                menuHeader = new ComboBoxItem();
                                menuHeader.Content = m_playlistDatas[i].ToString();
                                menuHeader.Style = this.FindResource("MenuItemFileStyle") as Style;
                                this.itemlist.Add(menuHeader);
                            }
                            this.PLDataList.ItemsSource = this.itemlist;
                            if (m_defaultSelectedPlaylistIndex > -1)
                            {
                                // The +1 skips the header row: a default of 2 selects row 3, which
                                // is the third playlist.
                                this.PLDataList.SelectedIndex = m_defaultSelectedPlaylistIndex + 1;
                            }
                            else if (m_defaultSelectedPlaylistIndex == -1)
                            {
                                // With no explicit default, row 1, the first playlist below the
                                // header, is selected.
                                this.PLDataList.SelectedIndex = 1;
                            }
                            break;

                        case ClusteringType.PicturePlaylistClustering:
                            menuHeader = new ComboBoxItem();
                            menuHeader.Content = stringLoader.GetString(M_MESID_CLUSTERING_PICTURE_PLHEADER);
                            menuHeader.Style = this.FindResource("MenuHeaderFileStyle") as Style;
                            this.itemlist.Add(menuHeader);
                            for (int i = 0; i < m_playlistDatas.Count; i++)
                            {
                                menuHeader = new ComboBoxItem();
                                menuHeader.Content = m_playlistDatas[i].ToString();
                                menuHeader.Style = this.FindResource("MenuItemFileStyle") as Style;
                                this.itemlist.Add(menuHeader);
                            }
                            this.PLDataList.ItemsSource = this.itemlist;
                            if (m_defaultSelectedPlaylistIndex > -1)
                            {
                                this.PLDataList.SelectedIndex = m_defaultSelectedPlaylistIndex + 1;
                            }
                            else if (m_defaultSelectedPlaylistIndex == -1)
                            {
                                this.PLDataList.SelectedIndex = 1;
                            }
                            break;
                    }

                }
                else
                {
                    // Reached only if the list was emptied after SetPlaylistDatas stored it, since
                    // that method keeps only non-empty lists.
                    this.PLClusteringRadioBtn.IsEnabled = false;
                }
            }
            catch
            {
            }
        }
    }
}
