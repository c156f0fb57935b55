/*
 * Drives the main editor window: it hosts the top menu, the disc space gauge and a frame that
 * shows either a disc preview page or a player, and it turns menu choices into ViewModeEnum
 * values. ChangeUI dispatches those modes; most of them either open a local dialog, page or
 * player, or are handed to the shared TemujinBaseUI. The shared state is _currentViewMode and
 * _temujinPlayer. Leaving playback for most modes first forces DiscPreviewMode, which stops and
 * drops the player. Pages, menu and gauge are built on first access, and the constructor's event
 * subscriptions are removed in OnClosed, the update-check ones through Dispose only when BaseUI is
 * available.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows;
using Temujin.Model;
using Bravenia.Utility.StateManagerLogic;
using Bravenia.UI.ctdeControls;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.Play;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.Base.PELVOVANUpdateManager;
using Bravenia.Utility;
using Bravenia.Model;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// TemujinMainUI.xaml 相互作用ロジック
    /// </summary>
    public partial class TemujinMainUI : Window
    {
        /**********************************************************/
        /*  メンバー変数定義                                      */
        /**********************************************************/
        /** トップメニューコントロール **/
        private MenuControl _topMenuControl = null;

        /** プレイヤーインターフェイス **/
        private Play.ITemujinPlayer _temujinPlayer = null;

        /** 下部ディスク残量 **/
        private DiscSpaceDisplayer _bottomDiscSpaceDisplayer = null;
        /// <summary>
        /// The gauge is built once, on first access, and is handed to BaseUI right away so that
        /// BaseUI and this window share one instance. In the shown code the first access comes from
        /// OnDiscSpaceDisplayerLoaded, which places it in DiscSpaceDisplayerBorder.
        /// </summary>
        private DiscSpaceDisplayer BottomDiscSpaceDisplayer
        {
            get
            {
                if (_bottomDiscSpaceDisplayer == null)
                {
                    _bottomDiscSpaceDisplayer = new DiscSpaceDisplayer();
                    BaseUI.SetDiscSpaceDisplayer(_bottomDiscSpaceDisplayer);
                }
                return _bottomDiscSpaceDisplayer;
            }
        }

        /** Blu-ray Disc Preview Page */
        private BDJDiscPreviewPage _bDJDiscPreviewPageUI = null;
        /// <summary>
        /// The Blu-ray preview page is built and initialized with the current app and BaseUI once.
        /// Its Navigated event is wired to DiscPreviewNavigated, so a navigation request from the
        /// page turns into ChangeUI(PlayMode, args). Later reads return the same page.
        /// </summary>
        public BDJDiscPreviewPage BDJDiscPreviewPageUI
        {
            get
            {
                if (_bDJDiscPreviewPageUI == null)
                {
                    _bDJDiscPreviewPageUI = new BDJDiscPreviewPage();
                    _bDJDiscPreviewPageUI.Initialize(BaseUI.CurrentTemujinApp, BaseUI);
                    _bDJDiscPreviewPageUI.Navigated += new NavigateEventHandler(DiscPreviewNavigated);
                }
                return _bDJDiscPreviewPageUI;
            }
        }
        
        /** DVD Video Disc Preview Page */
        private DiscPreviewPage _discPreviewPageUI = null;
        /// <summary>
        /// This is the same lazy pattern for the page that ShowDiscPreviewUI and
        /// ShowDiscPreviewDialog use for both the DVD_VIDEO and BLURAY3D_JMF formats. Its
        /// navigation requests also end in PlayMode.
        /// </summary>
        public DiscPreviewPage DiscPreviewPageUI
        {
            get
            {
                if (_discPreviewPageUI == null)
                {
                    _discPreviewPageUI = new DiscPreviewPage();
                    _discPreviewPageUI.Initialize(BaseUI.CurrentTemujinApp, BaseUI);
                    _discPreviewPageUI.Navigated += new NavigateEventHandler(DiscPreviewNavigated); 
                }
                return _discPreviewPageUI;
            }
        }

        /** 共通データ **/
        private TemujinBaseUI BaseUI
        {
            // This value is not cached: each read calls TemujinBaseUI.GetMainUI() again, so the
            // null checks scattered through this class test the current main UI object at that
            // moment.
            get
            {
                return TemujinBaseUI.GetMainUI();
            }
        }

        /** コンテンツ編集用リストビューディスプレアー **/
        private ListViewDisplayer _ListViewDisplayer = null;
        private ListViewDisplayer ContentEditDisplayer
        {
            get
            {
                if (_ListViewDisplayer == null)
                {
                    _ListViewDisplayer = new ListViewDisplayer(this);
                }
                return _ListViewDisplayer;
            }
        }

        /** 現在の表示ステータス **/
        private ViewModeEnum _currentViewMode = ViewModeEnum.UnKnown;
        /// <summary>
        /// Only ChangeUI writes the backing field. It starts as UnKnown and holds the last
        /// requested mode, even for one-shot actions such as SavePrjMode that do not change what is
        /// on screen.
        /// </summary>
        public ViewModeEnum CurrentViewMode
        {
            get
            {
                return _currentViewMode;
            }
        }

        /**********************************************************/
        /* モジュール名 TemujinMainUI */
        /**********************************************************/
        public TemujinMainUI()
        {
		    // コンポーネント(ui)の初期化
            this.InitializeComponent();

            //VAIOアップデートコンポーネントのイベントハンドルを設定
            PELVOVANUpdateMgr.Instance.AutoUpdateCheckDone += AutoPelvovanUpdateDone;
            // Both update-check completion events rerun UpdateMenuState, so the update menu item
            // is re-enabled once a check finishes. Dispose removes both subscriptions, but
            // OnClosed calls Dispose only when BaseUI is non-null.
            PELVOVANUpdateMgr.Instance.ManualUpdateCheckDone += ManualPelvovanUpdateDone;

            //Window状態同期イベント作成
            SyncWindowStateMgr.WindowStateUpdateEvent += WindowStateUpdate;
            
            //ダイアログ管理クラスにMainWindowを設定
            SourceAddErrorMessage.Instance.ParentWindow = this;
        }

        /// <summary>
        /// SourceInitializedイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window is placed through WindowPositionManager using the same project and module
            // keys that OnClosing passes to WindowPositionManager.Save, with CenterScreen given as
            // the startup location.
            WindowPositionManager.SourceInitialized(this, PelvovanProject.Movie2BluRay, TemujinModule.BASE_APP, WindowStartupLocation.CenterScreen);

            // タイトルバーのドロップシャドウを有効にする
            NativeMethods.Instance().DwmGetCompositionTimingInfoLocal(new WindowInteropHelper(this).Handle);
            
            // The base call runs after the placement and the native call above, so the window
            // handle they use is already available.
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// 各メニュー状態をセットする
        /// </summary>
        public void UpdateMenuState()
        {
            // This method does nothing until the menu exists. The TopMenuControl getter assigns
            // the field first and then calls this method, so the initial menu state is applied at
            // creation.
            if (_topMenuControl != null)
            {
                //プロジェクトデータ有無
                if (BaseUI.m_DataIsExist)
                {
                    // Whether project data exists decides both the disc edit menu and the disc
                    // create button together, so neither one can be used on an empty project.
                    _topMenuControl.SetMenuState(MenuEnum.mbDiscEdit, MenuStateEnum.Enable);
                    this.btnDiscCreate.IsEnabled = true;
                }
                else
                {
                    _topMenuControl.SetMenuState(MenuEnum.mbDiscEdit, MenuStateEnum.Disable);
                    this.btnDiscCreate.IsEnabled = false;
                }
                
                // オンラインアルバムメニューは、BDMV形式の場合、有効にする。
                if (BaseUI.ExportFormat == DISC_FORMAT.BLURAY_BDJ)
                {
                    // The online album entry is shown and enabled only for the BLURAY_BDJ format
                    // while IsOnlineAvailable is true. Otherwise it is disabled and collapsed
                    // here, or collapsed in the non-BDJ branch below.
                    if (BaseUI.IsOnlineAvailable)
                    {
                        _topMenuControl.SetMenuState(MenuEnum.mbOnlineAlbum, MenuStateEnum.Enable);
                        _topMenuControl.SetMenuState(MenuEnum.mbOnlineAlbum, MenuStateEnum.Visible);
                    }
                    else
                    {
                        _topMenuControl.SetMenuState(MenuEnum.mbOnlineAlbum, MenuStateEnum.Disable);
                        _topMenuControl.SetMenuState(MenuEnum.mbOnlineAlbum, MenuStateEnum.Collapsed);
                    }
                    // The BDJ update item and its separator are shown for the BLURAY_BDJ format
                    // and collapsed for every other format, so the separator never stands alone.
                    _topMenuControl.SetMenuState(MenuEnum.miBDJUpdate, MenuStateEnum.Visible);
                    _topMenuControl.SetMenuState(MenuEnum.sep_Tools_Second, MenuStateEnum.Visible);
                }
                else
                {
                    _topMenuControl.SetMenuState(MenuEnum.mbOnlineAlbum, MenuStateEnum.Collapsed);
                    _topMenuControl.SetMenuState(MenuEnum.miBDJUpdate, MenuStateEnum.Collapsed);
                    _topMenuControl.SetMenuState(MenuEnum.sep_Tools_Second, MenuStateEnum.Collapsed);
                }
                
                // BurningASAddModeの場合、テンプレート選択、ディスク設定を非表示。
                if (BaseUI.BurningASAddMode)
                {
                    // In BurningASAddMode, template selection is collapsed and disc settings are
                    // disabled rather than hidden.
                    _topMenuControl.SetMenuState(MenuEnum.mbTemplateSelect, MenuStateEnum.Collapsed);
                    _topMenuControl.SetMenuState(MenuEnum.miDiscSetting, MenuStateEnum.Disable);
                }
                else
                {
                    // Template selection is only ever made Visible here; nothing resets it in this
                    // branch. A Normal start with IsAddedModeInitialize false keeps whatever state
                    // the item already had, for example Collapsed from an earlier add-mode pass.
                    if (BaseUI.BaseUIStartupType != StartAppType.Normal
                        || BaseUI.IsAddedModeInitialize)
                    {
                        _topMenuControl.SetMenuState(MenuEnum.mbTemplateSelect, MenuStateEnum.Visible);
                    }
                    _topMenuControl.SetMenuState(MenuEnum.miDiscSetting, MenuStateEnum.Enable);
                }
                
                // The movie change item and the first Tools separator are shown or collapsed
                // together, based on IsCanChangeMovie.
                if (BaseUI.IsCanChangeMovie)
                {
                    _topMenuControl.SetMenuState(MenuEnum.miSelectMovie, MenuStateEnum.Visible);
                    _topMenuControl.SetMenuState(MenuEnum.sep_Tools_First, MenuStateEnum.Visible);
                }
                else
                {
                    _topMenuControl.SetMenuState(MenuEnum.miSelectMovie, MenuStateEnum.Collapsed);
                    _topMenuControl.SetMenuState(MenuEnum.sep_Tools_First, MenuStateEnum.Collapsed);
                }
                
                // The update and support items can appear only when the update server is both
                // installed and available. Otherwise the two items and their separator are all
                // collapsed in the else branch.
                if (PELVOVANUpdateMgr.Instance.IsServerInstalled &&
                    PELVOVANUpdateMgr.Instance.IsServerAvailable)
                {
                    //アップデートは管理権限の有無
                    if (PELVOVANUpdateMgr.Instance.IsAdministrator)
                    {
                        _topMenuControl.SetMenuState(MenuEnum.miPelvovanUpdate, MenuStateEnum.Visible);
                    }
                    else
                    {
                        _topMenuControl.SetMenuState(MenuEnum.miPelvovanUpdate, MenuStateEnum.Collapsed);
                    }

                    //ホームページは表示条件あり
                    if (PELVOVANUpdateMgr.Instance.IsHomePageAvailable)
                    {
                        _topMenuControl.SetMenuState(MenuEnum.miPelvovanSupport, MenuStateEnum.Visible);
                    }
                    else
                    {
                        _topMenuControl.SetMenuState(MenuEnum.miPelvovanSupport, MenuStateEnum.Collapsed);
                    }
                    
                    //アップデートは管理権限の有無
                    //ホームページは表示条件あり
                    if (PELVOVANUpdateMgr.Instance.IsAdministrator
                        || PELVOVANUpdateMgr.Instance.IsHomePageAvailable)
                    {
                        // The separator is visible when at least one of the two items above it is
                        // visible. For example, with no administrator rights and the home page
                        // available, the update item is collapsed, support is visible and the
                        // separator is visible.
                        _topMenuControl.SetMenuState(MenuEnum.sep_Help_First, MenuStateEnum.Visible);
                    }
                    else
                    {
                        _topMenuControl.SetMenuState(MenuEnum.sep_Help_First, MenuStateEnum.Collapsed);
                    }
                }
                else
                {
                    _topMenuControl.SetMenuState(MenuEnum.miPelvovanUpdate, MenuStateEnum.Collapsed);
                    _topMenuControl.SetMenuState(MenuEnum.miPelvovanSupport, MenuStateEnum.Collapsed);
                    _topMenuControl.SetMenuState(MenuEnum.sep_Help_First, MenuStateEnum.Collapsed);
                }

                // The enabled state here is separate from the Visible/Collapsed state set above.
                // The update item stays disabled until the automatic check has ended, and this
                // also re-enables it after PelvovanUpdateMode disabled it.
                if (PELVOVANUpdateMgr.Instance.IsAutoUpdateCheckEnd)
                {
                    _topMenuControl.SetMenuState(MenuEnum.miPelvovanUpdate, MenuStateEnum.Enable);
                }
                else
                {
                    _topMenuControl.SetMenuState(MenuEnum.miPelvovanUpdate, MenuStateEnum.Disable);
                }
            }
        }

        /** 
        * 表示モードを変える
        *
        * @param viewMode 表示モード
        * @param args パラメータ
        */
        public void ChangeUI(ViewModeEnum viewMode, object args)
        {
            // This runs before the mode is stored. If a player exists and the new mode is not
            // Help, About or DiscPreview, it calls ChangeUI(DiscPreviewMode, true) recursively,
            // which stops and drops the player. For example, saving during playback first returns
            // to the preview page, and the save runs after that.
            ChangePlayUIToDiscPreview(_currentViewMode, viewMode);
            // The mode must be set before the switch because ChangePlayControlStatus reads
            // _currentViewMode. It also overwrites the DiscPreviewMode that a nested call from the
            // line above may have stored.
            _currentViewMode = viewMode;
            switch (viewMode)
            {
                // Each branch except PlayMode refreshes the play control first. PlayMode skips it
                // here because ShowPlayUI does the refresh only after the new player has been
                // assigned.
                case ViewModeEnum.ContentEditMode:
                    ChangePlayControlStatus();
                    ShowContentEditUI();
                    break;
                case ViewModeEnum.DiscPreviewEditMode:
                    ChangePlayControlStatus();
                    ShowDiscPreviewDialog();
                    break;
                case ViewModeEnum.PlayMode:
                    // The args come from DiscPreviewNavigated as a NavigateEventArgs. Anything
                    // else, including the null from the one-argument overload, makes ShowPlayUI
                    // return without effect.
                    ShowPlayUI(args);
                    break;
                case ViewModeEnum.DiscPreviewMode:
                    ChangePlayControlStatus();
                    ShowDiscPreviewUI(args);
                    break;
                case ViewModeEnum.OpenPrjMode:
                    ChangePlayControlStatus();
                    // File, help and export actions are forwarded to BaseUI's click handlers with
                    // a null sender and null event args, as if they were raised without a source
                    // control.
                    BaseUI.OnClickOpenObject(null, null);
                    break;
                case ViewModeEnum.SavePrjMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickSave(null, null);
                    break;
                case ViewModeEnum.SaveAsPrjMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickSaveAs(null, null);
                    break;
                case ViewModeEnum.OnlineAlbumMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickOnlineAlbum(null, null);
                    break;
                case ViewModeEnum.AboutBoxMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickAboutApplication(null, null);
                    break;
                case ViewModeEnum.HelpMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickHelp(null, null);
                    break;
                case ViewModeEnum.BDJUpdateMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickBDJUpdateApplication(null, null);
                    break;
                case ViewModeEnum.DiscSettingMode:
                    ChangePlayControlStatus();
                    // Settings, movie change and template selection open as child UIs of BaseUI,
                    // chosen by TemujinChildrenUIType, with no extra argument.
                    BaseUI.ChangeUI(TemujinChildrenUIType.DiscSettingType, null);
                    break;
                case ViewModeEnum.ComSettingMode:
                    ChangePlayControlStatus();
                    BaseUI.ChangeUI(TemujinChildrenUIType.ComSettingType, null);
                    break;
                case ViewModeEnum.DiscCreateMode:
                    ChangePlayControlStatus();
                    BaseUI.OnClickStartExport(null, null);
                    break;
                case ViewModeEnum.ChangeMovieMode:
                    ChangePlayControlStatus();
                    BaseUI.ChangeUI(TemujinChildrenUIType.ChangeMovieType, null);
                    break;
                case ViewModeEnum.TemplateSelectMode:
                    ChangePlayControlStatus();
                    BaseUI.ChangeUI(TemujinChildrenUIType.TemplateSelectType, null);
                    break;
                case ViewModeEnum.PelvovanUpdateMode:
                    // The update item is disabled before the check starts so it cannot be clicked
                    // again meanwhile. UpdateMenuState, run from ManualPelvovanUpdateDone, sets it
                    // back from IsAutoUpdateCheckEnd.
                    _topMenuControl.SetMenuState(MenuEnum.miPelvovanUpdate, MenuStateEnum.Disable);
                    ChangePlayControlStatus();
                    PELVOVANUpdateMgr.Instance.CheckUpdate( this );
                    break;
                case ViewModeEnum.PelvovanSupportMode:
                    ChangePlayControlStatus();
                    PELVOVANUpdateMgr.Instance.OpenHomePage( this );
                    break;
                // Unlisted modes, including UnKnown, only refresh the play control state.
                default:
                    ChangePlayControlStatus();
                    break;
            }
        }

        /** 
        * 表示モードを変える
        *
        * @param viewMode 表示モード
        */
        public void ChangeUI(ViewModeEnum viewMode)
        {
            // Passes null args. This overload suits every mode except PlayMode, which needs
            // navigation arguments.
            ChangeUI(viewMode, null);
        }
                
        /**********************************************************/
        /* モジュール名 OnLoadedMainUI */
        /**********************************************************/
        private void OnLoadedMainUI(object sender, RoutedEventArgs e)
        {
            // Each step below runs inside one try with an empty catch. An exception at any step
            // ends the sequence there without any report, so the steps after it, such as
            // installing the window message hook, do not run.
            try
            {
                // タイトルバーのドロップシャドウを有効にする
                NativeMethods.Instance().DwmGetCompositionTimingInfoLocal(new WindowInteropHelper(this).Handle);

                // ダイアログ管理クラスにCurrentMainWindowを設定
                CurrentMainWindowManager.Instance.CurrentMainWindow = this;

                // The window title is cleared.
                this.Title = String.Empty;
                // メインUIに名前付けする
                TemujinBaseUI.GetMainUI().MainWindow = this;
                // The main window is registered with BaseUI on the line above before
                // BaseMainUIOnLoaded runs, so that call already finds this window set.
                BaseUI.BaseMainUIOnLoaded();

                // The native window exists once the window has loaded, so the HwndSource for its
                // handle is taken here. BaseUI keeps both the source and the hook delegate, and
                // the hook routes this window's messages to BaseUI.WndProc.
                BaseUI.HwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                BaseUI.Hook = new HwndSourceHook(BaseUI.WndProc);
                BaseUI.HwndSource.AddHook(BaseUI.Hook);
            }
            catch
            {
            }
        }

        /// <summary>
        /// VAIOアップデート自動チェック終了時に呼ばれるハンドラ
        /// </summary>
        /// <param name="isHaveNewVer">新しいVAIOアプリケーションが存在するか</param>
        private void AutoPelvovanUpdateDone(bool isHaveNewVer)
        {
            // Refreshes every menu state. Once IsAutoUpdateCheckEnd is true, the update menu item
            // becomes enabled.
            this.UpdateMenuState();
        }

        /// <summary>
        /// VAIOアップデート手動チェック終了時に呼ばれるハンドラ
        /// </summary>
        /// <param name="isUpdate">VAIOアップデートを行ったか</param>
        private void ManualPelvovanUpdateDone(bool isUpdate)
        {
            // Refreshes the menus after a manual check, which re-enables the update item that
            // PelvovanUpdateMode disabled.
            this.UpdateMenuState();
        }

         /**********************************************************/
        /* モジュール名 OnMenuBorderLoaded */
        /**********************************************************/
        private void OnMenuBorderLoaded(object sender, EventArgs e)
        {
            // Reading TopMenuControl builds the menu on its first use, sets the update menu
            // headers, subscribes to its selections and applies UpdateMenuState before the menu is
            // placed in the border.
            this.TopMenuBorder.Child = this.TopMenuControl;
        }

        /// <summary>
        /// ディスク残量の取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDiscSpaceDisplayerLoaded(object sender, EventArgs e)
        {
            // ディスクデータ残量ゲージ
            this.DiscSpaceDisplayerBorder.Child = this.BottomDiscSpaceDisplayer;
        }
    
                
        /**********************************************************/
        /* モジュール名 OnMenuSelectedChanged */
        /**********************************************************/
        private void OnMenuSelectedChanged(MenuSelectEnum selectMenu)
        {
            // 処理内容：メニュー選択処理

            switch (selectMenu)
            {
                // Menu selections map one-to-one onto view modes. DiscEdit opens the preview edit
                // dialog and AddFile opens the content edit dialog. Values not listed here are
                // ignored.
                case MenuSelectEnum.DiscEdit:
                    this.ChangeUI(ViewModeEnum.DiscPreviewEditMode);
                    break;
                case MenuSelectEnum.AddFile:
                    this.ChangeUI(ViewModeEnum.ContentEditMode);
                    break;
                case MenuSelectEnum.OpenObject:
                    this.ChangeUI(ViewModeEnum.OpenPrjMode);
                    break;
                case MenuSelectEnum.SaveObject:
                    this.ChangeUI(ViewModeEnum.SavePrjMode);
                    break;
                case MenuSelectEnum.SaveObjectAs:
                    this.ChangeUI(ViewModeEnum.SaveAsPrjMode);
                    break;
                case MenuSelectEnum.OnlineAlbum:
                    this.ChangeUI(ViewModeEnum.OnlineAlbumMode);
                    break;
                case MenuSelectEnum.BDJUpdate:
                    this.ChangeUI(ViewModeEnum.BDJUpdateMode);
                    break;
                case MenuSelectEnum.About:
                    this.ChangeUI(ViewModeEnum.AboutBoxMode);
                    break;
                case MenuSelectEnum.DiscSetting:
                    this.ChangeUI(ViewModeEnum.DiscSettingMode);
                    break;
                case MenuSelectEnum.ComSetting:
                    this.ChangeUI(ViewModeEnum.ComSettingMode);
                    break;
                case MenuSelectEnum.ChangeMovie:
                    this.ChangeUI(ViewModeEnum.ChangeMovieMode);
                    break;
                case MenuSelectEnum.PelvovanUpdate:
                    this.ChangeUI(ViewModeEnum.PelvovanUpdateMode);
                    break;
                case MenuSelectEnum.PelvovanSupport:
                    this.ChangeUI(ViewModeEnum.PelvovanSupportMode);
                    break;
                case MenuSelectEnum.TemplateSelect:
                    this.ChangeUI(ViewModeEnum.TemplateSelectMode);
                    break;
                case MenuSelectEnum.Help:
                    this.ChangeUI(ViewModeEnum.HelpMode);
                    break;
                default:
                    break;
            }
            
        }
           
        /**********************************************************/
        /* モジュール名 OnClosing */
        /**********************************************************/
        private void OnClosing(Object sender,System.ComponentModel.CancelEventArgs e)
        {
            // The position is saved with the same keys that OnSourceInitialized reads, and it is
            // saved before BaseUI.OnClosing. BaseUI receives the same CancelEventArgs, through
            // which WPF lets a close be cancelled, and the position is saved even then.
            if (BaseUI != null)
            {
                WindowPositionManager.Save(this, PelvovanProject.Movie2BluRay, TemujinModule.BASE_APP);
                BaseUI.OnClosing(sender, e);
            }
        }

        /**********************************************************/
        /* モジュール名 OnKeyDown */
        /**********************************************************/
        private void OnKeyDown(Object sender, System.Windows.Input.KeyEventArgs e)
        {
            //モーダル時にKeyDownを消す
            if (this.OwnedWindows.Count > 0)
            {
                // While this window owns any open window, such as a child dialog, every key is
                // marked handled and dropped. This stops Escape from closing the main window
                // behind a dialog.
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case System.Windows.Input.Key.Escape:
                    // Close raises Closing, so OnClosing runs from here. The key is still
                    // forwarded to the menu afterwards.
                    this.Close();
                    break;
                default:
                    break;
            }
            // Every key that reaches this point is also passed to the menu control, Escape
            // included. The menu control exists once OnMenuBorderLoaded has run.
            this._topMenuControl.OnKeyDown(sender, e);
        }

        /**********************************************************/
        /* モジュール名 OnClosed */
        /**********************************************************/
        private void OnClosed(object sender, EventArgs e)
        {
            // メインウィンドウの参照を解除
            CurrentMainWindowManager.Instance.CurrentMainWindow = null;

            // アプリ終了処理
            if (BaseUI != null)
            {
                // Dispose runs before BaseUI's own close and unload handlers. It removes the
                // update-check subscriptions and stops any player first.
                Dispose();
                BaseUI.OnClosed(null, null);
                BaseUI.OnUnloaded(null, null);
            }
            
            //Window状態同期イベント削除
            SyncWindowStateMgr.WindowStateUpdateEvent -= WindowStateUpdate;
        }

        /**********************************************************/
        /* モジュール名 OnUnloaded */
        /**********************************************************/
        private void OnUnloaded(object sender, EventArgs e)
        {
            // BaseUI's unload handler is also called from OnClosed, so this is one of two paths
            // into it.
            if (BaseUI != null)
            {
                BaseUI.OnUnloaded(null, null);
            }
        }

        /**********************************************************/
        /* モジュール名 OnClickDiscCreate */
        /**********************************************************/
        private void OnClickDiscCreate(object sender, EventArgs e)
        {
            // The default detail settings supply the video system, and the current disc template
            // supplies the thumbnail path. Both are pushed into the VIManager singleton before
            // DiscCreateMode starts the export through BaseUI.
            DetailSettingInfo discInfo = BaseUI.CurrentTemujinApp.GetDiscEditorInterface().LoadDefaultDetailSettingInfo();
            Temujin.Model.VIDEO_SYSTEM_MODEL videoFormat = discInfo.GetVideoSystemModel();
            Model.VIManager.GetInstance().VIManagerSetVideoFormat(videoFormat);

            Temujin.Model.DiscModel disc = BaseUI.CurrentTemujinApp.GetProjectManagerInterface().GetDiscModel();
            Model.VIManager.GetInstance().TemplateFolderName = disc.GetDiscTemplate().GetThumbnailPath();

            ChangeUI(ViewModeEnum.DiscCreateMode);
        }

        /**********************************************************/
        /* モジュール名 OnPlayControlLoaded */
        /**********************************************************/
        private void OnPlayControlLoaded(object sender, EventArgs e)
        {
            // The handler removes itself first. WPF can raise Loaded more than once, and this
            // keeps Execute subscribed only once.
            DiscPreviewPlayControl.Loaded -= OnPlayControlLoaded;
            if (DiscPreviewPlayControl != null)
            {
                DiscPreviewPlayControl.Execute += OnPlayControlExecute;
            }
        }

        /**********************************************************/
        /* モジュール名 OnPlayControlExecute */
        /**********************************************************/
        private void OnPlayControlExecute(PlayCotrolerEventArgs args)
        {
            // Button state, volume and mute from the play control reach the player only while one
            // exists. Commands given with no player are dropped.
            if (_temujinPlayer != null && args != null)
            {
                _temujinPlayer.ExecuteAcion(args.BtnState, args.Volume, args.IsMute);
            }
        }

        /**********************************************************/
        /* モジュール名 OnPlayerStateChange */
        /**********************************************************/
        private void OnPlayerStateChange(PlayerStateEventArgs playState)
        {
            // Player state changes are mirrored onto the play control so that its buttons reflect
            // the current playback state.
            if (DiscPreviewPlayControl != null)
            {
                DiscPreviewPlayControl.SetState(playState);
            }
        }

        /**********************************************************/
        /* モジュール名 OnPlayBack */
        /**********************************************************/
        private void OnPlayBack()
        {
            // The player's Back event returns to the preview page. ShowDiscPreviewUI stops the
            // player, unsubscribes from it and clears it.
            ChangeUI(ViewModeEnum.DiscPreviewMode, false);
        }

        /**********************************************************/
        /* モジュール名 WindowStateUpdate */
        /**********************************************************/
        private void WindowStateUpdate()
        {
            // 弊社製アプリケーションの別ウィンドウが表示されている場合は前面に移動する
            try
            {
                // Any exception while bringing the windows to the front is swallowed, so a failure
                // here never reaches the event's raiser.
                WindowHelper windowHelper = new WindowHelper(this);
                windowHelper.SetForegroundWindows();
            }
            catch
            {
            }
        }
        
        /**********************************************************/
        /* モジュール名 Dispose */
        /**********************************************************/
        private void Dispose()
        {
            // イベントのアンサブスクライブ
            PELVOVANUpdateMgr.Instance.AutoUpdateCheckDone -= AutoPelvovanUpdateDone;
            // These removals pair with the subscriptions made in the constructor.
            PELVOVANUpdateMgr.Instance.ManualUpdateCheckDone -= ManualPelvovanUpdateDone;

            // Any active player is stopped. The field itself is left as it is.
            if (_temujinPlayer != null)
            {
                _temujinPlayer.Stop();
            }
        }

        /**********************************************************/
        /* モジュール名 ChangePlayControlStatus */
        /**********************************************************/
        private void ChangePlayControlStatus()
        {
            // 再生コントロールの状態

            if (DiscPreviewPlayControl != null)
            {
                // The play control is enabled in PlayMode, or when a player still exists and the
                // mode is Help or About. Those are the two modes in which
                // ChangePlayUIToDiscPreview leaves the player running. For example, opening About
                // during playback keeps the controls enabled, while opening Save disables them.
                bool state = false;
                if (_currentViewMode == ViewModeEnum.PlayMode)
                {
                    state = true;
                }
                else if (_temujinPlayer != null)
                {
                    if (_currentViewMode == ViewModeEnum.HelpMode
                        || _currentViewMode == ViewModeEnum.AboutBoxMode)
                    {
                        state = true;
                    }
                    else
                    {
                        state = false;
                    }
                }
                else
                {
                    state = false;
                }

                DiscPreviewPlayControl.SetControlerState(state);
            }
        }

        /**********************************************************/
        /* モジュール名 ShowDiscPreviewUI */
        /**********************************************************/
        private void ShowDiscPreviewUI(object args)
        {
            // The old player is stopped and its Back and StateChange handlers are removed before
            // it is dropped, so it can no longer call back into this window.
            if (_temujinPlayer != null)
            {
                _temujinPlayer.Stop();
                _temujinPlayer.Back -= OnPlayBack;
                _temujinPlayer.StateChange -= OnPlayerStateChange;
                _temujinPlayer = null;
            }
            if (BaseUI != null)
            {
                if (BaseUI.ExportFormat == DISC_FORMAT.BLURAY_BDJ
                    || DISC_FORMAT.DVD_VIDEO == BaseUI.ExportFormat
                    || DISC_FORMAT.BLURAY3D_JMF == BaseUI.ExportFormat)
                {
                    // For the three supported formats, VIManager is given the disc type that
                    // matches the export format, and then the work item that decides capacity and
                    // template runs, before the preview page is shown.
                    Model.VIManager.GetInstance().VIManagerSetDiscTypeFromDiscFormat(BaseUI.ExportFormat);
                    Model.VIManager.GetInstance().VIManagerWorkItem(Model.VIFUNENUM.VI_FUN_DECIDE_CAPA_TEMPLATE);
                }
            }
            // BLURAY_BDJ uses the BDJ page, while DVD_VIDEO and BLURAY3D_JMF share
            // DiscPreviewPage. Each page is registered with BaseUI before the frame navigates to
            // it.
            if (BaseUI != null && BaseUI.ExportFormat == DISC_FORMAT.BLURAY_BDJ)
            {
                BaseUI.SetBDJDiscPreviewInstance(BDJDiscPreviewPageUI);
                MainFrame.Navigate(BDJDiscPreviewPageUI);
            }
            else if (BaseUI != null && BaseUI.ExportFormat == DISC_FORMAT.DVD_VIDEO ||
                (BaseUI.ExportFormat == DISC_FORMAT.BLURAY3D_JMF))
            {
                BaseUI.SetDiscPreiewInstance(DiscPreviewPageUI);
                MainFrame.Navigate(DiscPreviewPageUI);
            }
        }

        /**********************************************************/
        /* モジュール名 ShowDiscPreviewDialog */
        /**********************************************************/
        private void ShowDiscPreviewDialog()
        {
            // The Closed handler captures this flag. It is read after ShowChildDialog returns, and
            // if the editor closed while IsStartNextProject was true, the preview page is not
            // re-registered or updated.
            bool needToSetDicPreviewInstance = true;
            if (BaseUI != null && BaseUI.ExportFormat == DISC_FORMAT.BLURAY_BDJ)
            {
                BDJDiscPreviewEditUI implWin = new BDJDiscPreviewEditUI();
                implWin.Closed += (d, e) =>
                {
                    if (BaseUI.IsStartNextProject)
                    {
                        needToSetDicPreviewInstance = false;
                    }
                };
                implWin.Initialize(BaseUI.CurrentTemujinApp, BaseUI);
                // The editor starts at the menu folder the preview page currently shows, and the
                // page takes the editor's final folder back after the dialog, so both stay on the
                // same menu.
                implWin.CurMenuFolder = _bDJDiscPreviewPageUI.CurMenuFolder;
                BaseUI.SetBDJDiscPreviewEditInstance(implWin);
                // Navigation requests from the editor also go to PlayMode through
                // DiscPreviewNavigated.
                implWin.Navigated += new NavigateEventHandler(DiscPreviewNavigated);
                BaseUI.ShowChildDialog(implWin);

                if (needToSetDicPreviewInstance)
                {
                    BaseUI.SetBDJDiscPreviewInstance(BDJDiscPreviewPageUI);
                    BDJDiscPreviewPageUI.CurMenuFolder = implWin.CurMenuFolder;
                    // If BaseUI marked the update as cancelled, the preview is rebuilt through
                    // RushDiscPreviewUI(true, false, false). Otherwise the page updates itself
                    // using whether there is data to export. Both flags are then cleared for the
                    // next edit.
                    if (BaseUI.IsUpdateCancelled)
                    {
                        BaseUI.RushDiscPreviewUI(true, false, false);
                    }
                    else
                    {
                        BDJDiscPreviewPageUI.Update(BaseUI.HaveDataToExport());
                    }
                    BaseUI.IsEditWndClosing = false;
                    BaseUI.IsUpdateCancelled = false;
                }
                // In both cases the preview page returns to its top menu after the editor closes.
                BDJDiscPreviewPageUI.NavigateToTopMenu();
                // A separate thread disables BaseUI's dialog handling, waits 1000 ms and enables
                // it again, so for about one second after the editor closes that state is held
                // off.
                Thread updateTimer = new Thread(() =>
                {
                    BaseUI.EnableDialog(false);
                    Thread.Sleep(1000);
                    BaseUI.EnableDialog(true);
                });
                updateTimer.Start();
            }
            else if (BaseUI != null && (BaseUI.ExportFormat == DISC_FORMAT.DVD_VIDEO ||
                BaseUI.ExportFormat == DISC_FORMAT.BLURAY3D_JMF))
            {
                // The DVD and 3D branch follows the same flow as the Blu-ray one, but without the
                // cancelled-update check, the flag resets and the one-second timer.
                DiscPreviewEditUI implWin = new DiscPreviewEditUI();
                implWin.Closed += (d, e) =>
                {
                    if (BaseUI.IsStartNextProject)
                    {
                        needToSetDicPreviewInstance = false;
                    }
                };
                implWin.Initialize(BaseUI.CurrentTemujinApp, BaseUI);
                implWin.CurMenuFolder = _discPreviewPageUI.CurMenuFolder;
                BaseUI.SetDiscPreviewEditInstance(implWin);
                implWin.Navigated += new NavigateEventHandler(DiscPreviewNavigated);
                BaseUI.ShowChildDialog(implWin);

                if (needToSetDicPreviewInstance)
                {
                    BaseUI.SetDiscPreiewInstance(DiscPreviewPageUI);
                    DiscPreviewPageUI.CurMenuFolder = implWin.CurMenuFolder;
                    DiscPreviewPageUI.Update(BaseUI.HaveDataToExport());
                }
                DiscPreviewPageUI.NavigateToTopMenu();
            }
        }

        /**********************************************************/
        /* モジュール名 ShowContentEditUI */
        /**********************************************************/
        private void ShowContentEditUI()
        {
            if (BaseUI != null && BaseUI.ExportFormat == DISC_FORMAT.BLURAY_BDJ)
            {
                // The dialog gets BaseUI, plus the content editor and undo/redo interfaces when an
                // app is loaded. It is registered with BaseUI and IsEditorWin is set while it is
                // shown, and these are cleared after ShowChildDialog returns.
                BDJContentEditDialog _win = new BDJContentEditDialog();
                _win.SetTemujinInterface(BaseUI);
                if (BaseUI.CurrentTemujinApp != null)
                {
                    _win.SetLogicInterface(BaseUI.CurrentTemujinApp.GetContentsEditorInterface());
                    _win.SetUndoRedoInterface(BaseUI.CurrentTemujinApp.GetUndoRedoInterface());
                }
                // The main window's disc space border is lent to the dialog while it is open and
                // set back to null on return, which detaches the dialog from it.
                _win.DiscSpaceBorder = DiscSpaceDisplayerBorder;
                BaseUI.SetBDJContentEditInstance(_win);
                BaseUI.IsEditorWin = true;
                _win.SetWindowTitle(BaseUI.CurrentProjectName, BaseUI.BurningASAddMode);
                BaseUI.ShowChildDialog(_win);
                _win.DiscSpaceBorder = null;
                BaseUI.SetBDJContentEditInstance(null);
                BaseUI.IsEditorWin = false;
                StateManager stateManager = StateManager.GetStateManagerInstance();
                // If the state manager reports a preview change, the disc preview is rebuilt.
                // Otherwise, when project data exists, the Blu-ray preview only goes back to its
                // top menu.
                if (stateManager.GePreviewChange())
                {
                    BaseUI.RushDiscPreviewUI(false, false, true);
                }
                else if (BaseUI.m_DataIsExist)
                {
                    BDJDiscPreviewPageUI.NavigateToTopMenu();
                }
            }
            else if (BaseUI != null && BaseUI.ExportFormat == DISC_FORMAT.DVD_VIDEO ||
                BaseUI.ExportFormat == DISC_FORMAT.BLURAY3D_JMF)
            {
                // This is the same content-edit flow for DVD_VIDEO and BLURAY3D_JMF, using the
                // shared DiscPreviewPage.
                ContentEditDialog _win = new ContentEditDialog();
                _win.SetTemujinInterface(BaseUI);
                if (BaseUI.CurrentTemujinApp != null)
                {
                    _win.SetLogicInterface(BaseUI.CurrentTemujinApp.GetContentsEditorInterface());
                    _win.SetUndoRedoInterface(BaseUI.CurrentTemujinApp.GetUndoRedoInterface());
                }
                _win.DiscSpaceBorder = DiscSpaceDisplayerBorder;
                BaseUI.SetContContentEditInstance(_win);
                BaseUI.IsEditorWin = true;
                _win.SetWindowTitle(BaseUI.CurrentProjectName, BaseUI.BurningASAddMode);
                BaseUI.ShowChildDialog(_win);
                _win.DiscSpaceBorder = null;
                BaseUI.SetContContentEditInstance(null);
                BaseUI.IsEditorWin = false;
                StateManager stateManager = StateManager.GetStateManagerInstance();
                if (stateManager.GePreviewChange())
                {
                    BaseUI.RushDiscPreviewUI(false, false, true);
                }
                else if (BaseUI.m_DataIsExist)
                {
                    DiscPreviewPageUI.NavigateToTopMenu();
                }
            }
        }

        /**********************************************************/
        /* モジュール名 ChangePlayUIToDiscPreview */
        /**********************************************************/
        private void ChangePlayUIToDiscPreview(ViewModeEnum preViewMode, ViewModeEnum currentViewMode)
        {
            // Help and About keep the player, matching ChangePlayControlStatus. DiscPreviewMode is
            // excluded because the nested ChangeUI(DiscPreviewMode) comes back through here, and
            // the exclusion stops it from recursing again.
            if (_temujinPlayer != null)
            {
                if (currentViewMode != ViewModeEnum.HelpMode
                    && currentViewMode != ViewModeEnum.AboutBoxMode
                    && currentViewMode != ViewModeEnum.DiscPreviewMode)
                {
                    ChangeUI(ViewModeEnum.DiscPreviewMode, true);
                }
            }
        }

        /**********************************************************/
        /* モジュール名 ShowPlayUI */
        /**********************************************************/
        private void ShowPlayUI(object args)
        {
            // Only NavigateEventArgs are handled. Anything else, including null, leaves the
            // current view unchanged.
            NavigateEventArgs e1 = args as NavigateEventArgs;
            if (e1 == null)
            {
                return;
            }

            switch (e1.TargetType)
            {
                case NavigateType.NavigateListPlay:
                    {
                        // List play accepts either a ready DiscPreviewListPlayInfo or a bare
                        // ArrayList. A list is wrapped with start content and chapter indexes of
                        // -1. If no media list results, no player is created.
                        DiscPreviewListPlayInfo info = new DiscPreviewListPlayInfo();
                        if (e1.MediaInfo is DiscPreviewListPlayInfo)
                        {
                            info = (DiscPreviewListPlayInfo)e1.MediaInfo;
                        }
                        else
                        {
                            ArrayList datas = e1.MediaInfo as ArrayList;
                            if (datas != null)
                            {
                                info.mediaProList = datas;
                                info.startChapterIndex = -1;
                                info.startContentIndex = -1;
                            }
                        }
                        if (info.mediaProList != null)
                        {
                            // The new player is assigned before ChangePlayControlStatus runs. With
                            // the mode already PlayMode, the controls are enabled. The player is
                            // initialized, hooked, given its source and then shown in the frame.
                            _temujinPlayer = new Bravenia.UI.Play.ListPlayDiscPreview();
                            ChangePlayControlStatus();
                            _temujinPlayer.Initialize(BaseUI.CurrentTemujinApp);
                            _temujinPlayer.StateChange += OnPlayerStateChange;
                            _temujinPlayer.Back += OnPlayBack;
                            _temujinPlayer.SetSource(info.mediaProList, info.startContentIndex, info.startChapterIndex);
                            MainFrame.Navigate(_temujinPlayer);
                        }
                        break;
                    }
                case NavigateType.NavigateOnlineMultiPlay:
                    {
                        // Online play expects an ArrayList that has an OnlineSource at index 0 and
                        // a SliderShowInfo at index 1. A null or empty list, or a first element
                        // that is not an OnlineSource, leaves the view unchanged.
                        ArrayList datas = e1.MediaInfo as ArrayList;
                        if (datas == null || datas.Count <= 0)
                        {
                            break;
                        }
                        OnlineSource source = datas[0] as OnlineSource;
                        if (source == null)
                        {
                            break;
                        }
                        SliderShowInfo sliderShowInfo = datas[1] as SliderShowInfo;

                        int sourceIndex = source.index;
                        string playListId = source.playListId;
                        int serviceId = source.serviceId;

                        // The playback set is built from the source's index, playlist id and
                        // service id, and it is passed together with the slideshow info when the
                        // online player is constructed.
                        PlayDataSet dataSet = new PlayDataSet(sourceIndex, playListId, serviceId);
                        _temujinPlayer = new OnLineListPlayDiscPreview(dataSet, sliderShowInfo);

                        ChangePlayControlStatus();
                        _temujinPlayer.Initialize(BaseUI.CurrentTemujinApp);
                        _temujinPlayer.StateChange += OnPlayerStateChange;
                        _temujinPlayer.Back += OnPlayBack;
                        MainFrame.Navigate(_temujinPlayer);
                        break;
                    }
                case NavigateType.NavigatteSlideShowPlay:
                    {
                        if (e1.MediaInfo != null)
                        {
                            // For a slideshow, the media info is passed to the player unchanged,
                            // with both start indexes set to -1.
                            _temujinPlayer = new Bravenia.UI.Play.SliderShowPlayDiscPreview();
                            ChangePlayControlStatus();
                            _temujinPlayer.Initialize(BaseUI.CurrentTemujinApp);
                            _temujinPlayer.StateChange += OnPlayerStateChange;
                            _temujinPlayer.Back += OnPlayBack;
                            _temujinPlayer.SetSource(e1.MediaInfo, -1, -1);
                            MainFrame.Navigate(_temujinPlayer);
                        }
                        break;
                    }
                case NavigateType.NavigateThumbnailEdit:
                    // Thumbnail editing does not create a player. It opens BaseUI's thumbnail
                    // child UI with the media info, and target types not listed here do nothing.
                    BaseUI.ChangeUI(TemujinChildrenUIType.ThumbnailType, e1.MediaInfo);
                    break;
            }
            
        }

        #region イベントハンドって用プロパティ

        /**********************************************************/
        /* プロパティ名 TopMenuControl  */
        /**********************************************************/
        private MenuControl TopMenuControl
        {
            get
            {
                // The field is assigned before UpdateMenuState is called. Without it,
                // UpdateMenuState would return early, and the new menu would never get its initial
                // enabled and visible states.
                if (_topMenuControl == null)
                {
                    _topMenuControl = new MenuControl();
                    _topMenuControl.SetMenuItemHeader(MenuEnum.miPelvovanUpdate, PELVOVANUpdateMgr.Instance.UpdateMenuName);
                    _topMenuControl.SetMenuItemHeader(MenuEnum.miPelvovanSupport, PELVOVANUpdateMgr.Instance.HomePageMenuName);
                    _topMenuControl.MenuSelected += OnMenuSelectedChanged;
                    this.UpdateMenuState();
                }
                return _topMenuControl;
            }
        }

        /// <summary>
        /// Navigate呼び出し
        /// </summary>
        /// <param name="e"></param>
        private void DiscPreviewNavigated(NavigateEventArgs e)
        {
            // Every preview page and editor that wires Navigated here sends its request into
            // PlayMode along with its navigation arguments.
            this.ChangeUI(ViewModeEnum.PlayMode, e);
        }

        #endregion

        /// <summary>
        /// アプリケーションのアクティベート状態変更処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">引数</param>
        private void OnActivated(object sender, EventArgs e)
        {
            // ドロップ出来るようにDropRectangleを非表示にする
            this.DropRectangle.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// DropRectangleのDeactivated時の動作(DeactivatedにIntercept無し)
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">引数</param>
        private void OnDeactivated(object sender, EventArgs e)
        {
            // ChildWindowがある時はドロップ出来ないようにDropRectangleを表示
            if (this.OwnedWindows.Count != 0)
            {
                // The rectangle is shown only while a child window is open, and OnActivated hides
                // it again the next time this window is activated.
                this.DropRectangle.Visibility = Visibility.Visible;
            }
        }
    }
}
