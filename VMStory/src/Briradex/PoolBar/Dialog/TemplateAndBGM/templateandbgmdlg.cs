/*
 * Hosts either a background-music view or a template view inside containerGrid and swaps between
 * them whenever the application state changes, creating each view lazily and keeping it for reuse.
 * OnStateChanged is the main path: the select and update BGM states show bgmView, the select and
 * update template states show templateView, and the help shortcut is handed to whichever view is
 * being brought in. Loading the window turns off the screen saver and sleep and registers it for
 * power limiting and wait hooking, and in update states also for session-ending handling; OnClosed
 * releases both views and drops the event subscriptions. A user close is first cancelled in
 * OnClosing and replayed through a 10 ms timer that moves the app to the preview or close state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Briradex.PoolBar.Area;
using Briradex.PoolBar.Area.BackgroundMusic;
using Briradex.PoolBar.State;
using Briradex.PoolBar.View.BackgroundMusicView;
using Briradex.PoolBar.View.TemplateView;
using Microsoft.Win32;
using PbApplication;
using PbCore;
using PbResource;

namespace Briradex.PoolBar.Dialog.TemplateAndBGM
{
    /// <summary>
    /// TemplateAndBGMDlg.xaml 的交互逻辑
    /// </summary>
    public partial class TemplateAndBGMDlg : Window, IMessageBoxParent, System.Windows.Forms.IWin32Window, IPowerLimit
    {
        #region inner const

        /// <summary>
        /// Created on first entry to a BGM state and kept, not uninitialized, while the template
        /// view is shown, so it is reused on the next BGM state; released and nulled in OnClosed.
        /// </summary>
        private BgmView bgmView;

        /// <summary>
        /// Created on first entry to a template state, reused while its selected template and
        /// category match the template manager, and rebuilt when they differ.
        /// </summary>
        private TemplateView templateView;

        private bool m_IsExecuteClosing;

        /// <summary>
        /// Result of the closing confirmation requested from Current_SessionEnding.
        /// </summary>
        private MessageBoxResult m_MessageBoxResult;

        #endregion inner const

        #region constructor

        public TemplateAndBGMDlg()
        {
            // The configuration registered here is unregistered in OnClosing, and only on a close
            // that is not cancelled.
            WindowConfigure.RegisteConfigure(this, new TemplateWindowConfigureObject());

            PbCore.PositonItemContainer.Register(this, ItemLifetime.Url);

            InitializeComponent();

            // OnClosed removes these with fresh delegate instances, which works because delegate
            // equality compares target and method.
            StateManager.StateChange += new EventHandler<StateChangeEventArgs>(OnStateChanged);
            AppManager.CurrentApp.Commander.BeforeMakeTimeline += new EventHandler(OnBeforeMakeTimeline);

            m_IsExecuteClosing = true;
        }
        private void OnBeforeMakeTimeline(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every state change, but only the two BGM states and the two template states
        /// change anything; any other state leaves the hosted view as it is.
        /// </summary>
        private void OnStateChanged(object sender, StateChangeEventArgs e)
        {
            //判断若是bgm相关的，则初始化bgm页面，否则初始化template页面
            if (AppState.asSelectBGM == StateManager.CurrentState ||
                AppState.asUpdateBGM == StateManager.CurrentState)
            {
                //判断是否bgm是第一次进来的，如果是，则重新初始化一个view，否则，确认是否要更新view或只复用。同时，处理一些配置
                if (null == bgmView)
                {
                    bgmView = new BgmView();
                }
                else if (AppState.asUpdateBGM == e.OldState &&
                         AppState.asSelectBGM == e.NewState)
                {
                    //这里是为了模仿Template更新bgm时界面的显示效果进行修改的。
                    bgmView.bottomArea.OKButton.Visibility = Visibility.Collapsed;
                    bgmView.bottomArea.CancelButton.Visibility = Visibility.Collapsed;

                    bgmView.bottomArea.NextButton.Visibility = Visibility.Visible;
                    bgmView.bottomArea.NextButtonContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_24");

                    bgmView.bottomArea.BackButton.Visibility = Visibility.Visible;
                    bgmView.bottomArea.BackButtonContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_23");
                }

                if (null != templateView)
                {
                    // Stops the template list's preview work before it is hidden, so it does not
                    // keep running behind the BGM view.
                    templateView.templateListArea.StopTemplateAreaWorking();
                }

                //切换view
                if (containerGrid.Children.Contains(templateView))
                {
                    // The help shortcut moves from the outgoing view to the incoming one. This
                    // hand-over runs only when the template view was actually hosted; otherwise
                    // bgmView keeps its own setting.
                    if (templateView.topArea.btnHelp.IsShortKeyabled)
                    {
                        templateView.topArea.btnHelp.IsShortKeyabled = false;
                    }

                    if (!bgmView.topArea.btnHelp.IsShortKeyabled)
                    {
                        bgmView.topArea.btnHelp.IsShortKeyabled = true;
                    }

                    // Removed from the grid but not uninitialized, so a later template state can
                    // reuse it.
                    containerGrid.Children.Remove(templateView);
                }

                if (!containerGrid.Children.Contains(bgmView))
                {
                    // The Contains check stops the view from being added a second time when the
                    // state moves between asSelectBGM and asUpdateBGM while it is already shown.
                    containerGrid.Children.Add(bgmView);
                }

                //音乐模板 改变
                if (bgmView.musicArea.CurrentTemplate != null && bgmView.musicArea.CurrentTemplate != PbTemplateMgr.GetCurrentTemplate())
                {
                    // Runs only when the music area is bound to a template other than the current
                    // one; a null CurrentTemplate skips it. The static flag is raised before
                    // InitializeBindingMusic rebinds the list.
                    BackGroundMusicListCollection.IsTemplateChaged = true;
                    bgmView.musicArea.InitializeBindingMusic();
                }

                WinTitleWithProjectName.SetIsWithProjectName(this, true);
            }
            else if (AppState.asSelectTemplate == StateManager.CurrentState ||
                AppState.asUpdateTemplate == StateManager.CurrentState)
            {
                //如果要加载的模板和当前后台的模板不相同，则创建新的view
                if (null == templateView)
                {
                    templateView = new TemplateView();
                }
                else if (PbTemplateMgr.CurrentTemplateIndex != templateView.templateListArea.TemplatePreviewListIndex ||
                         PbTemplateMgr.CurrentCategoryIndex != templateView.categoryListArea.CategoryListIndex)
                {
                    // Example: if the view shows template 3 of category 1 and the manager now
                    // reports template 5, the indices differ. The old view is detached and
                    // uninitialized before a new one is built. Equal indices keep the old view.
                    containerGrid.Children.Remove(templateView);
                    templateView.Uninitialize();
                    templateView = null;
                    templateView = new TemplateView();
                }

                //切换view
                if (containerGrid.Children.Contains(bgmView))
                {
                    if (bgmView.topArea.btnHelp.IsShortKeyabled)
                    {
                        bgmView.topArea.btnHelp.IsShortKeyabled = false;
                    }

                    if (!templateView.topArea.btnHelp.IsShortKeyabled)
                    {
                        templateView.topArea.btnHelp.IsShortKeyabled = true;
                    }

                    // Same shortcut hand-over as in the BGM branch, in the other direction;
                    // bgmView is detached but kept.
                    containerGrid.Children.Remove(bgmView);
                }

                if (!containerGrid.Children.Contains(templateView))
                {
                    containerGrid.Children.Add(templateView);
                }
                
                WinTitleWithProjectName.SetIsWithProjectName(this, true);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region 在导入子模式的“屏幕保护关闭，省电模式关闭”处理
            // Screen saver and sleep are turned off in every state the window opens in, but
            // OnClosed turns them back on only in the two update states.
            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(false);
            PbFacadeManager.CreateHelperFacde().EnableSleep(false);
            #endregion 在导入子模式的“屏幕保护关闭，省电模式关闭”处理


            // Registered under TMP_KEY; OnClosed unregisters with the same key.
            WndWaitHook.RegisteWindow(this, TMP_KEY);
            if (AppState.asUpdateTemplate == StateManager.CurrentState ||
                AppState.asUpdateBGM == StateManager.CurrentState)
            {
                // Attached only when the window opens in an update state; OnClosed removes it in
                // every case, and removing a handler that was never added has no effect.
                Application.Current.SessionEnding += new SessionEndingCancelEventHandler(Current_SessionEnding);
            }

            // Registers this window through its IPowerLimit members; Window_Unloaded removes it
            // again.
            PowerLimitManager.CreateInstance().Register(this);
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            PowerLimitManager.CreateInstance().UnRegister(this);
        }

        /// <summary>
        /// On session end, template preview audio is muted, or BGM music is stopped. Then the
        /// app-wide closing handler is asked. On the path taken when IsHandled or e.Cancel holds,
        /// the earlier mute state is put back.
        /// </summary>
        private void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            bool IsHandled = true;
            bool IsMuteNow = false;

            // 进入子模式
            if (AppState.asUpdateTemplate == StateManager.CurrentState ||
                AppState.asSelectTemplate == StateManager.CurrentState)
            {
                // 获取音量按钮当前状态
                IsMuteNow = templateView.bottomArea.menubuttonwithchange.IsMuted;

                // 如果不处于Mute状态则进入
                if (!IsMuteNow)
                {
                    templateView.bottomArea.menubuttonwithchange.IsMuted = true;
                }
            }
            else
            {
                // Any state other than the two template ones is treated as a BGM state, and the
                // music is stopped instead of muted.
                bgmView.musicArea.StopMusic();
            }

            // 弹出消息框确认
            m_MessageBoxResult = AppManager.CurrentApp.Commander.ClosingWindowHandler(e);
            switch (m_MessageBoxResult)
            {
                case MessageBoxResult.Cancel: IsHandled = true; break;
                case MessageBoxResult.Yes: break;
                case MessageBoxResult.No: break;
                default:
                    break;
            }

            if (IsHandled || e.Cancel)
            {
                // 根据子模式 归还音量按钮状态
                if (AppState.asUpdateTemplate == StateManager.CurrentState &&
                    !IsMuteNow)
                {
                    // 归还IsMuted值
                    templateView.bottomArea.menubuttonwithchange.IsMuted = false;
                }                
            }
            else
            {
                OnClosed(e);
            }
        }

        /// <summary>
        /// Escape goes through Close, so it takes the same deferred path in OnClosing as the
        /// title-bar close button.
        /// </summary>
        void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

            base.OnKeyDown(e);
        }

        private bool ExecutePelvovanUpdate()
        {
            bool flagExecutePelvovanUpdate = false;

            switch (AppManager.CurrentApp.DownLoadState)
            {
                case DownloadType.DownloadRunning:
                    break;
                case DownloadType.PausedInit:
                    break;
                case DownloadType.DownloadComplete:
                    break;
                default:
                    break;
            }

            return flagExecutePelvovanUpdate;
        }

        /// <summary>
        /// The handler can be raised off the UI thread. In that case it calls itself again through
        /// Dispatcher.Invoke at Send priority, so the switch runs only on the window's own thread.
        /// </summary>
        private void PbPelvovanUpdateManager_OccurErrored(object sender, ErrorEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send,
                    new EventHandler<ErrorEventArgs>(PbPelvovanUpdateManager_OccurErrored), sender, e);
            }
            else
            {
                switch (e.Command)
                {
                    case PelvovanUpdateCommand.DownloadEntireSupportFile:
                        // DownloadEntireSupportFile clears m_IsExecuteClosing and closes
                        // unconditionally; SilentUpdateForCTD closes only for ErrorCode 0, and
                        // other commands are ignored.
                        m_IsExecuteClosing = false;
                        this.Close();
                        break;

                    case PelvovanUpdateCommand.SilentUpdateForCTD:

                        if (e.ErrorCode == 0)
                        {
                            this.Close();
                        }
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion

        #region interface IMessageBoxParent implement

        /// <summary>
        /// Write-only. Setting it to true before Close makes OnClosing skip the timer and let that
        /// close go ahead at once.
        /// </summary>
        public bool IsCloseBySelf
        {
            set
            { isCloseBySelf = value; }
        }

        #endregion

        #region inner data members
        private bool isCloseBySelf;
        const short OPER_SUCCEED = 0;
        const double DEFAULT_VOLUME_VALUE = 0.5;
        const string TMP_KEY = "M_TMP_KEY";
        /// <summary>
        /// Non-null only between a cancelled close in OnClosing and the timer's first tick.
        /// </summary>
        private DispatcherTimer m_timer;

        #endregion inner data members

        #region override
        /// <summary>
        /// One-shot: the timer is stopped and dropped on its first tick. Unless the state manager
        /// is already closing this window, update states restore the matching view's bottom-area
        /// settings and go to asPreview, while the other states go to asClose. The window is not
        /// closed directly here.
        /// </summary>
        void m_timer_Tick(object sender, EventArgs e)
        {
            m_timer.Stop();
            m_timer = null;

            if (!StateManager.isClosedByStateManager(this))
            {
                if (AppState.asUpdateTemplate == StateManager.CurrentState ||
                    AppState.asUpdateBGM == StateManager.CurrentState)
                {
                    if (AppState.asUpdateTemplate == StateManager.CurrentState && null != templateView)
                    {
                        this.templateView.bottomArea.RestoreSettiings();
                    }

                    if (AppState.asUpdateBGM == StateManager.CurrentState && null != bgmView)
                    {
                        this.bgmView.bottomArea.RestoreSettiings();
                    }

                    StateManager.SetState(AppState.asPreview);
                }
                else
                {
                    StateManager.SetState(AppState.asClose);
                }
            }
        }

        /// <summary>
        /// First close (isCloseBySelf false): it is marked, cancelled, and replayed by a 10 ms
        /// Send-priority timer, so the state change runs after this close attempt returns. Later
        /// close (isCloseBySelf true): it goes through. Outside the update states it moves the app
        /// to asClose, unless the state manager itself is closing the window.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            /*
             点对话框右上角或ESC键时。 
             当增加editor相关view，如果关闭当前View后，editor关闭时会黑一下。
             可以用timer的方式来避免。
             也可以在Editor的代码中加timer的方式来避免。
             如果是在editor的代码中加。那么在这里设置为true。 这里还要注意的是
             在模板窗口进模板界面，点右上角或ESC键后，返回到上一个窗口的代码也有js屏
             然后运行到这里又一次点Close。这样又回到editor.close
            */
            if (!isCloseBySelf)
            {
                isCloseBySelf = true;
                m_timer = new DispatcherTimer(DispatcherPriority.Send);
                m_timer.Interval = TimeSpan.FromMilliseconds(10);
                m_timer.Tick += new EventHandler(m_timer_Tick);
                m_timer.Start();
                e.Cancel = true;
            }
            else
            {
                if (!StateManager.isClosedByStateManager(this) && AppState.asUpdateTemplate != StateManager.CurrentState && AppState.asUpdateBGM != StateManager.CurrentState)
                {
                    StateManager.SetState(AppState.asClose);
                }
            }
            base.OnClosing(e);

            // Only a close that is going ahead unregisters the configuration, so the cancelled
            // first attempt leaves it in place.
            if (!(e.Cancel))
            {
                WindowConfigure.UnRegisteConfigure(this);
            }
        }

        /// <summary>
        /// Both views are uninitialized and released before the subscriptions made in the
        /// constructor and Window_Loaded are removed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (null != bgmView)
            {
                bgmView.Uninitialize();
                bgmView = null;
            }

            if (null != templateView)
            {
                templateView.Uninitialize();
                templateView = null;
            }

            if (AppState.asUpdateTemplate == StateManager.CurrentState || AppState.asUpdateBGM == StateManager.CurrentState)
            {
                PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
                PbFacadeManager.CreateHelperFacde().EnableSleep(true);
            }

            PbCore.WndWaitHook.UnRegisteWindow(TMP_KEY);

            StateManager.StateChange -= new EventHandler<StateChangeEventArgs>(OnStateChanged);
            if (Application.Current!=null)
            {
                Application.Current.SessionEnding -= new SessionEndingCancelEventHandler(Current_SessionEnding);
            }
            AppManager.CurrentApp.Commander.BeforeMakeTimeline -= new EventHandler(OnBeforeMakeTimeline);

            base.OnClosed(e);
        }
        #endregion override

       
        #region IMessageBoxParent 成员


        /// <summary>
        /// Handle and Hwnd look up the native handle again on each read.
        /// </summary>
        public IntPtr Handle
        {
            get { return Hwnd; }
        }

        public System.Windows.Forms.IWin32Window WinForm
        {
            get { return this; }
        }

        public Window WPFWindow
        {
            get { return this; }
        }

        public IntPtr Hwnd
        {
            get { return WindowHandleGetter.GetWindowHandle(this); }
        }

        #endregion

        #region IPowerLimit 成员

        /// <summary>
        /// These IPowerLimit answers are fixed: the window always asks to be resumed and always
        /// reports a play window.
        /// </summary>
        public bool IsNeedResume
        {
            get { return true; }
        }

        public bool HasPlayWindow
        {
            get { return true; }
        }

        /// <summary>
        /// Only template states restart preview playback; in any other state Play does nothing.
        /// </summary>
        public void Play()
        {
            if (AppState.asSelectTemplate == StateManager.CurrentState ||
                AppState.asUpdateTemplate == StateManager.CurrentState)
            {
                templateView.templateListArea.StartNextMoviePlay();
            }
        }

        /// <summary>
        /// Any state other than the two BGM ones stops the template list.
        /// </summary>
        public void Stop()
        {
            if (AppState.asSelectBGM == StateManager.CurrentState ||
                AppState.asUpdateBGM == StateManager.CurrentState)
            {
                bgmView.musicArea.StopMusic();
            }
            else
            {
                templateView.templateListArea.StopTemplateAreaWorking();
            }
        }

        #endregion
    }
}
