//////////////////////////////////////////////////////////////////////
//
//  Area:           音乐位置
//  File:           BGMListArea.cs
//  Description:
//
//  <created: 2007/12/26>
//
//  <last changed: 2007/12/26>
//
//////////////////////////////////////////////////////////////////////
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Threading;

using Poolbar.DataSource.ProjectData;

using Poolbar.FileSelect;
using PbCore;
using PbControls;
using PbResource;
using PbServiceCore;
using System.IO;
using Poolbar.DataSource.TemplateData;
using Poolbar.DataSource.MusicData;

namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public partial class BgmListArea : UserControl
    {
        #region private var

        private const int MAX_RECOMMENDEDMUSIC_COUNT = 8;

        /// <summary>
        /// Key passed to WndWaitHook.GetWaitHook so the wait cursor of the owning window can be
        /// turned off once the list is ready.
        /// </summary>
        private string m_parentWinKey = string.Empty;

        /// <summary>
        /// One-shot timer that delays playback after a click; it is stopped, unhooked and set to
        /// null before any new one is created, so at most one is pending.
        /// </summary>
        DispatcherTimer playTimer;
        /// <summary>
        /// Item from the last accepted click; PlayTimeTrick and BackMusicCannotReadAndRemove act on
        /// it once the timer fires.
        /// </summary>
        BgmListItem itmePlayed;

        BgmPlayer musicPlayer;
        /// <summary>
        /// Project audio file as it was when InitializeBindingMusic last ran; IsAudioFile adds it
        /// to the project again whenever it still exists and passes the audio check.
        /// </summary>
        private string oldMusicSelected;

        /// <summary>
        /// Set to true once a selection has been made and playback tried; until then OnItemClicked
        /// ignores clicks apart from raising BgmListAreaSingleClick.
        /// </summary>
        private bool isLoaded = false;
        private bool isClosed = false;
        private UserControl logicParent;

        /// <summary>
        /// Items bound to bgmListView, taken from BackGroundMusicListCollection when the control is
        /// built. IsNeedReLoadBGMMusic and PlayCurrentMusic reuse its contents instead of
        /// rebuilding it. The layout is the template's default track first (when it exists), then
        /// up to MAX_RECOMMENDEDMUSIC_COUNT recommended entries, then one selected-music slot last;
        /// several methods read Count - 1 as that slot.
        /// </summary>
        private BgmListItemCollection bgmCollection = BackGroundMusicListCollection.BGMListItemContainer;

        /// <summary>
        /// Selected-music path saved by PreviewSelectedMusicInfo before a dialog choice is applied,
        /// so SelectedMusicCanceled can write it back.
        /// </summary>
        private string m_OrignalMusicPath =string.Empty;
        private string m_filePathOfMusic = string.Empty;

        // For recommend music thread sync
        private ManualResetEvent m_waitHandle;

        /// <summary>
        /// Cleared at the start of BindingRecommendedMusicToUI. Setting it to true from outside
        /// stops the fill loop early and makes BGMListViewSetting skip selection and playback;
        /// IsNeedReLoadBGMMusic also treats true as a reason to rebuild.
        /// </summary>
        private bool m_bIsLoadRecommendedMusicEnd = false;
        /// <summary>
        /// Set by OnMusicSelected so that a recommendation load finishing later does not move the
        /// selection the user made.
        /// </summary>
        private bool m_bIsUserSelect = false;
        private ITemplate currentTemplate;
        /// <summary>
        /// Fields from here to m_bMusicFileChorusPlay hold the music dialog's PBEnvironment
        /// settings as they were before the last dialog, for SelectedMusicCanceled to restore.
        /// </summary>
        private int m_iMusicFileSelectedMode;
        private int m_iMusicFileSelectedChannel;
        private bool m_bMusicFileAutoPlay;
        private bool m_bMusicFileChorusPlay;
        /// <summary>
        /// True only when the last music dialog closed with OK; SelectedMusicCanceled reverts the
        /// selected slot only in that case.
        /// </summary>
        private bool m_bIsMusicBoxOKClicked;

        /// <summary>
        /// True when the project's current recommended track was added by
        /// GetCurrentRecommendedMusic, which then takes one of the MAX_RECOMMENDEDMUSIC_COUNT
        /// places, so fewer random tracks are used.
        /// </summary>
        private bool m_bIsCurrentMusicRecommened = false;

        #endregion

        #region other constructor
        public BgmListArea()
        {
            // The wait handle starts signalled, so the first LoadRecommendedMusic thread passes
            // WaitOne right away.
            InitializeComponent();

            //初始化控制量
            m_waitHandle = new ManualResetEvent(true);
            // The player is given playBorder and is shared by every play and stop call in this
            // control.
            musicPlayer = new BgmPlayer(playBorder);

            // The view shows bgmCollection directly, so filling placeholders or removing items
            // updates the list on screen.
            bgmListView.ItemsSource = bgmCollection;
            bgmListView.ItemClicked += new EventHandler<ItemClickedEventArgs>(OnItemClicked);
            bgmListView.MusicSelectedClicked += new EventHandler<RoutedEventArgs>(OnMusicSelected);
            bgmListView.BgmListDoubleClick += new EventHandler(bgmListView_BgmListDoubleClick);

        }
        #endregion

        #region public property

        /// <summary>
        /// Template read by the last call to GetDefaultMusic, PlayCurrentMusic or the non-reload
        /// path of InitializeBindingMusic.
        /// </summary>
        public ITemplate CurrentTemplate
        {
            get { return currentTemplate; }
        }

        /// <summary>
        /// 获取或设置是否查询结束
        /// </summary>
        public bool IsLoadRecommendedMusicEnd
        {
            get { return m_bIsLoadRecommendedMusicEnd; }
            set { m_bIsLoadRecommendedMusicEnd = value; }
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
        }

        /// <summary>
        /// Set to true by the owner; while true, the automatic playback in InitializeBindingMusic,
        /// PlayCurrentMusic and BGMListViewSetting is skipped.
        /// </summary>
        public bool IsClosed
        {
            set { isClosed = value; }
        }

        public UserControl LogicParent
        {
            set { logicParent = value; }
        }

        /// <summary>
        /// Must be set before loading, because every path that ends the load uses it to look up the
        /// wait hook.
        /// </summary>
        public string WinKey
        {
            get { return m_parentWinKey; }
            set { m_parentWinKey = value; }
        }
        #endregion

        #region public event

        /// <summary>
        /// Raised from the list view's double click, after the cursor has been reset to the arrow.
        /// </summary>
        public event EventHandler BgmListAreaDoubleClick;

        /// <summary>
        /// Raised on every non-null item click, even before loading ends, and again after the music
        /// dialog closes whatever its result.
        /// </summary>
        public event EventHandler BgmListAreaSingleClick;

        #endregion

        #region public function

        /// <summary>
        /// 推荐音乐是否需要查询
        /// 当模板发生变化；第一次切换到背景音乐界面时需要重新查询
        /// </summary>
        private bool IsNeedReLoadBGMMusic()
        {
            // Any of the shared flags (template changed, first visit, new project) or a finished
            // recommendation load forces a rebuild; InitializeBindingMusic clears the shared flags
            // afterwards.
            bool isReLoadBGMMusic = BackGroundMusicListCollection.IsTemplateChaged ||
                                    BackGroundMusicListCollection.IsFirstBGMView ||
                                    PbProjectMgr.IsNewProjectForLoadBGM ||
                                    m_bIsLoadRecommendedMusicEnd;

            // When no flag asks for a rebuild, the list is still rebuilt if it holds fewer
            // recommended tracks than the template's channel could supply.
            if (!isReLoadBGMMusic)
            {
                ITemplate template = PbTemplateMgr.GetCurrentTemplate();
                if (!String.IsNullOrEmpty(template.MusicChannelID))
                {
                    UInt32 iChannel = Convert.ToUInt32(template.MusicChannelID);
                    int iMusicNumOfChannel = PbChannelMgr.FindMusicCountOfChannel(iChannel);

                    // Count - 2 is the recommended part of the list, leaving out the default and
                    // selected entries. Example: 7 items (1 default, 5 recommended, 1 selected)
                    // and a channel of 9 tracks gives 7 < 10 and 9 > 5, so it reloads; with 10
                    // items the list is taken as full.
                    if (bgmCollection.Count < MAX_RECOMMENDEDMUSIC_COUNT + 2 && iMusicNumOfChannel > bgmCollection.Count - 2)
                    {
                        isReLoadBGMMusic = true;
                    }
                }
            }

            return isReLoadBGMMusic;
        }

        /// <summary>
        /// OnLoaded
        /// LC专用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // On later Loaded events the list is kept and only the current project music is
            // selected and played again; the first one builds the list.
            if (isLoaded)
            {
                PlayCurrentMusic();
                return;
            }

            InitializeBindingMusic();
        }
        /// <summary>
        /// InitializeBindingMusic
        /// </summary>
        public void InitializeBindingMusic()
        {
            // Flags are reset first so that clicks and the automatic play wait for the list to be
            // filled again.
            isClosed = false;
            isLoaded = false;
            this.Cursor = Cursors.Wait;
            // Stops any preview left from a previous visit before the list may be rebuilt.
            musicPlayer.Stop();

            // Stored before any rebuild so that IsAudioFile can add this file back to the project
            // during the checks that follow.
            oldMusicSelected = PbProjectMgr.CurrentProject.AudioFile;
            String strNewMusic = PbProjectMgr.CurrentProject.AudioFile.Trim();

            // In the rebuild branch, isLoaded and the arrow cursor are only restored later by
            // BGMListViewSetting, which the background loader queues on the UI thread.
            if (IsNeedReLoadBGMMusic())
            {
                BindingMusicsToList();

                //根据模板变化动态查询推荐音乐
                if (BackGroundMusicListCollection.IsTemplateChaged)
                {
                    // The shared flags are cleared only after the rebuild has started, so the next
                    // visit does not rebuild again unless something else sets them.
                    BackGroundMusicListCollection.IsTemplateChaged = false;
                }

                //第一次进入到背景音乐界面
                if (BackGroundMusicListCollection.IsFirstBGMView)
                {
                    BackGroundMusicListCollection.IsFirstBGMView = false;
                }

                PbProjectMgr.IsNewProjectForLoadBGM = false;

            }
            else
            {
                // Non-reload path: same steps as PlayCurrentMusic, reusing the list that already
                // exists.
                ITemplate currentTemplate = PbTemplateMgr.GetCurrentTemplate();
                this.currentTemplate = currentTemplate;

                bgmListView.SelectedIndex = GetFocusItemItem();

                BgmListItem playItem = bgmListView.SelectedItem;
                // Plays only when the control is not closed and the item points to an existing
                // file that passes the audio check.
                if (!isClosed && playItem != null && !string.IsNullOrEmpty(playItem.FilePath) && File.Exists(playItem.FilePath) && IsAudioFile(playItem.FilePath))
                {
                    musicPlayer.Play(playItem.FilePath, playItem.MusicFadePlayData);
                }

                isLoaded = true;
                this.Cursor = Cursors.Arrow;

                if (bgmListView.SelectedIndex > -1)
                {
                    // Focus is moved to the list item container so that the selected row gets
                    // keyboard focus; the container may not be generated yet, in which case focus
                    // is not moved.
                    ListViewItem selectedListViewItem = bgmListView.musicListView.ItemContainerGenerator.ContainerFromIndex(bgmListView.SelectedIndex) as ListViewItem;
                    if (selectedListViewItem != null)
                    {
                        selectedListViewItem.Focus();
                    }
                }
                WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(false);
            }


            //12/06 根据PM要求，点击该playOne区域且有Audio，且选择已有背景音乐时，添加该音乐！
            if (!String.IsNullOrEmpty(strNewMusic))
            {
                // When the project already has audio, that file is added to the project again
                // after the list setup, whichever branch ran.
                PbProjectMgr.AddAudio(strNewMusic);
            }
        }

        /// <summary>
        /// Selects the entry that matches the project's audio path and type (index 0 when none
        /// matches), plays it if it is readable, marks the control loaded, focuses the row and
        /// clears the window's wait cursor.
        /// </summary>
        private void PlayCurrentMusic()
        {
            ITemplate currentTemplate = PbTemplateMgr.GetCurrentTemplate();
            this.currentTemplate = currentTemplate;

            bgmListView.SelectedIndex = GetFocusItemItem();

            BgmListItem playItem = bgmListView.SelectedItem;
            if (!isClosed && playItem != null && !string.IsNullOrEmpty(playItem.FilePath) && File.Exists(playItem.FilePath) && IsAudioFile(playItem.FilePath))
            {
                musicPlayer.Play(playItem.FilePath, playItem.MusicFadePlayData);
            }

            isLoaded = true;
            this.Cursor = Cursors.Arrow;

            if (bgmListView.SelectedIndex > -1)
            {
                ListViewItem selectedListViewItem = bgmListView.musicListView.ItemContainerGenerator.ContainerFromIndex(bgmListView.SelectedIndex) as ListViewItem;
                if (selectedListViewItem != null)
                {
                    selectedListViewItem.Focus();
                }
            }
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(false);
        }

        /// <summary>
        /// BindingMusics
        /// </summary>
        private void BindingMusicsToList()
        {
            // The order of the three fills sets the list layout: default at index 0, recommended
            // placeholders next, selected slot last. Code that reads Count - 1 depends on this
            // order.
            bgmCollection.Clear();
            GetDefaultMusic();

            // Only placeholders are added here; the recommendation thread later fills them in on
            // the UI thread and removes any left empty.
            GetMusicRecommended();
            GetMusicSelected();

            //开始查询推荐音乐
            Thread loadRecommendedMusic = new Thread(LoadRecommendedMusic);
            loadRecommendedMusic.IsBackground = true;
            loadRecommendedMusic.Start();

        }

        /// <summary>
        /// PlaySelectMusic
        /// </summary>
        private void PlaySelectMusic()
        {
            // Plays the list's current selection when it points to an existing file that passes
            // the audio check; nothing happens when nothing is selected.
            if (bgmListView.SelectedItem != null)
            {
                BgmListItem playItem = bgmListView.SelectedItem;
                if (!string.IsNullOrEmpty(playItem.FilePath) && File.Exists(playItem.FilePath) && IsAudioFile(playItem.FilePath))
                {
                    musicPlayer.Play(playItem.FilePath, playItem.MusicFadePlayData);
                }
            }
        }

        /// <summary>
        /// GetDefaultMusic
        /// </summary>
        private void GetDefaultMusic()
        {
            ITemplate template = PbTemplateMgr.GetCurrentTemplate();
            currentTemplate = template;

            // The default entry exists only when the template names an audio file that exists on
            // disk; otherwise the list starts directly with recommended entries.
            if (template != null && !String.IsNullOrEmpty(template.AudioFile) && System.IO.File.Exists(template.AudioFile))
            {
                BgmListItem bgmListItem = ConstructBgmListItem(
                    template.AudioFile,MusicType.DefaultMusic,template.ThumbnailPath);

                bgmListItem.MusicName = template.AudioTitle.Trim();

                // ConstructBgmListItem leaves ThumbImage null when the template thumbnail cannot
                // be loaded; the generic no-image picture is used instead.
                if (bgmListItem.ThumbImage == null)
                {
                    PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                    bgmListItem.ThumbImage = imageLoader.GetSource("track_no_image.png") as BitmapImage;
                }
                

                bgmCollection.Add(bgmListItem);
            }
        }

        /// <summary>
        /// 从数据库中查找该模板的推荐音乐
        /// 原有函数有时从数据库中不能查第二次的随机查询
        /// 导致某些模板下推荐音乐显示的数量不对
        /// PM要求推荐的音乐数量要达到8首
        /// 加上常规设置必须是10首音乐
        /// 推荐音乐只要满足10首的要求就可以了，一首都不能多
        /// </summary>
        private void GetMusicRecommended()
        {
            // Placeholder budget. Example: the project uses a recommended track that exists on
            // disk, so it is added first and iCount drops to 7; a channel of 12 tracks then adds 7
            // placeholders, for 8 recommended entries in total.
            int iCount = MAX_RECOMMENDEDMUSIC_COUNT;

            m_bIsCurrentMusicRecommened = false;


            // The project's current track is shown as a recommended entry only when its type is
            // MusicRecommended. With an empty audio file the call is made as well, but
            // GetCurrentRecommendedMusic then adds nothing.
            if (PbProjectMgr.CurrentProject.AudioType == UserAudioType.MusicRecommended ||
                string.IsNullOrEmpty(PbProjectMgr.CurrentProject.AudioFile)
                )
            {
                if (GetCurrentRecommendedMusic())
                {
                    m_bIsCurrentMusicRecommened = true;
                    iCount--;
                }
            }

            ITemplate template = PbTemplateMgr.GetCurrentTemplate();
            // Without a channel ID no placeholders are added, and the background loader has no
            // empty slots to fill.
            if (!String.IsNullOrEmpty(template.MusicChannelID))
            {
                UInt32 iChannel = Convert.ToUInt32(template.MusicChannelID);
                int iMusicNumOfChannel = PbChannelMgr.FindMusicCountOfChannel(iChannel);

                // The number of placeholders is the smaller of the channel's track count and the
                // remaining budget, so a channel of 3 tracks gives only 3 placeholders.
                if (iMusicNumOfChannel > iCount)
                {
                    iMusicNumOfChannel = iCount;
                }


                ImageLoader imageLoader = new ImageLoader();
                // One thumbnail object is shared by all placeholders; each is replaced when
                // SetRecommendedMusicinfo fills the slot.
                BitmapImage emptyThumbImage = imageLoader.GetSource("track_no_image.png") as BitmapImage;

                for (int i = 0; i < iMusicNumOfChannel; i++)
                {
                    // Placeholders have an empty FilePath, which is how
                    // GetFirstEmptyRecommendedMusic and RemoveEmptyItem recognize them.
                    BgmListItem bgmListItem = new BgmListItem();
                    bgmListItem.MusicType = MusicType.RecommendedMusic;
                    bgmListItem.ThumbImage = emptyThumbImage;

                    bgmCollection.Add(bgmListItem);
                }
            }
        }

        /// <summary>
        /// Adds the project's audio file as a recommended entry when it exists on disk and returns
        /// true; otherwise it adds nothing and returns false. The thumbnail path is looked up from
        /// the file's GENRE property.
        /// </summary>
        private bool GetCurrentRecommendedMusic()
        {
            bool bIsGet = false;
            BgmListItem bgmListItem = null;

            if (!String.IsNullOrEmpty(PbProjectMgr.CurrentProject.AudioFile) && File.Exists(PbProjectMgr.CurrentProject.AudioFile))
            {
                CMusicInfo cMusicInfo = new CMusicInfo(PbProjectMgr.CurrentProject.AudioFile);
                string strID = cMusicInfo.GetProperty(MusicInfoPropertyID.GENRE).ToString();
                string tHumbnailPath = PbChannelMgr.GetMusicThumbnailPath(strID);
                bgmListItem = ConstructBgmListItem(
                    PbProjectMgr.CurrentProject.AudioFile, MusicType.RecommendedMusic, tHumbnailPath);

                if (bgmListItem.ThumbImage == null)
                {
                    PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                    bgmListItem.ThumbImage = imageLoader.GetSource("track_no_image.png") as BitmapImage;
                }

                bgmCollection.Add(bgmListItem);

                bIsGet = true;
            }

            return bIsGet;
        }

        /// <summary>
        /// GetSelectedMusic
        /// </summary>
        private void GetMusicSelected()
        {
            // Builds the selected-music slot that always ends the list: the project's file when
            // its type is SelectedMusic, or else the last file stored in the user's registry key.
            BgmListItem bgmListItem = null;

            string selectedMusicFilePath = string.Empty;

            if (UserAudioType.SelectedMusic == PbProjectMgr.CurrentProject.AudioType)
            {
                selectedMusicFilePath = PbProjectMgr.CurrentProject.AudioFile.Trim();
            }
            else
            {
                selectedMusicFilePath = RegisterManager.RegEntry.GetKey(
                    RegisterEntry.CurrentUserKey,
                    "Software\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\File\\Selected\\",
                    "MusicFile");
            }

            if (!string.IsNullOrEmpty(selectedMusicFilePath) && File.Exists(selectedMusicFilePath))
            {
                CMusicInfo cMusicInfo = new CMusicInfo(selectedMusicFilePath);
                string strID = cMusicInfo.GetProperty(MusicInfoPropertyID.GENRE).ToString();
                string tHumbnailPath = PbChannelMgr.GetMusicThumbnailPath(strID);
                bgmListItem = ConstructBgmListItem(selectedMusicFilePath, MusicType.SelectedMusic, tHumbnailPath);

                if (bgmListItem.ThumbImage == null)
                {
                    PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                    bgmListItem.ThumbImage = imageLoader.GetSource("track_no_image.png") as BitmapImage;
                }
            }
            else
            {
                // When there is no usable file, the slot is an empty SelectedMusic item with the
                // blank picture; playback paths skip it because its path is empty.
                bgmListItem = new BgmListItem();
                bgmListItem.MusicType = MusicType.SelectedMusic;

                PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                bgmListItem.ThumbImage = imageLoader.GetSource("track_blank.png") as BitmapImage;
            }

            
            bgmCollection.Add(bgmListItem);
        }

        #region Recomended Music ============================================

        /// <summary>
        /// Turns channel data into a recommended list item. When the channel reports a length of
        /// zero or less, the length is read again through the project. The fade data is built from
        /// the channel's Duration, not from the length read again.
        /// </summary>
        private BgmListItem ConstructMusicByIMusicData(IMusicData musicItemSelected)
        {
            BgmListItem basicItem = new BgmListItem();
            basicItem.MusicName = musicItemSelected.MusicName.Trim();
            basicItem.ArtistName = musicItemSelected.Artist.Trim();
            basicItem.FilePath = musicItemSelected.Filename;
            basicItem.Length = musicItemSelected.Duration;
            if (basicItem.Length <= 0)
            {
                basicItem.Length = (long)ReGetMusicLength(basicItem.FilePath);
            }
            basicItem.MusicFadePlayData = new FadePlayData(
                musicItemSelected.Filename, musicItemSelected.Duration);
            basicItem.MusicType = MusicType.RecommendedMusic;

            return basicItem;
        }

        /// <summary>
        /// IsAudioFile 
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool IsAudioFile(string filePath)
        {
            // Besides the check on filePath, every call also adds oldMusicSelected to the project
            // again when that file exists and passes the same check.
            bool isAudioFile = PbChannelMgr.CheckAudio(filePath);

            if (!string.IsNullOrEmpty(oldMusicSelected) && File.Exists(oldMusicSelected) && PbChannelMgr.CheckAudio(oldMusicSelected))
            {
                PbProjectMgr.AddAudio(oldMusicSelected);
            }

            return isAudioFile;
        }

        /// <summary>
        /// Get the first empty recommended music
        /// </summary>
        /// <returns></returns>
        private BgmListItem GetFirstEmptyRecommendedMusic()
        {
            // Scans from the front, so placeholders are filled in list order; returns null once
            // every recommended entry has a path.
            BgmListItem firstEmptyRecommended = null;

            for (int i = 0; i < bgmCollection.Count; i++)
            {
                if (MusicType.RecommendedMusic == bgmCollection[i].MusicType
                    && String.IsNullOrEmpty(bgmCollection[i].FilePath))
                {
                    firstEmptyRecommended = bgmCollection[i];
                    break;
                }
            }

            return firstEmptyRecommended;
        }

        private void SetRecommendedMusicinfo(BgmListItem recommendMusic)
        {
            // Copies the data into the existing placeholder instead of inserting a new item, so
            // the list order and count stay as GetMusicRecommended set them. When no placeholder
            // is left, the track is dropped.
            BgmListItem firstEmptyRecommended = GetFirstEmptyRecommendedMusic();
            if (firstEmptyRecommended != null)
            {
                firstEmptyRecommended.FilePath = recommendMusic.FilePath;
                firstEmptyRecommended.MusicName = recommendMusic.MusicName;
                firstEmptyRecommended.ArtistName = recommendMusic.ArtistName;
                firstEmptyRecommended.Length = recommendMusic.Length;
                firstEmptyRecommended.MusicFadePlayData = recommendMusic.MusicFadePlayData;
                firstEmptyRecommended.ThumbImage = recommendMusic.ThumbImage;
            }
        }

        /// <summary>
        /// Query the recommended music and update the UI
        /// </summary>
        /// <param name="randomRecommendMusic"></param>
        private void BindingRecommendedMusicToUI(IMusicRandomPage randomRecommendMusic)
        {
            // Both flags are cleared at the start of each load; a user selection or an outside end
            // request made during the load sets them again.
            m_bIsLoadRecommendedMusicEnd = false;
            m_bIsUserSelect = false;

            // When music file property is changed, repeating this function may be the cause of the delay.
            BgmListItem bgmListItem;
            string thumbnailPath = string.Empty;

            // Returns the project's recommended track from the current channel. It is put first
            // only when GetCurrentRecommendedMusic did not already add it, for example when its
            // file was missing on disk.
            IMusicData musicItemSelected = CheckRecommendedMusicSelected();
            if (musicItemSelected != null && !m_bIsCurrentMusicRecommened)
            {
                #region Construct The Current Music

                bgmListItem = ConstructMusicByIMusicData(musicItemSelected);
                thumbnailPath = musicItemSelected.ThumbnailPath;

                RecommendMusicParameters temp;
                temp.recommendMusic = bgmListItem;
                temp.thumbnailPath = thumbnailPath;

                // Thumbnails are loaded on the UI thread: when running on the background thread
                // the call is marshalled synchronously with Send priority, so the image is set
                // before the slot is filled.
                if (Dispatcher.CheckAccess())
                {
                    LoadRecommendedMusicThumbImage(temp);
                }
                else
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Send,
                        new LoadRecommendedMusicThumbImageDelegate(LoadRecommendedMusicThumbImage), temp);
                }

                SetRecommendedMusicinfo(bgmListItem);

                #endregion
            }

            if (randomRecommendMusic != null)
            {
                int iFilledUpCount = 0;
                // Example: with the current track already shown, the budget is 7, so at most 7
                // random tracks fill placeholders.
                int maxRecommenedCount = MAX_RECOMMENDEDMUSIC_COUNT;

                if (m_bIsCurrentMusicRecommened)
                {
                    maxRecommenedCount--;
                }

                foreach (IMusicData tempRecommendMusic in randomRecommendMusic)
                {
                    // The loop also stops when IsLoadRecommendedMusicEnd has been set to true from
                    // outside during the load.
                    if (iFilledUpCount >= maxRecommenedCount || IsLoadRecommendedMusicEnd)
                    {
                        break;
                    }

                    // Skips the random track that is the same file as the project's current
                    // recommended track, so it is not shown twice.
                    if (m_bIsCurrentMusicRecommened &&
                        (PbProjectMgr.CurrentProject.AudioType == UserAudioType.MusicRecommended) &&
                        (!string.IsNullOrEmpty(PbProjectMgr.CurrentProject.AudioFile)) &&
                        (!string.IsNullOrEmpty(tempRecommendMusic.Filename)) &&
                        PbProjectMgr.CurrentProject.AudioFile.Equals(tempRecommendMusic.Filename))
                    {
                        continue;
                    }
                    // Skips the track already placed from CheckRecommendedMusicSelected; that
                    // check only matches when musicItemSelected is not null.
                    if (tempRecommendMusic.Equals(musicItemSelected))
                    {
                        continue;
                    }

                    #region Construct The Recommended Music

                    bgmListItem = ConstructMusicByIMusicData(tempRecommendMusic);

                    // Length is in milliseconds (GetMusicInfo converts durations to msec), so
                    // tracks shorter than 10 seconds are never used as recommendations;
                    // OnItemClicked rejects the same lengths.
                    if (bgmListItem.Length >= 10 * 1000)
                    {
                        thumbnailPath = tempRecommendMusic.ThumbnailPath;

                        RecommendMusicParameters temp;
                        temp.recommendMusic = bgmListItem;
                        temp.thumbnailPath = thumbnailPath;

                        if (Dispatcher.CheckAccess())
                        {
                            LoadRecommendedMusicThumbImage(temp);
                        }
                        else
                        {
                            this.Dispatcher.Invoke(DispatcherPriority.Send,
                                new LoadRecommendedMusicThumbImageDelegate(LoadRecommendedMusicThumbImage), temp);
                        }

                        // A slot is counted only when the track has a path, so a track without a
                        // file name leaves the budget unchanged.
                        if (!string.IsNullOrEmpty(bgmListItem.FilePath) && bgmListItem.MusicType == MusicType.RecommendedMusic)
                        {
                            SetRecommendedMusicinfo(bgmListItem);
                            iFilledUpCount++;
                        }
                    }
                    #endregion
                }
            }

            // Finishing touches run on the UI thread. BeginInvoke returns at once, and the next
            // load thread stays blocked until BGMListViewSetting signals m_waitHandle.
            bgmListItem = null;

            if (Dispatcher.CheckAccess())
            {
                BGMListViewSetting();
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new BGMListViewSettingDelegate(BGMListViewSetting));
            }
        }


        /// <summary>
        /// Called only on the UI thread. It uses the track's thumbnail when the file exists and
        /// falls back to the no-image picture. Any exception, such as a bad image file, is caught
        /// and leaves the thumbnail as it is.
        /// </summary>
        private void LoadRecommendedMusicThumbImage(RecommendMusicParameters recommendMusicParameters)
        {
            Mouse.UpdateCursor();
            string thumbnailPath = recommendMusicParameters.thumbnailPath;

            try
            {
                if (!string.IsNullOrEmpty(thumbnailPath) && File.Exists(thumbnailPath))
                {
                    recommendMusicParameters.recommendMusic.ThumbImage = new BitmapImage(new Uri(thumbnailPath));
                }

                if (recommendMusicParameters.recommendMusic.ThumbImage == null)
                {
                    PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                    recommendMusicParameters.recommendMusic.ThumbImage = imageLoader.GetSource("track_no_image.png") as BitmapImage;
                }
            }
            catch
            {
            }
        }

        private void BGMListViewSetting()
        {
            // When the load was ended from outside, the list is left as it is; no items are
            // removed, nothing is selected or played, and isLoaded is not set here.
            if (!m_bIsLoadRecommendedMusicEnd)
            {
                RemoveEmptyItem();
                // Auto-selection and playback happen only if the user has not opened the music
                // dialog during the load, so the user's choice is not overridden.
                if (!m_bIsUserSelect)
                {
                    bgmListView.SelectedIndex = GetFocusItemItem();
                    BgmListItem playItem = bgmListView.SelectedItem;
                    if (!isClosed && playItem != null && !string.IsNullOrEmpty(playItem.FilePath) && File.Exists(playItem.FilePath) && IsAudioFile(playItem.FilePath))
                    {
                        musicPlayer.Play(playItem.FilePath, playItem.MusicFadePlayData);
                    }
                }
                isLoaded = true;
                this.Cursor = Cursors.Arrow;
            }

            // Let the loading thread go on
            m_waitHandle.Set();

            // Focuses the selected row if its container exists; this runs whether or not the load
            // was ended early.
            if (bgmListView.SelectedIndex > -1)
            {
                ListViewItem selectedListViewItem = bgmListView.musicListView.ItemContainerGenerator.ContainerFromIndex(bgmListView.SelectedIndex) as ListViewItem;
                if (selectedListViewItem != null)
                {
                    selectedListViewItem.Focus();
                }
            }
        }
        /// <summary>
        /// 移除列表中始终显示的空的推荐音乐
        /// </summary>
        public void RemoveEmptyItem()
        {
            // Items are collected first and removed afterwards, because removing from
            // bgmCollection while enumerating it would invalidate the enumerator.
            BgmListItemCollection removeItems = new BgmListItemCollection();
            foreach (BgmListItem item in bgmCollection)
            {
                if (String.IsNullOrEmpty(item.FilePath) && item.MusicType == MusicType.RecommendedMusic)
                {
                    removeItems.Add(item);
                }
            }

            if (removeItems.Count > 0)
            {
                foreach (BgmListItem item in removeItems)
                {
                    bgmCollection.Remove(item);
                }
            }
        }

        private void LoadRecommendedMusic()
        {
            // The short pause before waiting gives the UI thread time to go on before the query
            // starts.
            Thread.Sleep(50);

            // For recommend music thread sync
            m_waitHandle.WaitOne();
            m_waitHandle.Reset();

            ITemplate currentTemplate = PbTemplateMgr.GetCurrentTemplate();
            // Reads the template again on this thread, so a template change since the list was
            // built affects which channel is queried.
            IMusicRandomPage randomRecommendMusic
                = RecommendMusicStrategy.Instance.RandomMusicRecommend(currentTemplate.MusicChannelID);

            BindingRecommendedMusicToUI(randomRecommendMusic);

        }


        #endregion


        /// <summary>
        /// Returns the index of the entry whose path and type both match the project's audio, or 0
        /// when none matches or the project has no audio. Example: a SelectedMusic project whose
        /// file sits in the last slot of a 10-item list gives 9; the same file in a recommended
        /// slot does not match.
        /// </summary>
        private int GetFocusItemItem()
        {
            string selectedMusicFilePath = PbProjectMgr.CurrentProject.AudioFile;
            MusicType selectedMusicType = MusicType.DefaultMusic;
            // An audio type not listed here keeps DefaultMusic, so only default entries can match.
            switch (PbProjectMgr.CurrentProject.AudioType)
            {
                case UserAudioType.DefaultMusic:
                    selectedMusicType = MusicType.DefaultMusic;
                    break;
                case UserAudioType.MusicRecommended:
                    selectedMusicType = MusicType.RecommendedMusic;
                    break;
                case UserAudioType.SelectedMusic:
                    selectedMusicType = MusicType.SelectedMusic;
                    break;
                default:
                    break;
            }

            int iFocus = 0;
            for (int i = 0; i < bgmCollection.Count; i++)
            {
                if (!string.IsNullOrEmpty(selectedMusicFilePath) && selectedMusicFilePath.Equals(bgmCollection[i].FilePath) &&
                    selectedMusicType == bgmCollection[i].MusicType)
                {
                    iFocus = i;
                    break;
                }
            }

            return iFocus;
        }

        private IMusicData CheckRecommendedMusicSelected()
        {
            //模板换背景音乐，但用户既没有单击重新选取音乐,又没有点击选择其它音乐按钮的情况（实际发生情况是用户提示直接加载）
            if (UserAudioType.MusicRecommended != PbProjectMgr.CurrentProject.AudioType)
            {
                return null;
            }

            IMusicData currentMusicItem = null;
            string tempPath = PbProjectMgr.CurrentProject.AudioFile;

            // Looks the project's file up by exact file name in the current channel's music
            // collection; returns null when the channel or its collection is not available.
            if (!string.IsNullOrEmpty(tempPath) &&
                PbChannelMgr.CurrentChannelEx != null && PbChannelMgr.CurrentChannelEx.MusicCollection != null)
            {
                foreach (IMusicData musicItem in PbChannelMgr.CurrentChannelEx.MusicCollection)
                {
                    if (tempPath.Equals(musicItem.Filename))
                    {
                        currentMusicItem = musicItem;
                        break;
                    }
                }
            }

            return currentMusicItem;
        }

        /// <summary>
        /// Gets a length by adding the file to the project as a material, reading its Timelength
        /// and removing it again. Returns 0 when the add returns null, so callers still see a
        /// length of zero or less.
        /// </summary>
        private ulong ReGetMusicLength(string filePath)
        {
            ulong length = 0;
            IMaterial vegasMeterial = PbProjectMgr.AddAudio(filePath);
            if (vegasMeterial != null)
            {
                length = vegasMeterial.Timelength;
                PbProjectMgr.RemoveAudio(vegasMeterial);
            }
            return length;
        }

        /// <summary>
        /// GetMusicInfo
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bgmListItem"></param>
        private void GetMusicInfo(string fileName, BgmListItem bgmListItem)
        {
            string musicName = string.Empty;
            string artistName = string.Empty;
            long length = -1;

            // Channel data is used first; -1 marks a length that was not found.
            IMusicData data = PbChannelMgr.GetMusicInfo(fileName);
            if (data != null)
            {
                musicName = data.MusicName;
                artistName = data.Artist;
                length = data.Duration;
            }

            // File tags are read only for values the channel did not give, and each blank is
            // filled on its own. Example: a known title with no artist reads only ARTIST, and
            // DURATION only when the length is still -1.
            if (String.IsNullOrEmpty(musicName) || String.IsNullOrEmpty(artistName) || -1 == length)
            {
                using (CMusicInfo cMusicInfo = new CMusicInfo(fileName))
                {
                    musicName = String.IsNullOrEmpty(musicName) ? cMusicInfo.GetProperty(MusicInfoPropertyID.TITLE).ToString() : musicName;
                    artistName = String.IsNullOrEmpty(artistName) ? cMusicInfo.GetProperty(MusicInfoPropertyID.ARTIST).ToString() : artistName;

                    // The file's duration string is in HH:MM:SS form and is converted to
                    // milliseconds, the unit every length check in this control uses.
                    length = -1 == length ? TimeStringConverter.HHMMSSToMsec(cMusicInfo.GetProperty(MusicInfoPropertyID.DURATION).ToString()) : length;
                }
            }

            bgmListItem.FilePath = fileName;
            bgmListItem.MusicName = musicName;
            bgmListItem.ArtistName = artistName;
            bgmListItem.Length = length;
        }

        /// <summary>
        /// Builds a list item with name, artist, length, fade data, type and an optional thumbnail.
        /// Any exception ends the fill early, and the partly filled item is returned, possibly with
        /// the default type and an empty path.
        /// </summary>
        private BgmListItem ConstructBgmListItem(string filePath, MusicType type, string thumbnailPath)
        {
            BgmListItem bgmListItem = new BgmListItem();

            try
            {
                GetMusicInfo(filePath, bgmListItem);
                if (bgmListItem.Length <= 0)
                {
                    bgmListItem.Length = (long)ReGetMusicLength(filePath);
                }

                bgmListItem.MusicFadePlayData = new FadePlayData(filePath, bgmListItem.Length);
                bgmListItem.MusicType = type;

                if (!String.IsNullOrEmpty(thumbnailPath) && File.Exists(thumbnailPath))
                {
                    bgmListItem.ThumbImage = new BitmapImage(new Uri(thumbnailPath));
                }
            }
            catch { }

            return bgmListItem;
        }

        private void UpdateMusicSelected(string filePath)
        {
            // Returns without change when the file is missing or fails the audio check; the audio
            // check also adds oldMusicSelected to the project again.
            if (!File.Exists(filePath) || !IsAudioFile(filePath))
            {
                return;
            }

            // Assumes the selected slot is the last item of the list, as BindingMusicsToList
            // builds it.
            int selectedIndex = bgmCollection.Count - 1;

            BgmListItem bgmListItem = bgmCollection[selectedIndex];
            string tempMusicFilePath = bgmListItem.FilePath;

            // The slot is rebuilt only for a different path; choosing the same file again keeps
            // the item as it is.
            if (!string.IsNullOrEmpty(filePath) && !filePath.Equals(tempMusicFilePath))
            {
                CMusicInfo cMusicInfo = new CMusicInfo(filePath);
                string strID = cMusicInfo.GetProperty(MusicInfoPropertyID.GENRE).ToString();
                string tHumbnailPath = PbChannelMgr.GetMusicThumbnailPath(strID);

                GetMusicInfo(filePath, bgmListItem);
                if (bgmListItem.Length <= 0)
                {
                    bgmListItem.Length = (long)ReGetMusicLength(filePath);
                }
                bgmListItem.MusicFadePlayData = new FadePlayData(filePath, bgmListItem.Length);
                try
                {
                    // A thumbnail that fails to load leaves the slot with no picture at all,
                    // rather than the no-image picture used when the file is missing.
                    if (File.Exists(tHumbnailPath))
                    {
                        bgmListItem.ThumbImage = new BitmapImage(new Uri(tHumbnailPath));
                    }
                    else
                    {
                        PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                        bgmListItem.ThumbImage = imageLoader.GetSource("track_no_image.png") as BitmapImage;
                    }
                }
                catch
                {
                    bgmListItem.ThumbImage = null;
                }
            }
        }
        #endregion

        #region song control

        /// <summary>
        /// PlayTimeTrick 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayTimeTrick(object sender, EventArgs e)
        {
            // The timer is used once: it is stopped and unhooked on its first tick, so each
            // accepted click plays at most once.
            if (playTimer != null)
            {
                playTimer.Stop();
                playTimer.Tick -= PlayTimeTrick;
                playTimer = null;
            }

            // Plays the clicked item only when its file exists and passes the audio check; a file
            // that exists but fails the check is left silent with no message.
            if (!string.IsNullOrEmpty(itmePlayed.FilePath) && File.Exists(itmePlayed.FilePath))
            {
                if (IsAudioFile(itmePlayed.FilePath))
                {
                    musicPlayer.Play(itmePlayed.FilePath, itmePlayed.MusicFadePlayData);
                }
            }
            else
            {
                // For a default or recommended item whose file is gone, the user is told and
                // RemoveItem handles the entry; RemoveItem removes only default entries.
                if (MusicType.SelectedMusic != itmePlayed.MusicType)
                {
                    musicPlayer.Stop();
                    BackMusicCannotReadAndRemove(null, null);
                }
                else
                {
                    // An empty selected slot is just silenced without a message; a selected slot
                    // whose file has gone shows the message and is reset to blank.
                    musicPlayer.Stop();
                    if (!String.IsNullOrEmpty(itmePlayed.FilePath))
                    {
                        BackMusicCannotReadAndRemove(null, null);
                    }
                }
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// BackMusicCannotReadAndRemove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackMusicCannotReadAndRemove(object sender, EventArgs e)
        {
            // Callable from any thread: it calls itself again on the UI thread synchronously, so
            // the message box and the list change always run there.
            if (Dispatcher.CheckAccess())
            {
                PbMessageBox.ShowBackMusicCannotRead(Application.Current.MainWindow as IMessageBoxParent);
                RemoveItem(itmePlayed);
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler(BackMusicCannotReadAndRemove), null, null);

            }
        }

        /// <summary>
        /// OnItemClicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemClicked(object sender, ItemClickedEventArgs e)
        {
            BgmListItem musicItemClicked = e.MusicItemClicked;
            // The single-click event is raised before the loaded check, so the owner hears about
            // clicks made while the list is still loading.
            if (musicItemClicked != null && BgmListAreaSingleClick != null)
            {
                BgmListAreaSingleClick(this, null);
            }

            if (!isLoaded)
            {
                return;
            }

            if (musicItemClicked != null)
            {
                itmePlayed = musicItemClicked;
                // A new click cancels a pending delayed play, so quick clicks only play the last
                // accepted item.
                if (playTimer != null)
                {
                    playTimer.Stop();
                    playTimer.Tick -= PlayTimeTrick;
                    playTimer = null;
                }
                // Lengths are in milliseconds. Example: an item of 9,500 ms is rejected as
                // unreadable, and one of 1,800,001 ms (just over 30 minutes) gets the track-length
                // message; either way any playing preview is stopped.
                if (itmePlayed.Length < 10 * 1000)
                {
                    musicPlayer.Stop();
                    PbMessageBox.ShowBackMusicCannotRead(Application.Current.MainWindow as IMessageBoxParent);
                    return;
                }

                if (itmePlayed.Length > 30 * 60 * 1000)
                {
                    musicPlayer.Stop();
                    PbMessageBox.ShowTrackMaxLimitMessage(MusicBoxDispacher.GetWindowPart());
                    return;
                }

                this.Cursor = Cursors.Wait;

                // Playback waits 500 ms at ApplicationIdle priority, so the wait cursor can show
                // and a double click can happen before the file is opened.
                playTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle, this.Dispatcher);
                playTimer.Interval = TimeSpan.FromMilliseconds(500);
                playTimer.Tick += PlayTimeTrick;

                playTimer.Start();
            }
        }

        /// <summary>
        /// RemoveItem
        /// </summary>
        /// <param name="item"></param>
        private void RemoveItem(BgmListItem item)
        {
            // Default entries are dropped from the list; the selected slot is kept but cleared to
            // the blank picture so the list still ends with it. Recommended entries are left
            // unchanged.
            if (MusicType.DefaultMusic == item.MusicType)
            {
                bgmCollection.Remove(item);
            }
            else if (MusicType.SelectedMusic == item.MusicType)
            {
                item.MusicName = string.Empty;
                item.FilePath = string.Empty;
                item.ArtistName = string.Empty;
                item.Length = 0;
                item.MusicFadePlayData = null;
                PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                item.ThumbImage = imageLoader.GetSource("track_blank.png") as BitmapImage;
            }
        }

        /// <summary>
        /// OnMusicSelected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMusicSelected(object sender, RoutedEventArgs e)
        {
            // Set before anything else so that a recommendation load still running will not change
            // the selection afterwards.
            m_bIsUserSelect = true;
            // Selects the selected-music slot, the last item, before the dialog opens.
            bgmListView.SelectedIndex = bgmCollection.Count - 1;
            StopMusic();

            // The dialog starts from the settings kept in PBEnvironment and writes the user's
            // choices back into param.
            MusicBoxInitializeParam param = new MusicBoxInitializeParam();
            param.PathLocation = PBEnvironment.FilePathOfMusic;
            param.SelectedChannelNum = PBEnvironment.MusicFileSelectedChannel;
            param.SelectedTabIndex = PBEnvironment.MusicFileSelectedMode;
            param.IsAutoPlay = PBEnvironment.MusicFileAutoPlay;
            param.IsPlaySabi = PBEnvironment.MusicFileChorusPlay;

            MusicBox musicBox = MusicBoxDispacher.GetMusicBox(param);
            musicBox.Owner = Application.Current.MainWindow;

            PbChannelMgr.CheckAllChannelMusicCount();

            bool? bResult = musicBox.ShowDialog();

            m_bIsMusicBoxOKClicked = false;
            // Taken after the dialog closes but before any result is applied, so it records the
            // slot and settings that were in place before this choice.
            PreviewSelectedMusicInfo();
            if (bResult != null && bResult == true)
            {
                m_bIsMusicBoxOKClicked = true;
                int selectedIndex = bgmCollection.Count - 1;

                BgmListItem bgmListItem = bgmCollection[selectedIndex];

                // The registry entry is written only when the choice differs from the current
                // slot, which keeps the user's last chosen file for the next list build.
                if (string.IsNullOrEmpty(bgmListItem.FilePath) || !bgmListItem.FilePath.Equals(param.SelectedFileName))
                {
                    RegisterManager.RegEntry.SetKey(
                    RegisterEntry.CurrentUserKey,
                    "Software\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\File\\Selected\\",
                    param.SelectedFileName,
                    "MusicFile");
                }

                UpdateMusicSelected(param.SelectedFileName);
                // The browse location is kept only when the dialog was on tab index 1.
                if(param.SelectedTabIndex==1)
                {
                    PBEnvironment.FilePathOfMusic = param.PathLocation;
                }

                BgmListItem playItem = bgmListView.SelectedItem;

                // Plays the current selection, normally the updated selected slot. The audio check
                // runs even when the slot is blank.
                if (IsAudioFile(playItem.FilePath))
                {
                    musicPlayer.Play(playItem.FilePath, playItem.MusicFadePlayData);
                    // 12/27 修改空白音乐预览会导致画面卡的问题
                }
            }

            if (BgmListAreaSingleClick != null)
            {
                BgmListAreaSingleClick(this, null);
            }

            // These dialog settings are stored whether the dialog ended with OK or not;
            // SelectedMusicCanceled can restore the copies taken by PreviewSelectedMusicInfo.
            PBEnvironment.MusicFileSelectedMode = param.SelectedTabIndex;
            PBEnvironment.MusicFileSelectedChannel = param.SelectedChannelNum;
            PBEnvironment.MusicFileAutoPlay = param.IsAutoPlay;
            PBEnvironment.MusicFileChorusPlay = param.IsPlaySabi;
        }

        /// <summary>
        /// bgmListView_BgmListDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgmListView_BgmListDoubleClick(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;

            if (BgmListAreaDoubleClick != null)
            {
                BgmListAreaDoubleClick(this, e);
            }
        }

        private void PreviewSelectedMusicInfo()
        {
            string selectedMusicFilePath = string.Empty;

            // Uses the same rule as GetMusicSelected for which file counts as the selected music:
            // the project's file for SelectedMusic, otherwise the registry value.
            if (UserAudioType.SelectedMusic == PbProjectMgr.CurrentProject.AudioType)
            {
                selectedMusicFilePath = PbProjectMgr.CurrentProject.AudioFile.Trim();
            }
            else
            {
                selectedMusicFilePath = RegisterManager.RegEntry.GetKey(
                    RegisterEntry.CurrentUserKey,
                    "Software\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\File\\Selected\\",
                    "MusicFile");
            }

            m_OrignalMusicPath = selectedMusicFilePath;

            m_filePathOfMusic = PBEnvironment.FilePathOfMusic;
            m_iMusicFileSelectedMode = PBEnvironment.MusicFileSelectedMode;
            m_iMusicFileSelectedChannel = PBEnvironment.MusicFileSelectedChannel;
            m_bMusicFileAutoPlay = PBEnvironment.MusicFileAutoPlay;
            m_bMusicFileChorusPlay = PBEnvironment.MusicFileChorusPlay;
        }

        /// <summary>
        /// Undoes the last music dialog. When it ended with OK, the registry entry, the selected
        /// slot and the browse location are set back; the mode, channel, auto-play and chorus
        /// settings are restored in every case.
        /// </summary>
        public void SelectedMusicCanceled()
        {
            if(m_bIsMusicBoxOKClicked)
            {
                int selectedIndex = bgmCollection.Count - 1;

                BgmListItem bgmListItem = bgmCollection[selectedIndex];

                // The registry is written back only when the slot now differs from the path saved
                // before the dialog.
                if (string.IsNullOrEmpty(bgmListItem.FilePath) || !bgmListItem.FilePath.Equals(m_OrignalMusicPath))
                {
                    RegisterManager.RegEntry.SetKey(
                    RegisterEntry.CurrentUserKey,
                    "Software\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\File\\Selected\\",
                    m_OrignalMusicPath,
                    "MusicFile");
                }

                // A saved path that no longer exists puts a new blank SelectedMusic item in the
                // last slot, replacing the item that was there.
                if (!String.IsNullOrEmpty(m_OrignalMusicPath) && File.Exists(m_OrignalMusicPath))
                {
                    UpdateMusicSelected(m_OrignalMusicPath);
                }
                else
                {
                    BgmListItem item = new BgmListItem();
                    item.MusicType = MusicType.SelectedMusic;

                    PbResource.ImageLoader imageLoader = new PbResource.ImageLoader();
                    item.ThumbImage = imageLoader.GetSource("track_blank.png") as BitmapImage;

                    bgmCollection[selectedIndex] = item;
                }

                PBEnvironment.FilePathOfMusic = m_filePathOfMusic;
            }

            PBEnvironment.MusicFileSelectedMode = m_iMusicFileSelectedMode;
            PBEnvironment.MusicFileSelectedChannel = m_iMusicFileSelectedChannel;
            PBEnvironment.MusicFileAutoPlay = m_bMusicFileAutoPlay;
            PBEnvironment.MusicFileChorusPlay = m_bMusicFileChorusPlay;
        }

        #endregion

        #region  export

        /// <summary>
        /// CheckMusicChanged
        /// </summary>
        /// <returns></returns>
        public bool CheckMusicChanged()
        {
            bool isMusicChanged = false;

            string tempMusicPath = PbProjectMgr.CurrentProject.AudioFile;
            MusicType currentMusicType = MusicType.DefaultMusic;

            // Maps the project's audio type to a list type; an unlisted type keeps DefaultMusic.
            switch (PbProjectMgr.CurrentProject.AudioType)
            {
                case UserAudioType.DefaultMusic:
                    currentMusicType = MusicType.DefaultMusic;

                    // A project still on the template's default music may have no file stored; the
                    // template's file is compared instead, and if reading the template fails the
                    // path stays empty.
                    if (string.IsNullOrEmpty(tempMusicPath))
                    {
                        try
                        {
                            tempMusicPath = PbTemplateMgr.GetCurrentTemplate().AudioFile;
                        }
                        catch
                        {
                        }
                    }
                    break;
                case UserAudioType.MusicRecommended:
                    currentMusicType = MusicType.RecommendedMusic;
                    break;
                case UserAudioType.SelectedMusic:
                    currentMusicType = MusicType.SelectedMusic;
                    break;
                default:
                    break;
            }

            BgmListItem selectedMusicItem = bgmListView.SelectedItem;
            // Reports a change when the selected item differs from the project in path or in type;
            // with no selection it reports no change.
            if (selectedMusicItem != null)
            {

                if (!tempMusicPath.Equals(selectedMusicItem.FilePath) || currentMusicType != selectedMusicItem.MusicType)
                {
                    isMusicChanged = true;
                }
            }

            return isMusicChanged;
        }

        public bool SetCurrentMusicToProject()
        {
            bool isChanged = false;

            BgmListItem selectedMusicItem = bgmListView.SelectedItem;

            // With nothing selected, the entry matching the project is selected first; the method
            // returns false only if the list is empty.
            if (selectedMusicItem == null)
            {
                bgmListView.SelectedIndex = GetFocusItemItem();
                selectedMusicItem = bgmListView.SelectedItem;
                if (selectedMusicItem == null)
                {
                    return isChanged;
                }
            }

            // Applies the same 10-second and 30-minute limits as OnItemClicked (lengths in
            // milliseconds), showing the matching message and leaving the project unchanged.
            if (selectedMusicItem.Length < 10 * 1000)
            {
                PbMessageBox.ShowBackMusicCannotRead(Application.Current.MainWindow as IMessageBoxParent);
                return isChanged;
            }

            if (selectedMusicItem.Length > 30 * 60 * 1000)
            {
                PbMessageBox.ShowTrackMaxLimitMessage(MusicBoxDispacher.GetWindowPart());
                return isChanged;
            }

            if (!String.IsNullOrEmpty(selectedMusicItem.FilePath) && File.Exists(selectedMusicItem.FilePath))
            {
                // Both the path and the type are written, so GetFocusItemItem and
                // CheckMusicChanged match this item from now on.
                PbProjectMgr.CurrentProject.AudioFile = selectedMusicItem.FilePath;

                switch (selectedMusicItem.MusicType)
                {
                    case MusicType.DefaultMusic:
                        PbProjectMgr.CurrentProject.AudioType = UserAudioType.DefaultMusic;
                        break;
                    case MusicType.RecommendedMusic:
                        PbProjectMgr.CurrentProject.AudioType = UserAudioType.MusicRecommended;
                        break;
                    case MusicType.SelectedMusic:
                        PbProjectMgr.CurrentProject.AudioType = UserAudioType.SelectedMusic;
                        break;
                    default:
                        break;
                }

                isChanged = true;

                // Moving the chosen item comes before RemoveEmptyItem, because the move uses
                // SelectedIndex positions in the list as it stands.
                ReComposeBGMListCollection();
                RemoveEmptyItem();
            }
            else
            {
                // A file that is gone shows the message and goes through RemoveItem; false is
                // returned.
                PbMessageBox.ShowBackMusicCannotRead(Application.Current.MainWindow as IMessageBoxParent);
                RemoveItem(selectedMusicItem);
            }

            return isChanged;
        }

        public void ReComposeBGMListCollection()
        {
            // Moves the chosen recommended item up to index 1, just after the default track; the
            // first and last items, and lists of 3 or fewer, are left in place. Example: with 10
            // items and index 5 selected, that item moves to index 1 and indexes 1 to 4 shift down
            // by one.
            if (bgmCollection.Count > 3 && bgmListView.SelectedIndex != bgmCollection.Count - 1 && bgmListView.SelectedIndex != 0)
            {
                bgmCollection.Move(bgmListView.SelectedIndex, 1);
            }
        }

        public void StopMusic()
        {
            // Cancels a pending delayed play as well, so a click made just before stopping does
            // not start music afterwards.
            if (playTimer != null)
            {
                playTimer.Stop();
                playTimer.Tick -= PlayTimeTrick;
                playTimer = null;
            }

            musicPlayer.Stop();
        }

        public void SetMusicPlayerVolume(double volumeValue)
        {
            musicPlayer.CurrentVolume = volumeValue;
        }

        #endregion

        /// <summary>
        /// Unhooks the three list-view handlers attached in the constructor before disposing the
        /// view, so the view no longer calls back into this control.
        /// </summary>
        public void Dispose()
        {
            bgmListView.ItemClicked -= OnItemClicked;
            bgmListView.MusicSelectedClicked -= OnMusicSelected;
            bgmListView.BgmListDoubleClick -= bgmListView_BgmListDoubleClick;
            bgmListView.Dispose();
        }

        /// <summary>
        /// Used with BeginInvoke to run BGMListViewSetting on the UI thread from the recommendation
        /// thread.
        /// </summary>
        private delegate void BGMListViewSettingDelegate();

        private delegate void LoadRecommendedMusicDelegate(IMusicRandomPage randomRecommendMusic);

        /// <summary>
        /// Used with Dispatcher.Invoke to load a thumbnail on the UI thread from the recommendation
        /// thread.
        /// </summary>
        private delegate void LoadRecommendedMusicThumbImageDelegate(RecommendMusicParameters recommendMusic);
    }
}
