/*
 * Hosts a file export in a window that moves a frame from a progress page to a finished page or an
 * error page. On load it registers itself as PbExportManager's progress dialog, disables the
 * system Close item, hooks the progress page's success and error events and starts the export.
 * m_bIsProgressPageShow records whether the progress page is still current; closing, stopping and
 * CloseWindow read it to choose between cancelling, waiting and closing at once. The outcome is
 * kept in m_EpfEventargs, which the page events update and OnClosed hands to ExportFinishedEvent
 * subscribers.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Interop;
using System.Windows.Threading;
using PbCore;
using PbResource;

namespace Briradex.Export
{
    /// <summary>
    /// ファイル出力進捗ダイアログ
    /// </summary>
    public partial class FileExportProgressDlg : Window, IMessageBoxParent, System.Windows.Forms.IWin32Window, IExportProgressWindow
    {
        private FileExportProgressPage m_FileExportProgressPage;
        private FileExportFinishedPage m_FileExportFinishedPage;
        private FileExportErrorPage m_FileExportErrorPage;
        // 出力進捗ページ表示フラグ
        private bool         m_bIsProgressPageShow = false;
        /// <summary>
        /// Result passed to ExportFinishedEvent when the window closes. On_Loaded sets it to
        /// ErCanceled, so a close before either page event reports a cancel.
        /// </summary>
        private ExportProgressFinishedEventArgs m_EpfEventargs = new ExportProgressFinishedEventArgs();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileExportProgressDlg()
        {
            InitializeComponent();
        }

        #region イベント処理

        /// <summary>
        /// ダイアログ表示処理
        /// </summary>
        private void On_Loaded(object sender, RoutedEventArgs e)
        {
            // closebuttonをdisableに
            IntPtr MenuHandle = APIs.GetSystemMenu(this.Handle, 0);
            // Grays out the title-bar Close so the window cannot be closed from the system menu
            // during the export; the success and error handlers enable it again.
            APIs.EnableMenuItem(MenuHandle, APIs.SC_CLOSE, APIs.MF_BYCOMMAND | APIs.MF_GRAYED);

            // The stop button stays disabled until the export succeeds or an error turns it back on;
            // IsStopExportingFile returns false while it is off.
            btnStop.IsEnabled = false;

            //OSのシャットダウンと重主関連してるから、登録する
            Application.Current.SessionEnding += new SessionEndingCancelEventHandler(Current_SessionEnding);
            // 出力進捗ダイアログ取得
            PbExportManager.ExportProgressDalog = this;
            
            // 出力エリア初期化
            #region
            // 出力進捗
            m_FileExportProgressPage = new FileExportProgressPage(this);
            // Both handlers are attached before the page is started below, and OnClosed detaches
            // them.
            m_FileExportProgressPage.ExportError += new OnExportErrorEventHandler(On_ExportError);
            m_FileExportProgressPage.ExportSucceed += new OnExportSucceedEventHandler(On_ExportSucceed);
            // True while the progress page is shown; the success and error handlers clear it, as
            // do the stop and close paths once a cancel has gone through.
            m_bIsProgressPageShow = true;
            fraExport.Navigate(m_FileExportProgressPage);

            // 出力進捗開始
            m_FileExportProgressPage.Start();
            btnStop.Content = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_11");
            btnStop.IsDefault = false;
            // Outcome reported if the window closes before the export has reported success or an
            // error.
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErCanceled;
            #endregion
        }

        /// <summary>
        /// セッション終了処理
        /// </summary>
        void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            if (PbProjectMgr.IsFileExporting)
            {
                // Blocks logoff or shutdown while the project manager reports an export in
                // progress.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 出力正常終了
        /// </summary>
        private void On_ExportSucceed(object sender, EventArgs e)
        {
            // 出力エリア初期化
            #region
            m_bIsProgressPageShow = false;
            // On success the frame switches to the finished page and the step images and text move
            // to the finished state.
            m_FileExportFinishedPage = new FileExportFinishedPage();
            fraExport.Navigate(m_FileExportFinishedPage);
            imageStart1.Visibility = Visibility.Hidden;
            imageEnd1.Visibility = Visibility.Visible;
            imageStart2.Visibility = Visibility.Visible;
            txtFileOutPut.Foreground = SystemColors.GrayTextBrush;
            // Re-enables the system Close and turns the stop button into the default button with a
            // new label, so it now closes the window through On_Stop's non-progress branch.
            APIs.EnableMenuItem(APIs.GetSystemMenu(this.Handle, 0), APIs.SC_CLOSE, APIs.MF_BYCOMMAND | APIs.MF_ENABLED);
            btnStop.IsEnabled = true;
            btnStop.Content = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_12");
            btnStop.IsDefault = true;
            #endregion
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErSucceeded;
        }

        /// <summary>
        /// 出力エラー発生
        /// </summary>
        private void On_ExportError(object sender, EventArgs e)
        {
            // closebuttonをenableに
            IntPtr MenuHandle = APIs.GetSystemMenu(this.Handle, 0);
            // On error, Close and the stop button become usable again so the user can dismiss the
            // dialog.
            APIs.EnableMenuItem(MenuHandle, APIs.SC_CLOSE, APIs.MF_BYCOMMAND | APIs.MF_ENABLED);
            btnStop.IsEnabled = true;

            // 出力エリア初期化
            #region
            m_bIsProgressPageShow = false;
            m_FileExportErrorPage = new FileExportErrorPage();
            fraExport.Navigate(m_FileExportErrorPage);
            imageStart1.Visibility = Visibility.Hidden;
            imageEnd1.Visibility = Visibility.Visible;
            imageStart2.Visibility = Visibility.Visible;
            txtFileOutPut.Foreground = SystemColors.GrayTextBrush;
            txtFileFinish.Text = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_13");
            btnStop.Content = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_15");
            btnStop.IsDefault = true;
            #endregion
            // Overwrites the default ErCanceled so the closing event reports the error.
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErError;
        }

        /// <summary>
        /// 画面クローズ処理
        /// </summary>
        private void On_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While the progress page is current, the first close only asks the page to cancel and
            // keeps the window open; once the page reports that the cancel exists, the close goes
            // ahead. If the page also reports success, the result is recorded as ErSucceeded
            // rather than staying ErCanceled.
            if (m_bIsProgressPageShow)
            {
                if (!m_FileExportProgressPage.CancelExisted)
                {
                    m_FileExportProgressPage.ExportCancel();
                    e.Cancel = true;
                    return;
                }
                else
                {
                    m_bIsProgressPageShow = false;
                    if (m_FileExportProgressPage.IsSucceed)
                    {
                        m_EpfEventargs.ExportFinishedResult = ExportResult.ErSucceeded;
                    }
                }
            }
        }
        /// <summary>
        /// Runs after the window has closed: it detaches from the application-wide SessionEnding
        /// event, which would otherwise keep calling into a closed window, and from the page
        /// events, and then reports the recorded result. Removing a newly built delegate works
        /// because delegates compare equal on target and method.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {

            Application.Current.SessionEnding -= new SessionEndingCancelEventHandler(Current_SessionEnding);
            m_FileExportProgressPage.ExportSucceed -= new OnExportSucceedEventHandler(On_ExportSucceed);
            m_FileExportProgressPage.ExportError -= new OnExportErrorEventHandler(On_ExportError);
            if (ExportFinishedEvent != null)
            { 
                ExportFinishedEvent(this, m_EpfEventargs);
            }
        }

        /// <summary>
        /// 中止ボタンクリック処理
        /// </summary>
        private void On_Stop(object sender, RoutedEventArgs e)
        {
            // With the progress page current, the stop requests a cancel and closes only if the
            // page reports that the cancel exists; otherwise the window stays open. Any later page
            // closes straight away.
            if (m_bIsProgressPageShow)
            {
                m_FileExportProgressPage.ExportCancel();

                if (m_FileExportProgressPage.CancelExisted)
                {
                    m_bIsProgressPageShow = false;

                    Close();
                }
            }
            else
            {
                Close();
            }
        }
        #endregion

        /// <summary>
        /// 中止する
        /// </summary>
        public bool IsStopExportingFile()
        {
            // While the stop button is disabled, which is its state from load until success or
            // error, the method returns false and the page is not touched.
            if (!btnStop.IsEnabled)
            {
                return false;
            }

            // Defaults to true when the progress page is no longer current; otherwise the page's
            // ExportCancel result decides.
            bool rnt = true;

            if (m_bIsProgressPageShow)
            {
                rnt = m_FileExportProgressPage.ExportCancel();
            }

            return rnt;
        }

        /// <summary>
        /// 画面をクローズ
        /// </summary>
        public void CloseWindow()
        {
            // メッセージループに入ってないので、直接画面をクローズすると、何も処理されない
            // よって、メッセージループに入って、まずエクスポートの終了を待つ
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ThreadStart(() =>
            {
                // Queued at SystemIdle so it runs only after pending dispatcher work is done. If
                // the progress page is still current, it blocks until the export ends and then
                // closes.
                if (m_bIsProgressPageShow)
                {
                    m_FileExportProgressPage.WaitForExportFinished();
                }
                Close();
            }));
        }
        /// <summary>
        /// ウインドーハンドル
        /// </summary>
        public System.Windows.Forms.IWin32Window WinForm
        {
            get { return this; }
        }
        public System.Windows.Window WPFWindow
        {
            get { return this; }
        }
        /// <summary>
        /// ウインドーハンドル
        /// </summary>
        public IntPtr Handle
        {
            // Native handle of this WPF window, used above with GetSystemMenu and handed to
            // WinForms code through the IWin32Window interface.
            get { return PbCore.WindowHandleGetter.GetWindowHandle(this); }
        }
        /// <summary>
        /// 出力プログレスイベント
        /// </summary>
        public event ExportProgressFinishedEventHandler ExportFinishedEvent;
    }
}
