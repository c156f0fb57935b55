/*
 * Tracks the Pelvovan update flow for the application. SettingPelvovanUpdate starts
 * PbPelvovanUpdateManager's command thread and issues requests, and the replies come back as
 * PbPelvovanUpdateManager events subscribed in the App constructor. Each handler first re-invokes
 * itself on the UI dispatcher when called from another thread, then stores results in fields that
 * the public properties expose. When a download completes while a MakeTimelineProgress or
 * ProjectLoadingProgress window is main, the install waits for a StateChange that leaves such a
 * window; otherwise it starts at once with the main window's handle.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using PbCore;
using Briradex.PoolBar.Dialog;

namespace PbApplication
{
    public partial class App : Application
    {
        #region Member variable
        /// <summary>
        /// PELVOVAN UPdate ID
        /// </summary>
        private const Int32 PELVOVAN_UPDATE_ID = 2000;
        /// <summary>
        /// PELVOVAN Home Page ID
        /// </summary>
        private const Int32 PELVOVAN_HOME_PAGE_ID = 2001;

        private const Int16 OPER_SUCCEED = 0;

        /// <summary>
        /// Stays String.Empty until GetStringed delivers the PELVOVAN_HOME_PAGE_ID string.
        /// </summary>
        private String m_HomePageContent;

        private String m_PelvovanUpdateContent;

        /// <summary>
        /// Becomes true once a MenuItemed event has arrived, which tells readers that UpdateEnable
        /// and HomePageEnable hold real values.
        /// </summary>
        private Boolean m_IsMenuCheck;

        /// <summary>
        /// Moves from NotDownLoad to Downloadding when the update starts, then to DownloadCompleted
        /// or UpdateCanceled depending on the reported result.
        /// </summary>
        private DownloadType m_DownLoadState;

        private Boolean m_UpdateEnable;

        private Boolean m_HomePageEnable;

        /// <summary>
        /// Set true when the download is canceled or an install step is reported.
        /// </summary>
        private Boolean m_PelvovanUpdated;

        #endregion
        
        #region Method

        /// <summary>
        /// PELVOVAN Update Init
        /// </summary>
        public void SettingPelvovanUpdate()
        {
            // The command thread is created and the state is set to Downloadding before
            // DownLoadInfoByID runs. Results do not come back as return values; they arrive later
            // through the manager's events.
            PbPelvovanUpdateManager.CreateCommandThread();
            PbPelvovanUpdateManager.MenuItemEnable();
            PbPelvovanUpdateManager.GetPelvovanUpdateStringByID(PELVOVAN_UPDATE_ID);
            PbPelvovanUpdateManager.GetPelvovanUpdateStringByID(PELVOVAN_HOME_PAGE_ID);
            this.m_DownLoadState = DownloadType.Downloadding;
            PbPelvovanUpdateManager.DownLoadInfoByID();
        }

        /// <summary>
        /// 关闭 Pelvovan Update
        /// </summary>
        public void ClosePelvovanUpdate()
        {
            PbPelvovanUpdateManager.CloseCommandThread();
        }

        /// <summary>
        /// PbPelvovanUpdateManager  Cancele EventHandle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PbPelvovanUpdateManager_Canceled(Object sender, DownloadCancelEventArgs e)
        {
            // Invoke runs synchronously at Send priority, so the calling worker thread waits until
            // the handler has run on the UI thread. The re-entered call passes CheckAccess and
            // falls through. The other handlers below use the same pattern.
            if (false == this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<DownloadCancelEventArgs>(PbPelvovanUpdateManager_Canceled), sender, e);
                return;
            }
            this.m_DownLoadState = DownloadType.UpdateCanceled;
            this.m_PelvovanUpdated = true;
        }
        
        /// <summary>
        /// PbPelvovanUpdateManager GetStringed EventHandle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PbPelvovanUpdateManager_GetStringed(Object sender, StringEventArgs e)
        {
            if (false == this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<StringEventArgs>(PbPelvovanUpdateManager_GetStringed), sender, e);
                return;
            }
            // Replies to both requests in SettingPelvovanUpdate come through this one event, and the
            // ID tells them apart. An unknown ID is ignored.
            switch (e.STRId)
            {
                //添加获取的字符串
                case PELVOVAN_UPDATE_ID:
                    this.m_PelvovanUpdateContent = e.Content;
                    break;
                case PELVOVAN_HOME_PAGE_ID:
                    this.m_HomePageContent = e.Content;
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// PbPelvovanUpdateManager MenuItemed EventHandle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PbPelvovanUpdateManager_MenuItemed(Object sender, MenuItemEventArgs e)
        {
            if (false == this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<MenuItemEventArgs>(PbPelvovanUpdateManager_MenuItemed), sender, e);
                return;
            }
            // The two enable flags are only meaningful after this runs, which IsMenuCheck signals.
            this.m_IsMenuCheck = true;
            this.m_UpdateEnable = e.UpdateEnable;
            this.m_HomePageEnable = e.HomePageEnable;
        }

        /// <summary>
        /// PbPelvovanUpdateManager OccurErrored EventHandle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PbPelvovanUpdateManager_OccurErrored(Object sender, ErrorEventArgs e)
        {
            if (false == this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<ErrorEventArgs>(PbPelvovanUpdateManager_OccurErrored), sender, e);
                return;
            }
            // Command tells which request the report belongs to; for StartDown an ErrorCode of 0
            // means the download succeeded, and any other value is treated as a cancel.
            switch (e.Command)
            {
                case PelvovanUpdateCommand.StartDown:
                    if (e.ErrorCode == 0)
                    {
                        this.m_DownLoadState = DownloadType.DownloadCompleted;
                        
                        // With no main window, the state becomes DownloadCompleted but no install
                        // is started and nothing subscribes to wait for one.
                        if (null != Application.Current.MainWindow)
                        {  
                            if (Application.Current.MainWindow is MakeTimelineProgress || Application.Current.MainWindow is ProjectLoadingProgress)
                            {
                                // The install is deferred while a progress window is main;
                                // OnWindowStateChanged removes this subscription itself once it
                                // installs.
                                Briradex.PoolBar.State.StateManager.StateChange += new EventHandler<Briradex.PoolBar.State.StateChangeEventArgs>(OnWindowStateChanged);

                                return;                                
                            }  
                         
                            App.InstallPelvovanUpdate();                        
                        }
                    }
                    else
                    {
                        this.m_DownLoadState = DownloadType.UpdateCanceled;
                    }
                    break;
                case PelvovanUpdateCommand.StartInstall:
                // After an install step is reported, the update counts as finished, and
                // PelvovanUpdated is set just as it is when the download is canceled.
                case PelvovanUpdateCommand.CheckInstallProcess:
                    this.m_DownLoadState = DownloadType.DownloadCompleted;
                    this.m_PelvovanUpdated = true;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 安装VAIO Update。
        /// </summary>
        private static void InstallPelvovanUpdate()
        {
            // IntPtr.Zero is passed when there is no main window.
            IntPtr ptrHandle = IntPtr.Zero;

            if (null != Application.Current.MainWindow)
            { 
                ptrHandle = WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow);
            }   
                    
            PbPelvovanUpdateManager.InstallInfoByID(ptrHandle);
        }

        /// <summary>
        /// 窗体状态变化处理。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWindowStateChanged(object sender, Briradex.PoolBar.State.StateChangeEventArgs e)
        {

            // StateChange fires after SetState has replaced MainWindow, so this check sees the new
            // window. For example, after asMakeTimeline moves to asPreview, MainWindow is a
            // PreviewDlg, so the handler unsubscribes and installs; while a progress window is
            // still main, it stays subscribed.
            if (!((Application.Current.MainWindow is MakeTimelineProgress) 
                || (Application.Current.MainWindow is ProjectLoadingProgress)))
            {
                Briradex.PoolBar.State.StateManager.StateChange -= OnWindowStateChanged;
                App.InstallPelvovanUpdate();
            }
        }
        #endregion

        #region Public Property

        public String HomePageContent
        {
            get { return m_HomePageContent; }
            set { m_HomePageContent = value; }
        }

        public String PelvovanUpdateContent
        {
            get { return m_PelvovanUpdateContent; }
            set { m_PelvovanUpdateContent = value; }
        }

        public Boolean IsMenuCheck
        {
            get { return m_IsMenuCheck; }
            set { m_IsMenuCheck = value; }
        }

        public Boolean UpdateEnable
        {
            get { return m_UpdateEnable; }
            set { m_UpdateEnable = value; }
        }

        public Boolean HomePageEnable
        {
            get { return m_HomePageEnable; }
            set { m_HomePageEnable = value; }
        }

        public DownloadType DownLoadState
        {
            get { return this.m_DownLoadState; }
            set { this.m_DownLoadState = value; }
        }

        public Boolean PelvovanUpdated
        {
            get { return this.m_PelvovanUpdated; }
            set { this.m_PelvovanUpdated = value; }
        }
        #endregion
    }
}
