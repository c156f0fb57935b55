/*
 * Builds its progress bar and Stop button in code. On Loaded it creates a renderer for the current
 * project's timeline, subscribes to its events and sends the Exec command. Render events may
 * arrive on another thread, so each handler calls itself again on the dispatcher, synchronously.
 * End, cancel and error all close through CloseWindow. OnClosed clears the project's exporting
 * flag and unsubscribes. m_IsStopped is set by the user's stop or by an outer error. It makes a
 * later end count as a failure, and it is handed to the renderer as a cancel request on progress
 * events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PbCore;
using Poolbar.DataSource.RenderData;

namespace PbControls
{
    /// <summary>
    /// The progress window of the quick MP4 export: it renders the project's timeline to the
    /// given file and closes when the render ends. IsSucceed tells whether the file was made.
    /// The user may stop it (with a confirmation); an error closes it and raises ErrorExisted.
    /// </summary>
    public class MP4ExportProgress : Window
    {
        private readonly string m_FilePath;
        private readonly IntPtr m_OwnerHandle;
        private readonly PBarWidthNoAnimation m_ProgressBar = new PBarWidthNoAnimation();
        private IRenderOperator m_Render;
        private bool m_IsSucceed;
        private bool m_IsRendering;
        private bool m_IsStopped;
        /// <summary>
        /// Lets the several ending paths (Stop, end, cancel, error) call Close only once.
        /// </summary>
        private bool m_IsClosed;

        public event OnErrorExit ErrorExisted;

        public MP4ExportProgress(string filePath, IntPtr ownerHandle, object owner)
        {
            m_FilePath = filePath;
            m_OwnerHandle = ownerHandle;

            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            m_ProgressBar.Height = 15;
            panel.Children.Add(m_ProgressBar);
            Button stop = new Button { Content = "Stop", HorizontalAlignment = HorizontalAlignment.Right };
            // When the user declines the confirmation, the window stays open and rendering goes
            // on.
            stop.Click += delegate { if (IsStopExportingFile()) { CloseWindow(); } };
            panel.Children.Add(stop);
            Content = panel;

            Loaded += OnLoaded;
        }

        /// <summary>True when the render ended and the file was written.</summary>
        public bool IsSucceed
        {
            get { return m_IsSucceed; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // With no project the window closes at once, and IsSucceed stays false.
            if (PbProjectMgr.CurrentProject == null)
            {
                CloseWindow();
                return;
            }
            m_Render = RenderEngine.CreateRender(PbProjectMgr.CurrentProject.TimelineObject);
            m_Render.ExportFilename = m_FilePath;
            m_Render.ExportType = ExportMediaType.AVC_MP4_FLASH;
            m_Render.EventHandler.OnRenderStart += OnRender;
            m_Render.EventHandler.OnRenderring += OnRender;
            m_Render.EventHandler.OnRenderEnd += OnRenderEnd;
            m_Render.EventHandler.OnRenderError += OnRenderError;
            m_Render.EventHandler.OnRenderCanceled += OnRenderCanceled;
            // Set before Exec, so a Stop pressed while rendering goes through the confirmation and
            // the Cancel command.
            m_IsRendering = true;
            m_Render.Operate.Id = RenderCommandID.Exec;
            m_Render.Operate.raise_OnCommandChange(this);
        }

        private void OnRender(object sender, IRenderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                // Sets e.IsCancel on the render thread, before handing the update to the UI
                // thread.
                e.IsCancel = m_IsStopped;
                // Invoke at Send priority blocks the render thread until the bar is updated. The
                // handler then runs again on the UI thread, where CheckAccess is true.
                Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(OnRender), sender, e);
                return;
            }
            // For example, TotalLength 1000 and Process 250 fill a quarter of the bar.
            m_ProgressBar.Maximum = e.TotalLength;
            m_ProgressBar.Value = e.Process;
        }

        private void OnRenderEnd(object sender, IRenderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(OnRenderEnd), sender, e);
                return;
            }
            m_IsRendering = false;
            // An end that follows a stop request is not a success.
            m_IsSucceed = !m_IsStopped;
            CloseWindow();
        }

        private void OnRenderCanceled(object sender, IRenderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(OnRenderCanceled), sender, e);
                return;
            }
            m_IsRendering = false;
            // Cancel leaves IsSucceed false.
            CloseWindow();
        }

        private void OnRenderError(object sender, IRenderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new RenderEventHandler(OnRenderError), sender, e);
                return;
            }
            m_IsRendering = false;
            RaiseError();
        }

        /// <summary>An error outside the render (the engine's) ends the export.</summary>
        public void RaiseTimelineOuterError()
        {
            // Setting the stop flag first means any later end event cannot mark the export as
            // succeeded.
            m_IsStopped = true;
            if (m_Render != null)
            {
                m_Render.Operate.Id = RenderCommandID.Cancel;
                m_Render.Operate.raise_OnCommandChange(this);
            }
            RaiseError();
        }

        private void RaiseError()
        {
            m_IsSucceed = false;
            // ErrorExisted is raised before the window closes.
            if (ErrorExisted != null)
            {
                ErrorExisted(this, EventArgs.Empty);
            }
            CloseWindow();
        }

        /// <summary>
        /// Asks whether to stop the running export and stops it when the user agrees; true when
        /// nothing is rendering any more.
        /// </summary>
        public bool IsStopExportingFile()
        {
            if (!m_IsRendering)
            {
                return true;
            }
            // Any answer other than Yes returns false and leaves the render running.
            if (MessageBoxResult.Yes != PbMessageBox.ShowTimeLineMakingStopInfo(this))
            {
                return false;
            }
            m_IsStopped = true;
            // m_Render is set here, because m_IsRendering becomes true only after the renderer is
            // created.
            m_Render.Operate.Id = RenderCommandID.Cancel;
            m_Render.Operate.raise_OnCommandChange(this);
            return true;
        }

        private void CloseWindow()
        {
            if (!m_IsClosed)
            {
                m_IsClosed = true;
                Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            m_IsClosed = true;
            // The flag is cleared however the window closes, including when no render was ever
            // started.
            PbProjectMgr.IsMP4Exporting = false;
            if (m_Render != null)
            {
                // Unsubscribing keeps late render events from reaching the closed window.
                m_Render.EventHandler.OnRenderStart -= OnRender;
                m_Render.EventHandler.OnRenderring -= OnRender;
                m_Render.EventHandler.OnRenderEnd -= OnRenderEnd;
                m_Render.EventHandler.OnRenderError -= OnRenderError;
                m_Render.EventHandler.OnRenderCanceled -= OnRenderCanceled;
            }
            base.OnClosed(e);
        }
    }
}
