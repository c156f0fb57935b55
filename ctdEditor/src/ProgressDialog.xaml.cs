/*
 * Shows progress for adding files or reading a project. Worker code reports through SetMaxValue,
 * HandledFileNum and NotifyProgressValue, and the window updates its bar, its count text and the
 * taskbar button on the UI thread. Cross-thread updates are posted through the Dispatcher, with a
 * mutex over the counters. SetMaxValue and NotifyProgressValue block their caller on a
 * manual-reset event until the UI has applied the value. Closing is refused until SettingDigClose
 * or a confirmed add-file cancel allows it. The cancel button and a hooked window message both
 * lead to OnCancel, which runs a start, commit or decommit sequence on the contents editor and,
 * for project reads, pauses the reader thread.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Bravenia.Logic;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Logic.PMBPlayList;
using System.Threading;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeControls;
using System.Windows.Shell;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// ProgressDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressDialog : Window, Bravenia.Model.ProgressInfo, IReadProjectCallBack
    {
        /* string Resource Id */
        private const string ID_FORMAT            = "D_PRG_ADDCNT_STR_4";
        /// <summary>
        /// OnLoaded picks the add-file or the read-project set of title, message and button IDs
        /// according to TypeOfDialog.
        /// </summary>
        private const string ID_TITLE_ADDFILE     = "D_PRG_ADDCNT_STR_2";
        private const string ID_TITLE_READPROJECT = "D_PRG_IMPORT_PJ_STR_2";
        private const string ID_TEXT_ADDFILE      = "D_PRG_ADDCNT_STR_1";
        private const string ID_TEXT_READPROJECT  = "D_PRG_IMPORT_PJ_STR_1";

        private const string ID_BUTTON_ADDFILE      = "D_PRG_ADDCNT_STR_6";
        private const string ID_BUTTON_READPROJECT  = "D_PRG_IMPORT_PJ_STR_5";

        /// <summary>
        /// Both are used for the cancel confirmation box. The title loads in the constructor, the
        /// alarm text only for add-file dialogs.
        /// </summary>
        private const string ID_APP_TITLE    = "DISC_COMMON_TITLEBAR_NAME";
        private const string ID_CANCEL_ALARM = "DISC_MSG_CONFIRM_ABORTING_IMPORT_CONTENTS";
        #region private field
        /// <summary>
        /// Manual-reset gate for the blocking calls: they Reset it and wait, and the UI-thread work
        /// Sets it when done. It stays set afterwards, so a wait without a prior Reset returns at
        /// once.
        /// </summary>
        private EventWaitHandle  m_CallBackControlEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Guards m_NewValue and m_CurrentValue between HandledFileNumInThread and the UI-thread
        /// RefreshProgess.
        /// </summary>
        private Mutex            m_ChangeValueMutex = new Mutex();

        /// <summary>
        /// Default format, kept by read-project dialogs. For example, values 3 and 10 give "3/10".
        /// </summary>
        private string m_ProgressFormat = "{0}/{1}";
        private string m_AppCommonTitle = string.Empty;
        private string m_AlarmMessage   = string.Empty;

        private System.Windows.Interop.HwndSource hwndSrc;
        private System.Windows.Interop.HwndSourceHook hWndSrcHook;
        private bool m_isProjectOpened;
        /// <summary>
        /// m_NewValue is the reported total and m_CurrentValue the total last drawn by
        /// RefreshProgess. When the two are equal, no refresh is pending.
        /// </summary>
        private int m_MaxValue         = 0;
        private int m_CurrentValue     = 0;
        private int m_NewValue         = 0;
        /// <summary>
        /// While the cancel confirmation is up, new counts are stored but not drawn, and
        /// m_hasChangeToUpdate records that a draw is owed.
        /// </summary>
        private bool m_IsShowCancelMessage = false; ///< ロック中かどうか
        private bool m_hasChangeToUpdate   = false; ///< 更新する必要があるかどうか
        private bool m_AllowClose    = false;

        /// <summary>
        /// Set on load and cleared on close. File-count reports that arrive outside that span are
        /// dropped.
        /// </summary>
        private bool m_IsShowing     = false;
        private bool m_ISCancel      = false;

        private ProgressType                                                    m_TypeOfDialog; 
        private StringLoader                                                    m_StringLoader;

        private IContentsEditor                                                 m_ContentsEditor;
        private Bravenia.Logic.ProjectManagement.IProjectManager                 m_ProjectManager;
        private ProjectType                                                     m_TargetProjectType = ProjectType.UnknownType;
        private Bravenia.Logic.PMBPlayList.IPlayList                             m_PMBPlayList;

        /// <summary>
        /// OnCancel suspends this thread while the cancel is decided and resumes it afterwards.
        /// </summary>
        private Thread                                                          m_ReadProjectThread;
        #endregion

        /// <summary>
        /// Only the application title loads here. The other strings wait for OnLoaded, when
        /// TypeOfDialog is known.
        /// </summary>
        public ProgressDialog()
        {
            this.InitializeComponent();
            m_StringLoader   = new StringLoader();
            m_AppCommonTitle = m_StringLoader.GetString(ID_APP_TITLE);
        }

        #region Window Event
        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (!m_AllowClose)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Clears the flag so later file-count reports are dropped, then removes the taskbar
        /// progress indicator.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            this.m_IsShowing = false;
            Taskbar.Instance.SetProgressState(taskbarWindowHandle, TaskbarButtonProgressState.NoProgress);
        }

        /// <summary>
    /// override OnLoaded event
    /// </summary>
    /// <param name="sender">OnLoaded event owner</param>
    /// <param name="e">事件参数</param>
    private void OnLoaded(object sender, EventArgs e)
    {
      // Climbs to the outermost owner, whose handle is used for every later taskbar progress call.
      Window topWindow = this;
      while (topWindow.Owner != null)
      {
        topWindow = topWindow.Owner;
      }
      taskbarWindowHandle = new System.Windows.Interop.WindowInteropHelper(topWindow).Handle;
      Taskbar.Instance.SetProgressState(taskbarWindowHandle, TaskbarButtonProgressState.Normal);

            // hook message ,捕捉关闭
            this.hwndSrc = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            this.hWndSrcHook = new System.Windows.Interop.HwndSourceHook(WndProc);
            // Hooks the window procedure so WndProc sees this window's messages; file-count
            // reports are accepted only from the next line on.
            hwndSrc.AddHook(this.hWndSrcHook);
            this.m_IsShowing = true;
            // Reads TypeOfDialog, so it must be set before the window loads. Read-project dialogs
            // hide the count text and load no alarm, because their cancel shows no message box.
            // Unknown types are treated as add-file.
            switch (this.m_TypeOfDialog)
            {
                case ProgressType.AddFile:
                    m_ProgressFormat = m_StringLoader.GetString(ID_FORMAT);
                    m_AlarmMessage = m_StringLoader.GetString(ID_CANCEL_ALARM);
                    this.Title = m_StringLoader.GetString(ID_TITLE_ADDFILE);
                    this.txtMessageTitle.Text = m_StringLoader.GetString(ID_TEXT_ADDFILE);
                    this.atxtCancel.Text = m_StringLoader.GetString(ID_BUTTON_ADDFILE);
                    break;
                case ProgressType.ReadProject:
                    this.txtProgress.Visibility = Visibility.Hidden;
                    this.Title = m_StringLoader.GetString(ID_TITLE_READPROJECT);
                    this.txtMessageTitle.Text = m_StringLoader.GetString(ID_TEXT_READPROJECT);
                    this.atxtCancel.Text = m_StringLoader.GetString(ID_BUTTON_READPROJECT);
                    break;
                default:
                    m_ProgressFormat = m_StringLoader.GetString(ID_FORMAT);
                    m_AlarmMessage = m_StringLoader.GetString(ID_CANCEL_ALARM);
                    this.Title = m_StringLoader.GetString(ID_TITLE_ADDFILE);
                    this.txtMessageTitle.Text = m_StringLoader.GetString(ID_TEXT_ADDFILE);
                    this.atxtCancel.Text = m_StringLoader.GetString(ID_BUTTON_ADDFILE);
                    break;
            }
        }

        public bool IsProjectOpened
        {
            get
            {
                return m_isProjectOpened;
            }
            set
            {
                m_isProjectOpened = value;
            }
        }

        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            // Only this one message and wParam pair is acted on, and only while IsProjectOpened is
            // true; it runs the same cancel path as the button. handled is never set and zero is
            // returned, so the window still processes every message.
            if (msg == 274 && (int)wParam == 61536)
            {
                if (m_isProjectOpened)
                {
                OnCancel();
                }
            }
            return new IntPtr(0);
        }
        #endregion

        /// <summary>
        /// 计算前置处理的文件个数
        /// </summary>
        /// <param name="number">处理的文件个数</param>
        public void HandledFileNum(int number)
        {
            // Takes the mutex-guarded path, which posts drawing to the UI thread.
            HandledFileNumInThread(number);
        }

        // 主线程中处理
        private void HandledFileNumNormal(int number)
        {
            if (this.m_IsShowing == false)
            {
                return;
            }

            if (number < 1)
            {
                return;
            }

            // Adds without the mutex and draws directly, unlike HandledFileNumInThread.
            this.m_NewValue += number;

            if (m_IsShowCancelMessage)
            {
                m_hasChangeToUpdate = true;
                return;
            }

            RefreshProgessNormal();
        }

        // 新创建的线程中处理
        private delegate void UpdateRefreshProgess();
        /// <summary>
        /// Reports before load or after close, and counts below 1, are dropped without touching the
        /// counters.
        /// </summary>
        private void HandledFileNumInThread(int number)
        {
            if (this.m_IsShowing == false)
            {
                return;
            }

            if (number < 1)
            {
                return;
            }

            // A refresh is posted only when none is pending. For example, with current 5 and new
            // 5, adding 1 gives new 6 and posts a refresh; adding 2 before that refresh runs sees
            // 5 ≠ 6 and posts nothing, and the one refresh draws 8. The check and the add share
            // one mutex hold.
            bool mustUpdate = false;
            this.m_ChangeValueMutex.WaitOne();
            if (m_CurrentValue == m_NewValue)
            {
                mustUpdate = true; ///< 不更新的话不会产生update event
            }
            this.m_NewValue += number;
            this.m_ChangeValueMutex.ReleaseMutex();


            // The count is kept; OnCancel draws it if the user declines the cancel.
            if (m_IsShowCancelMessage)
            {
                m_hasChangeToUpdate = true;
                return;
            }

            if (mustUpdate)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateRefreshProgess(this.RefreshProgess));
            }
        }

        private delegate bool UpdateSetMaxValueForPrb(int maxValue);
        /// <summary>
        /// 设置进度条最大值
        /// </summary>
        /// <param name="maxValue">设置プログレスバーの最大值</param>
        /// <see cref="UpdateSetMaxValueForPrb" />
        public bool SetMaxValueForPrb(int maxValue)
        {
            bool retValue = false;
            // A maximum below 1 becomes 0 and returns false; otherwise it is stored and returns
            // true. In both cases the text resets to zero of the new maximum, for example "0/12",
            // and the waiting SetMaxValue caller is released.
            if (maxValue < 1)
            {
                m_MaxValue = 0;
                prbAddFile.Maximum = 0;
            }
            else
            {
                m_MaxValue         = maxValue;
                prbAddFile.Maximum = maxValue;
                retValue = true;
            }
            this.txtProgress.Text = string.Format(m_ProgressFormat, 0, this.prbAddFile.Maximum.ToString());

            // set event
            m_CallBackControlEvent.Set();
            return retValue;
        }
        /// <summary>
        /// OnCancel does nothing while this is unset.
        /// </summary>
        public void SetLogicInterface(IContentsEditor contentsEditor)
        {
            this.m_ContentsEditor = contentsEditor;
        }

        /// <summary>
        /// Blocks until the UI thread has applied the maximum. The Reset comes before the post, so
        /// a leftover Set cannot release the wait early. Called on the UI thread itself, the wait
        /// would block the dispatcher that the posted call needs.
        /// </summary>
        public void SetMaxValue(int maxValue)
        {
            this.m_CallBackControlEvent.Reset();
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateSetMaxValueForPrb(this.SetMaxValueForPrb), maxValue);
            m_CallBackControlEvent.WaitOne();
        }

        /// <summary>
        /// Percent mode: the maximum becomes 100 and the value is replaced, not added. For example,
        /// 37 shows "37/100". 130 is above the maximum, so the bar is left as it was, but the wait
        /// is still released.
        /// </summary>
        public void NotifyProgressValue(int progress)
        {
            m_MaxValue = 100;
            m_NewValue = progress;
            this.m_CallBackControlEvent.Reset();
            RefreshProgess();
            m_CallBackControlEvent.WaitOne();
        }
        /// <summary>
        /// 刷新进度条
        /// </summary>
        private void RefreshProgess()
        {
            // Off the UI thread, this re-posts itself at Send priority and returns.
            if ( this.Dispatcher.CheckAccess() )
            {
                this.m_ChangeValueMutex.WaitOne();
                // Values above the maximum are not drawn, and m_CurrentValue keeps its old value.
                if (m_NewValue <= m_MaxValue)
                {
                    m_CurrentValue = m_NewValue;
                    prbAddFile.Value = m_CurrentValue;
                    txtProgress.Text = string.Format(m_ProgressFormat, m_CurrentValue, m_MaxValue);
                    if (this.m_IsShowing)
                    {
                        Taskbar.Instance.SetProgressValue(taskbarWindowHandle, m_CurrentValue, m_MaxValue);
                    }
                }
            
                this.m_ChangeValueMutex.ReleaseMutex();

                
                // Set after the mutex is released and outside the range check, so a waiting caller
                // is released on every UI-thread pass.
                this.m_CallBackControlEvent.Set();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateRefreshProgess(this.RefreshProgess));
            }
        }

        /// <summary>
        /// 主线程中刷新进度条
        /// </summary>
        private void RefreshProgessNormal()
        {
            if (m_NewValue <= m_MaxValue)
            {
                prbAddFile.Value = m_NewValue;
                txtProgress.Text = string.Format(m_ProgressFormat, m_NewValue, m_MaxValue);
                if (this.m_IsShowing)
                {
                    Taskbar.Instance.SetProgressValue(taskbarWindowHandle, m_CurrentValue, m_MaxValue);
                }
            }
        }

        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Nothing happens unless SetLogicInterface was called. Any exception in the sequence is
        /// caught and dropped.
        /// </summary>
        private void OnCancel()
        {
            try
            {
                if (null != m_ContentsEditor && m_ContentsEditor != null)
                {
                    if (m_TypeOfDialog == ProgressType.ReadProject)
                    {
                        if (m_ReadProjectThread != null)
                        {
                            // Suspended first so the reader stays paused while the cancel is
                            // decided.
                            m_ReadProjectThread.Suspend();
                        }
                    }
                    // Starts the cancel on the contents editor. It ends with Commit on Yes or
                    // Decommit on No.
                    m_ContentsEditor.CancelAddingFileOperation(Bravenia.Model.CancleOperation.CancelAddingFileStart);
                    // Stops file-count reports from drawing and pauses the taskbar indicator while
                    // the question is open.
                    this.m_IsShowCancelMessage = true;
                    Taskbar.Instance.SetProgressState(taskbarWindowHandle, 
                          TaskbarButtonProgressState.Paused);

                    // Read-project cancels skip the question and count as Yes. Only add-file
                    // dialogs ask, and they block until answered.
                    MessageBoxResult result = MessageBoxResult.Yes;

                    if (this.m_TypeOfDialog == ProgressType.AddFile)
                    {
                        result = MessageBox.Show(m_AlarmMessage, m_AppCommonTitle, MessageBoxButton.YesNo, MessageBoxImage.None);
                    }

                    this.m_IsShowCancelMessage = false;

                    // On Yes, records the cancel and flags the reader: the PMB playlist when the
                    // target type is PMB, otherwise the project manager, so that one must have
                    // been set. Then it commits.
                    if (result == MessageBoxResult.Yes) // have pressed Yes button 
                    {
                        this.m_ISCancel = true;
                        if (this.m_TypeOfDialog == ProgressType.ReadProject)
                        {
                            if (m_TargetProjectType == ProjectType.PMB)
                            {
                                this.m_PMBPlayList.SetIsCancel(true);
                            }
                            else
                            {
                                this.m_ProjectManager.SetReadState(true);
                            }
                        }
                        this.m_ContentsEditor.CancelAddingFileOperation(Bravenia.Model.CancleOperation.CancelAddingFileCommit);

                        // A project read is resumed and the cancel button is disabled, and the
                        // dialog stays open until SettingDigClose allows closing. An add-file
                        // dialog allows closing and closes at once.
                        if (this.m_TypeOfDialog == ProgressType.ReadProject)
                        {
                            if (m_ReadProjectThread != null)
                            {
                                m_ReadProjectThread.Resume();
                            }
                            this.btnCancel.IsEnabled = false;
                        }
                        else
                        {
                            this.m_AllowClose = true;
                            this.Close();
                        }
                    }
                    else
                    {
                        // On No, restores the taskbar, draws any count held back, clears the
                        // reader flags, decommits and resumes the reader.
                        Taskbar.Instance.SetProgressState(taskbarWindowHandle, 
                          TaskbarButtonProgressState.Normal);

                        this.m_ISCancel = false;
                        if (m_hasChangeToUpdate)
                        {
                            this.RefreshProgess();
                            m_hasChangeToUpdate = false;
                        }
                        if (this.m_TypeOfDialog == ProgressType.ReadProject)
                        {
                            if (m_TargetProjectType == ProjectType.PMB)
                            {
                                this.m_PMBPlayList.SetIsCancel(false);
                            }
                            else
                            {
                                this.m_ProjectManager.SetReadState(false);
                            }
                            
                        }
                        this.m_ContentsEditor.CancelAddingFileOperation(Bravenia.Model.CancleOperation.CancelAddingFileDecommit);

                        if (this.m_TypeOfDialog == ProgressType.ReadProject)
                        {
                            if (m_ReadProjectThread != null)
                            {
                                m_ReadProjectThread.Resume();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #region Public Method
        /// <summary>
        /// ダイアログを閉じてよい状態にするための設定を行う。
        /// ※バックグラウンド処理完了時にダイアログを閉じる時に使用
        /// </summary>
        /// <param name="sign">可否</param>
        public void SettingDigClose(bool sign)
        {
            // Lets OnClosing accept the next close; passing false blocks closing again.
            this.m_AllowClose = sign;
        }

        public void SetReadProjectThread(Thread readProjectThread)
        {
            m_ReadProjectThread = readProjectThread;
        }
        public void SetProjectManager(Bravenia.Logic.ProjectManagement.IProjectManager projectManager)
        {
            m_ProjectManager = projectManager;
        }

        /// <summary>
        /// ロード対象プロジェクトタイプを設定（キャンセル時の分岐に使用）
        /// </summary>
        public ProjectType TargetProjectType
        {
            // Chooses between the PMB playlist and the project manager when a project read is
            // cancelled.
            set { m_TargetProjectType = value; }
        }
        #endregion

        #region Porperty
        public bool IsShowing
        {
            get
            {
                return this.m_IsShowing;
            }
        }
        public bool IsAllowClose
        {
            get
            {
                return this.m_AllowClose;
            }
        }
        public bool ISCancel
        {
            get
            {
                return this.m_ISCancel;
            }
        }
        /// <summary>
        /// OnLoaded and OnCancel read this, so set it before the window is shown.
        /// </summary>
        public ProgressType TypeOfDialog
        {
            get { return m_TypeOfDialog; }
            set { m_TypeOfDialog = value; }
        }
        #endregion

        public void SetPMBPlayList(Bravenia.Logic.PMBPlayList.IPlayList playList)
        {
            m_PMBPlayList = playList;
        }

        /// <summary>
        /// Zero until OnLoaded sets it; OnClosed and OnCancel pass it to the taskbar.
        /// </summary>
        private IntPtr taskbarWindowHandle = IntPtr.Zero;
    }
}
