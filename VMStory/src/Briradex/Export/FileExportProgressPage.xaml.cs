/*
 * Renders the current project's timeline to a file and reports progress to the dialog that hosts
 * this page. Start blocks the screen saver, sleep and shutdown and marks the project as exporting.
 * It then sets up the engine's render operator from the settings kept in PbExportManager,
 * subscribes to its five events and sends the Exec command. Engine events may arrive on another
 * thread, so each handler re-runs itself synchronously on the page's dispatcher and all state
 * changes happen on the UI thread. Error, end and cancel each go through Release, which undoes
 * Start's setup, sets the finished flag that WaitForExportFinished polls, then raises
 * ExportSucceed or ExportError. ExportCancel only asks the engine to stop; the engine's cancel
 * event then finishes the work.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using PbControls;
using PbCore;
using Poolbar.DataSource;
using Poolbar.DataSource.RenderData;

namespace Briradex.Export
{
    /// <summary>
    /// The page of the file export progress dialog that renders the movie to the file chosen in
    /// the export option dialog (PbExportManager.FilePath) with the file type, quality, standard,
    /// aspect and enhancement kept there, and reports the end (ExportSucceed) or an error
    /// (ExportError); a cancel raises neither.
    /// </summary>
    public partial class FileExportProgressPage : Page, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event OnExportErrorEventHandler ExportError;
        public event OnExportSucceedEventHandler ExportSucceed;

        private long m_PassedTime;
        /// <summary>
        /// Used as the total until the render start event sets the engine's length; the percent is
        /// only computed while the total is positive.
        /// </summary>
        private long m_TotalTime = 10000;
        private string m_strTotalPersent = string.Empty;

        private RenderCommand m_renderCommand;
        private RenderHandler m_renderHandler;
        /// <summary>
        /// Taken from the first start or progress event that carries one. A cancel requested before
        /// any event arrives can only set the flag.
        /// </summary>
        private IProcessControl m_ProcessControl;

        private bool m_bSucceed;
        private bool m_IsErrorExisted;
        /// <summary>
        /// Cancel request; the start and progress events that come in off the UI thread copy it
        /// into their arguments for the engine.
        /// </summary>
        private bool m_IsCancelExited;
        /// <summary>
        /// Set only by Release; WaitForExportFinished keeps pumping until it is true.
        /// </summary>
        private bool m_IsFinished;

        private IMessageBoxParent m_Parent;
        private Taskbar m_Taskbar;
        /// <summary>
        /// Handle of the root of the owner chain, whose taskbar button shows the progress.
        /// </summary>
        private IntPtr m_TaskbarWindowHandle = IntPtr.Zero;

        public FileExportProgressPage(IMessageBoxParent parent)
        {
            // Start and Release both read the parent's WPFWindow and its Owner.
            m_Parent = parent;
            this.InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts the render and keeps the machine from sleeping or shutting down until Release.
        /// </summary>
        public void Start()
        {
            // Taskbar progress must go on the top-level window, so walk Owner up to the root
            // before taking its handle.
            m_Taskbar = Taskbar.Instance;
            System.Windows.Window topWindow = m_Parent.WPFWindow;
            while (topWindow.Owner != null)
            {
                topWindow = topWindow.Owner;
            }
            m_TaskbarWindowHandle = new System.Windows.Interop.WindowInteropHelper(topWindow).Handle;
            m_Taskbar.SetProgressState(m_TaskbarWindowHandle, TaskbarButtonProgressState.Normal);

            // These blocks stay in place until Release lifts them; the shutdown block shows the
            // loaded message.
            PbProjectMgr.IsFileExporting = true;
            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(false);
            PbFacadeManager.CreateHelperFacde().EnableSleep(false);
            PbFacadeManager.CreateHelperFacde().AttachHandle(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            PbFacadeManager.CreateHelperFacde().EnableShutDown(false, PbResource.StringLoader.GlobalStringLoader.GetString("PB_SHUTDOWNBLOCK_MSG_OUTPUT"));

            try
            {
                // Build a render for the current timeline and copy each export setting the option
                // dialog stored in PbExportManager.
                IRenderOperator renderOperator = PbProjectMgr.MgrInstance.EngineFacade.CreateRender(PbProjectMgr.CurrentProject.TimelineObject);
                renderOperator.ExportFilename = PbExportManager.FilePath;
                renderOperator.ExportType = PbExportManager.ExportFileType;
                renderOperator.AvchdQuality = PbExportManager.AVCHDQuality;
                renderOperator.Mpeg2Quality = PbExportManager.MPEG2Quality;
                renderOperator.Mp4AvcQuality = PbExportManager.MP4AVCQuality;
                renderOperator.StandarType = PbExportManager.VideoMode;
                renderOperator.AspectType = PbExportManager.VideoAspectType;
                renderOperator.EnhanceVideo = PbExportManager.EnhanceVideo;

                m_renderCommand = renderOperator.Operate;
                m_renderHandler = renderOperator.EventHandler;
                // Handlers are attached before Exec is sent, so no early event is missed; Release
                // detaches the same five.
                m_renderHandler.OnRenderStart += new RenderEventHandler(RenderHandler_OnRenderStart);
                m_renderHandler.OnRenderring += new RenderEventHandler(RenderHandler_OnRenderring);
                m_renderHandler.OnRenderError += new RenderEventHandler(RenderHandler_OnRenderError);
                m_renderHandler.OnRenderEnd += new RenderEventHandler(RenderHandler_OnRenderEnd);
                m_renderHandler.OnRenderCanceled += new RenderEventHandler(RenderHandler_OnRenderCancel);

                // Setting the command id to Exec and raising the change starts the render.
                m_renderCommand.Id = RenderCommandID.Exec;
                m_renderCommand.raise_OnCommandChange(null);
            }
            catch
            {
                // Any failure during setup counts as an error: show it, flag it, and let Release
                // lift the blocks and raise ExportError.
                PbMessageBox.ShowUnKnownErrorInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
            }
        }

        /// <summary>
        /// Undoes what Start set up and tells the dialog how the export ended.
        /// </summary>
        private void Release()
        {
            // Restore, in the same order, everything Start changed.
            m_Taskbar.SetProgressState(m_TaskbarWindowHandle, TaskbarButtonProgressState.None);
            PbProjectMgr.IsFileExporting = false;
            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
            PbFacadeManager.CreateHelperFacde().EnableSleep(true);
            PbFacadeManager.CreateHelperFacde().AttachHandle(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            PbFacadeManager.CreateHelperFacde().EnableShutDown(true, string.Empty);
            // When the project has unsaved changes or was never saved, the owner window's handle
            // is passed to SetPowerManageWindow.
            if (PbProjectMgr.IsChanged || PbProjectMgr.IsNeverSaved)
            {
                PbProjectMgr.SetPowerManageWindow(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow.Owner));
            }

            // The handler is null when Start failed before getting it. Removing a fresh delegate
            // works because delegates compare by target and method.
            if (m_renderHandler != null)
            {
                m_renderHandler.OnRenderStart -= new RenderEventHandler(RenderHandler_OnRenderStart);
                m_renderHandler.OnRenderring -= new RenderEventHandler(RenderHandler_OnRenderring);
                m_renderHandler.OnRenderError -= new RenderEventHandler(RenderHandler_OnRenderError);
                m_renderHandler.OnRenderEnd -= new RenderEventHandler(RenderHandler_OnRenderEnd);
                m_renderHandler.OnRenderCanceled -= new RenderEventHandler(RenderHandler_OnRenderCancel);
            }
            // Set before the result events are raised, so the wait loop stops on its next pass.
            m_IsFinished = true;

            // A plain cancel sets neither flag, so neither event is raised for it.
            if (m_bSucceed && this.ExportSucceed != null)
            {
                this.ExportSucceed(this, EventArgs.Empty);
            }
            if (m_IsErrorExisted && this.ExportError != null)
            {
                this.ExportError(this, EventArgs.Empty);
            }
        }

        private void RenderHandler_OnRenderStart(object Sender, IRenderEventArgs Param)
        {
            // On the UI thread the event is handled directly. Otherwise the current cancel request
            // is written into the arguments and this handler is re-run synchronously on the
            // dispatcher.
            if (this.Dispatcher.CheckAccess())
            {
                // Once the engine runs, the export can be stopped: the window's Close item and
                // its stop button are turned on.
                IntPtr menuHandle = APIs.GetSystemMenu(WindowHandleGetter.GetWindowHandle(m_Parent.WPFWindow), 0);
                APIs.EnableMenuItem(menuHandle, Constants.SC_CLOSE, APIs.MF_BYCOMMAND | APIs.MF_ENABLED);
                FileExportProgressDlg dlg = m_Parent as FileExportProgressDlg;
                if (dlg != null)
                {
                    dlg.btnStop.IsEnabled = true;
                }
                if (m_ProcessControl == null)
                {
                    // Keep the first process control seen; ExportCancel needs it.
                    m_ProcessControl = Param.ProcessControl;
                }
                TotalTime = (long)Param.TotalLength;
            }
            else
            {
                Param.IsCancel = m_IsCancelExited;
                this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderStart), Sender, new object[] { Param });
            }
        }

        private void RenderHandler_OnRenderring(object Sender, IRenderEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (m_ProcessControl == null)
                {
                    m_ProcessControl = Param.ProcessControl;
                }
                // The setter also moves the taskbar progress.
                PassedTime = (long)Param.Process;
                if (TotalTime > 0)
                {
                    // Whole-number percent: 2500 passed of 10000 gives 2500 * 100 / 10000 = 25,
                    // formatted with the loaded D_PRGF_STR_9 string.
                    TotalPercent = string.Format(PbResource.StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_9"), PassedTime * 100 / TotalTime);
                }
            }
            else
            {
                Param.IsCancel = m_IsCancelExited;
                this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderring), Sender, new object[] { Param });
            }
        }

        private void RenderHandler_OnRenderError(object Sender, IRenderEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                PbMessageBox.ShowUnKnownErrorInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderError), Sender, new object[] { Param });
            }
        }

        private void RenderHandler_OnRenderEnd(object Sender, IRenderEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // Force the bar to full and 100 percent whatever the last progress report was,
                // mark success, then Release raises ExportSucceed.
                PassedTime = TotalTime;
                TotalPercent = string.Format(PbResource.StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_9"), 100);
                m_bSucceed = true;
                Release();
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderEnd), Sender, new object[] { Param });
            }
        }

        /// <summary>
        /// A cancelled render leaves no half-written file behind.
        /// </summary>
        private void RenderHandler_OnRenderCancel(object Sender, IRenderEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Release();
                // A failed delete is ignored; the export still counts as finished.
                try
                {
                    if (System.IO.File.Exists(PbExportManager.FilePath))
                    {
                        System.IO.File.Delete(PbExportManager.FilePath);
                    }
                }
                catch
                { }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(this.RenderHandler_OnRenderCancel), Sender, new object[] { Param });
            }
        }

        /// <summary>
        /// Asks the engine to stop; false when the request failed (the error is shown).
        /// </summary>
        public bool ExportCancel()
        {
            try
            {
                // The flag is set before Cancel is called. When no process control has arrived
                // yet, only the flag is set and true is still returned.
                m_IsCancelExited = true;
                if (m_ProcessControl != null)
                {
                    m_ProcessControl.Cancel();
                }
                return true;
            }
            catch
            {
                // If Cancel throws, the export is treated as failed: the error is shown and
                // Release raises ExportError.
                PbMessageBox.ShowUnKnownErrorInfo(m_Parent);
                m_IsErrorExisted = true;
                Release();
                return false;
            }
        }

        /// <summary>
        /// Lets the engine's reports through on this (the window's) thread until the render has
        /// ended, been cancelled or failed.
        /// </summary>
        public void WaitForExportFinished()
        {
            while (!m_IsFinished)
            {
                // Each pass queues a Background-priority callback that ends the frame. PushFrame
                // therefore runs all higher-priority work first, including the Send-priority
                // invokes from the engine events, then returns so the flag is checked again.
                DispatcherFrame frame = new DispatcherFrame();
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate(object f)
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);
                Dispatcher.PushFrame(frame);
            }
        }

        public string TotalPercent
        {
            get { return m_strTotalPersent; }
            set
            {
                m_strTotalPersent = value;
                OnPropertyChanged("TotalPercent");
            }
        }

        public long TotalTime
        {
            get { return m_TotalTime; }
            set
            {
                m_TotalTime = value;
                OnPropertyChanged("TotalTime");
            }
        }

        public long PassedTime
        {
            get { return m_PassedTime; }
            set
            {
                m_PassedTime = value;
                OnPropertyChanged("PassedTime");
                // Needs m_Taskbar from Start; both values are cast to int for the taskbar call.
                m_Taskbar.SetProgressValue(m_TaskbarWindowHandle, (int)PassedTime, (int)TotalTime);
            }
        }

        public bool IsSucceed
        {
            get { return m_bSucceed; }
        }

        public bool CancelExisted
        {
            get { return m_IsCancelExited; }
            // Lets the dialog set the request flag directly, without asking the engine to stop.
            set { m_IsCancelExited = value; }
        }
    }
}
