/*
 * Runs a two-step export-then-upload wizard in one window: ExportProgressPage writes the file, and
 * on success FileUploadProgressPage uploads it, then FileUploadFinishedPage shows UploadFileUrl.
 * Boolean flags record which progress page is active. OnClosing uses them to ask for confirmation
 * and cancel that page's work, and it refuses to close while btnStop is disabled. Error handlers
 * either close the window or, when a stop confirmation is open inside OnClosing, destroy that box
 * and set m_IsErrorExit so the pending close goes ahead. OnClosed detaches every handler and
 * raises ExportFinishedEvent with the accumulated result, which starts as ErCanceled once the
 * window has loaded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PreviewControls;
using PbCore;
using System.Windows.Threading;
using System.Threading;
using PbResource;

namespace Briradex.Export
{
    /// <summary>
    /// FileUploadProgressDlg.xaml 的交互逻辑
    /// </summary>
    public partial class FileUploadProgressDlg : Window, IMessageBoxParent, System.Windows.Forms.IWin32Window, IExportProgressWindow
    {
        #region 成员变量
        /// <summary>
        /// Result passed to ExportFinishedEvent subscribers from OnClosed; each handler overwrites
        /// ExportFinishedResult as the flow advances, so the last writer before closing wins.
        /// </summary>
        private ExportProgressFinishedEventArgs m_EpfEventargs = new ExportProgressFinishedEventArgs();
        private ExportProgressFinishedEventHandler dm = null; //EpfEvent处理程序对象，记录事件处理方法

        /// <summary>
        /// Created lazily as the flow advances; the upload page stays null unless the export
        /// succeeded, which OnClosed relies on via m_bIsFileExportProgressSucceed.
        /// </summary>
        private ExportProgressPage m_FileExportProgressPage = null;
        private FileUploadProgressPage m_FileUploadProgressPage = null;
        private FileUploadFinishedPage m_FileUploadFinishedPage = null;

        /// <summary>
        /// At most one of these two flags is true at a time; OnClosing only asks for confirmation
        /// when either is set, so the finished page closes without a prompt.
        /// </summary>
        private bool m_bIsExportProgressShow = false;
        private bool m_bIsUploadProgressShow = false;

        /// <summary>
        /// Set only once the upload page exists and its handlers are attached, so OnClosed knows it
        /// may detach them.
        /// </summary>
        private bool m_bIsFileExportProgressSucceed = false;

        private bool m_IsClickCancel = false;       // 是否点击取消按钮

        private bool m_IsOnClosing = false;         // 是否处于窗口关闭状态
        private bool m_IsErrorExit = false;         // 是否错误退出
        /// <summary>
        /// Set when IsStopExportingFile already got a Yes, so OnClosing skips its own prompt and
        /// treats the answer as Yes.
        /// </summary>
        private bool m_IsMsgShow = false;           // 是否弹出询问对话框 

        /// <summary>
        /// 导出到文件路径
        /// </summary>
        private static string m_strFilePath = string.Empty;
        /// <summary>
        /// 导出文件上传路径
        /// </summary>
        private static string m_UploadFileUrl = string.Empty;

        #endregion 成员变量

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public FileUploadProgressDlg()
        {
            // These fields are static, so every instance shares the path and URL; each new dialog
            // resets the path from the export manager.
            m_strFilePath = PbExportManager.WebExportMp4FileName;
            InitializeComponent();
        }
        #endregion 构造函数
        #region PUBLIC interface
        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 禁用X关闭按钮
            IntPtr hMenu = APIs.GetSystemMenu(this.Handle, 0);
            // Re-enabled in the export error handler by the same call with a final argument of 0;
            // OnClosing also vetoes closing while btnStop is disabled.
            APIs.EnableMenuItem(hMenu, 0xF060, 1);

            // 使导出终止按钮不可用
            btnStop.IsEnabled = false;

            // 添加当前程序的SessionEnding事件处理函数
            Application.Current.SessionEnding += new SessionEndingCancelEventHandler(Current_SessionEnding);
            // 赋值导出到文件进度对话框
            PbExportManager.ExportProgressDalog = this;

            //创建并显示文件导出进度页面
            m_FileExportProgressPage = new ExportProgressPage(this);
            // Subscribed before Start so a result raised immediately by the page still reaches
            // this window.
            m_FileExportProgressPage.ExportSucceed += new OnExportSucceedEventHandler(FileExportProgressPage_ExportSucceed);
            m_FileExportProgressPage.ExportError += new OnExportErrorEventHandler(FileExportProgressPage_ExportError);
            // Must be set before navigating so that OnClosing, if it runs during export, cancels
            // the export page.
            m_bIsExportProgressShow = true;
            fraUpload.Navigate(m_FileExportProgressPage);
            m_FileExportProgressPage.Start();

            // 赋值按钮字符串
            System.Windows.Controls.AccessText accessText = new System.Windows.Controls.AccessText();
            // Stop caption during progress; the upload-success handler replaces it with a
            // different string.
            accessText.Text = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_11");
            btnStop.Content = accessText;

            // 为关闭事件结果赋初始值
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErCanceled;
        }

        /// <summary>
        /// Vetoes an operating-system logoff or shutdown while the project manager reports a file
        /// export in progress.
        /// </summary>
        private void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            if (PbProjectMgr.IsFileExporting)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 导出文件失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileExportProgressPage_ExportError(object sender, EventArgs e)
        {
            // 恢复X关闭按钮
            IntPtr hMenu = APIs.GetSystemMenu(this.Handle, 0);
            // The close button and btnStop become usable here, so after an error the user can
            // dismiss the window even if Close below is vetoed.
            APIs.EnableMenuItem(hMenu, 0xF060, 0);

            // 使导出终止按钮可用
            btnStop.IsEnabled = true;

            // 为关闭事件结果赋初始值
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErError;

            //隐藏文件导出进度页面
            m_bIsExportProgressShow = false;

            // True only while OnClosing waits on its modal stop prompt; the error arrives inside
            // that modal loop, so instead of calling Close again it destroys the dialog-class
            // window bearing the app title and lets OnClosing finish the close.
            if (m_IsOnClosing)
            {
                string title = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                IntPtr hwnd = PbCore.APIs.FindWindow("#32770", title);
                if (IntPtr.Zero != hwnd)
                {
                    //该窗口存在，关闭该窗口
                    PbCore.APIs.DestroyWindow(hwnd);
                    // Forces OnClosing down the cancel path regardless of what the destroyed
                    // prompt returned; nothing in this file resets it.
                    m_IsErrorExit = true;
                }
            }
            else
            {
                // Outside a pending close, the error ends the dialog; the result is already
                // ErError for OnClosed to report.
                Close();
            }
        }

        /// <summary>
        /// 导出文件成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileExportProgressPage_ExportSucceed(object sender, EventArgs e)
        {
            //隐藏文件导出进度页面
            m_bIsExportProgressShow = false;
            // 设置文件上传进度页面为显示状态
            m_bIsUploadProgressShow = true;

            //创建并显示文件上传进度页面
            m_bIsFileExportProgressSucceed = true;
            // The page is created only after export succeeds; its handlers are detached in
            // OnClosed when m_bIsFileExportProgressSucceed is set.
            m_FileUploadProgressPage = new FileUploadProgressPage(this);
            m_FileUploadProgressPage.UploadSucceed += new OnUploadSucceedEventHandler(FileUploadProgressPage_UploadSucceed);
            m_FileUploadProgressPage.UploadError += new OnUploadErrorEventHandler(FileUploadProgressPage_UploadError);
            fraUpload.Navigate(m_FileUploadProgressPage);
            m_FileUploadProgressPage.Start();

            // 在导出步骤上显示完成图片，并显示上传步骤的起始图片
            imageStart1.Visibility = Visibility.Collapsed;
            // Step indicators: step 1 swaps its start image for the done image and step 2 shows
            // its start image; the upload-success handler repeats this for steps 2 and 3.
            imageEnd1.Visibility = Visibility.Visible;
            imageStart2.Visibility = Visibility.Visible;
            // 字符变为灰色
            txtFileExport.Foreground = System.Windows.SystemColors.GrayTextBrush;
        }

        /// <summary>
        /// Mirrors the export error handler, except it does not touch the close button or btnStop.
        /// </summary>
        private void FileUploadProgressPage_UploadError(object sender, EventArgs e)
        {
            // 隐藏文件导出进度页面
            m_bIsUploadProgressShow = false;

            // 为关闭事件结果赋初始值
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErError;

            // 当上传错误时
            if (m_IsOnClosing)
            {
                // The same prompt-dismissal as the export error path: if OnClosing is waiting on
                // the stop confirmation, that window is destroyed and m_IsErrorExit makes the
                // close proceed.
                string title = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                IntPtr hwnd = PbCore.APIs.FindWindow("#32770", title);
                if (IntPtr.Zero != hwnd)
                {
                    //该窗口存在，关闭该窗口
                    PbCore.APIs.DestroyWindow(hwnd);
                    m_IsErrorExit = true;
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// 文件上传成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileUploadProgressPage_UploadSucceed(object sender, EventArgs e)
        {
            // 隐藏文件导出进度页面
            m_bIsUploadProgressShow = false;

            // 创建并显示文件导出完成页面
            m_FileUploadFinishedPage = new FileUploadFinishedPage(UploadFileUrl);
            // Both progress flags are now false, so a later close raises no prompt and reports
            // ErSucceeded.
            fraUpload.Navigate(m_FileUploadFinishedPage);
            // 在图片上显示完成标记
            imageStart2.Visibility = Visibility.Collapsed;
            imageEnd2.Visibility = Visibility.Visible;
            imageStart3.Visibility = Visibility.Visible;
            // 显示为灰色
            txtFileUpload.Foreground = System.Windows.SystemColors.GrayTextBrush;

            // 完成按钮字符串
            System.Windows.Controls.AccessText accessText = new System.Windows.Controls.AccessText();
            accessText.Text = StringLoader.GlobalStringLoader.GetString("D_PRGF_STR_12");
            btnStop.Content = accessText;

            // 为关闭事件结果赋值
            m_EpfEventargs.ExportFinishedResult = ExportResult.ErSucceeded;

            // 正在询问是否终止时，关闭询问对话框
            if (m_IsClickCancel)
            {
                // A stop confirmation may be open from OnClosing or IsStopExportingFile; it is
                // destroyed because the upload it asks about has already finished.
                string title = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                IntPtr hwnd = PbCore.APIs.FindWindow("#32770", title);
                if (IntPtr.Zero != hwnd)
                {
                    //该窗口存在，关闭该窗口
                    PbCore.APIs.DestroyWindow(hwnd);
                }
            }
        }
        /// <summary>
        /// 窗口关闭过程发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 停止按钮不可用时，不允许关闭窗口
            if (btnStop.IsEnabled == false)
            {
                // Blocks every close attempt, including On_Stop and CloseWindow, until btnStop is
                // enabled.
                e.Cancel = true;
                return;
            }
            //判断当前页面显示为导出进度页面或者上传文件进度页面
            if (m_bIsExportProgressShow || m_bIsUploadProgressShow)
            {
                // Marks that a stop prompt is about to be shown so the upload-success handler and
                // IsStopExportingFile know to destroy it.
                m_IsClickCancel = true;
                // 设置外部导出中不显示提示对话框
                PbExportManager.IsCanOuterErrorShow = false;

                m_IsOnClosing = true;

                // Defaults to Yes so that, when IsStopExportingFile already confirmed, the cancel
                // path runs without asking again.
                MessageBoxResult result = MessageBoxResult.Yes;
                // 在收到Session End时，不显示提示框，强制关闭
                if (m_IsMsgShow == false)
                {
                    // Modal call; export or upload events can fire during it and may destroy this
                    // box, which is why m_IsOnClosing brackets it.
                    result = PbMessageBox.ShowFileUploadStopInfo(this);
                }
                
                m_IsOnClosing = false;
                // Either the user confirmed or an error arrived during the prompt; in both cases
                // the active page is asked to cancel.
                if (MessageBoxResult.Yes == result || m_IsErrorExit)
                {
                    //如果显示为导出进度页面
                    if (m_bIsExportProgressShow)
                    {
                        // Cancellation may not finish synchronously; CancelExisted tells whether
                        // the page stopped, otherwise the close is vetoed and the window stays
                        // open.
                        m_FileExportProgressPage.ExportCancel();
                        //判断判断导出动作是否终止干净
                        if (m_FileExportProgressPage.CancelExisted)
                        {
                            m_bIsExportProgressShow = false;
                            // A page that finished its work despite the cancel request reports
                            // success instead of the ErCanceled default.
                            if (m_FileExportProgressPage.IsSucceed)
                            {
                                m_EpfEventargs.ExportFinishedResult = ExportResult.ErSucceeded;
                            }
                        }
                        else
                        {
                            // Work is still running, so the window stays open.
                            e.Cancel = true;
                        }
                    }
                    //如果显示为上传文件进度页面
                    if (m_bIsUploadProgressShow)
                    {
                        m_FileUploadProgressPage.UploadCancel();
                        //判断判断导出动作是否终止干净
                        if (m_FileUploadProgressPage.CancelExisted)
                        {
                            m_bIsUploadProgressShow = false;
                            if (m_FileUploadProgressPage.IsSucceed)
                            {
                                m_EpfEventargs.ExportFinishedResult = ExportResult.ErSucceeded;
                            }
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else
                {
                    // User declined to stop, so the window stays open and the work continues.
                    e.Cancel = true;
                }
                // Reset after either branch and the outer error prompt re-enabled, so later errors
                // behave normally again.
                m_IsClickCancel = false;
                // 设置外部导出中显示提示对话框为真
                PbExportManager.IsCanOuterErrorShow = true;
            }
        }

        /// <summary>
        /// 重写父类窗口关闭方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(System.EventArgs e)
        {
            // 取消当前程序的SessionEnding事件处理函数
            Application.Current.SessionEnding -= new SessionEndingCancelEventHandler(Current_SessionEnding);

            // The export page always exists after OnLoaded, so its handlers are detached
            // unconditionally.
            m_FileExportProgressPage.ExportSucceed -= new OnExportSucceedEventHandler(FileExportProgressPage_ExportSucceed);
            m_FileExportProgressPage.ExportError -= new OnExportErrorEventHandler(FileExportProgressPage_ExportError);

            // Guards against a null upload page when export never succeeded.
            if (m_bIsFileExportProgressSucceed)
            {
                m_FileUploadProgressPage.UploadSucceed -= new OnUploadSucceedEventHandler(FileUploadProgressPage_UploadSucceed);
                m_FileUploadProgressPage.UploadError -= new OnUploadErrorEventHandler(FileUploadProgressPage_UploadError);
            }

            // Raised last, after all detaching, so subscribers see the final ExportFinishedResult.
            if (dm != null)
                dm(this, m_EpfEventargs);
        }

        /// <summary>
        /// 点击停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_Stop(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 是否终止导出文件
        /// </summary>
        /// <returns>是否终止导出文件</returns>
        public bool IsStopExportingFile()
        {
            // While stop is disabled the caller is told not to stop, matching OnClosing's veto.
            if (btnStop.IsEnabled == false)
            {
                return false;
            }
            bool result = false;
            // 如果显示为导出进度页面
            if (m_bIsExportProgressShow || m_bIsUploadProgressShow)
            {
                // If OnClosing's prompt is already open, it is destroyed first so only one stop
                // question is shown.
                if (m_IsClickCancel)
                {
                    string title = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                    IntPtr hwndConfirm = PbCore.APIs.FindWindow("#32770", title);
                    if (IntPtr.Zero != hwndConfirm)
                    {
                        //该窗口存在，关闭该窗口
                        PbCore.APIs.DestroyWindow(hwndConfirm);
                    }
                }
                MessageBoxResult msgResult = PbCore.PbMessageBox.ShowFileUploadStopInfo(this);
                if (MessageBoxResult.Yes == msgResult)
                {
                    // Remembered so the close that follows skips the second prompt in OnClosing.
                    m_IsMsgShow = true;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow()
        {
            // BeginInvoke marshals the close onto the window's dispatcher thread, so it can be
            // called from any thread; SystemIdle runs it after pending work.
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ThreadStart(delegate()
            {
                this.Close();
                
            }));
        }

        #endregion PUBLIC interface

        #region PUBLIC Property
        /// <summary>
        /// 导出文件路径
        /// </summary>
        public static string FilePath
        {
            get { return m_strFilePath; }
            set { m_strFilePath = value; }
        }

        /// <summary>
        /// 上传文件路径
        /// </summary>
        public static string UploadFileUrl
        {
            get { return m_UploadFileUrl; }
            set { m_UploadFileUrl = value; }
        }

        #region IExportProgressWindow 成员

        /// <summary>
        /// 对话框对象接口
        /// </summary>
        public System.Windows.Forms.IWin32Window WinForm
        {
            get
            {
                return this;
            }
        }

        public Window WPFWindow
        {
            get
            {
                return this;
            }
        }

        public IntPtr Handle
        {
            get
            {
                // The same native handle serves WinForms owners and the system-menu calls.
                return PbCore.WindowHandleGetter.GetWindowHandle(this);
            }
        }
        /// <summary>
        /// 导出到文件完成
        /// </summary>
        public event ExportProgressFinishedEventHandler ExportFinishedEvent
        {
            // Combines delegates into dm under a lock on this window; OnClosed invokes dm exactly
            // once per close.
            add { lock (this) { dm = dm + value; } }
            remove { lock (this) { dm = dm - value; } }
        }

        #endregion IExportProgressWindow 成员

        #endregion PUBLIC Property
    }
}
