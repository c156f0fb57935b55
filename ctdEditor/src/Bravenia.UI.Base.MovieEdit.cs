/*
 * Lets the user edit the single movie selected in the material list through a modal EditorUI
 * dialog, then pushes the edited cut data to IContentsEditor and refreshes the main window.
 * StartUp disables the main window, caches the movie's chapters when a different movie is picked,
 * shows the dialog and, if changes were saved, applies them. NewProcess_Exited handles the
 * external editor's exit code. On success it reads the returned file through ReadXmlAfterVideoEdit
 * and UpdateAfterVideoEdit. On cancel after a chapter-limit error it restores the cached chapters.
 * SetUIEnableState pairs every disable with an enable and saves and restores keyboard focus across
 * them.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Win32;
using Bravenia.UI.ResourceLoad;
using Temujin.Model;
using Bravenia.Logic;
using System.Text;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.Editor;
namespace Bravenia.UI.Base
{
    /// <summary>
    /// Movie edit properties, including events, method
    /// </summary>
    internal class MovieEdit
    {
        /// <summary>
        /// HKLM subkey that StartUp opens read-only; its value named by ONIMUSHA_EDITOR_KEY holds
        /// the full path of the external editor executable.
        /// </summary>
        private const string ONIMUSHAR_EGISTRY_PATH = @"Software\Sony Corporation\PELVOVAN VP Utilities";
        private const string ONIMUSHA_EDITOR_KEY = "EditorPath";

        /// <summary>
        /// Appended to the user temp directory to form m_VceFilePath, which is both passed in the
        /// editor parameters and read back by ReadXmlAfterVideoEdit.
        /// </summary>
        private const string VCE_TEMP_FILENAME = "vceFile.vce";

        // パラメータのフォーマット
        // Onimusha.exe.configに「/WARNINGCONTROL」という引数を判定するロジックが追加されているので、引数は順番通りにすること
        private const string PARAMETER_FORMAT_CALL_EDITOR = @"""{0}"" ""{1}"" {2} {3} {4}";

        /// <summary>
        /// String resource IDs for the chapter-limit warnings; NewProcess_Exited fills each
        /// message's {0} with one of the M_MAX_CHAPTERNUMBER strings below.
        /// </summary>
        private const string M_MESID_UPPER_CHAPTER_PER_ONE_MOVIE
                                                = "DISC_MSG_UPPER_CHAPTER_PER_ONE_MOVIE";
        private const string M_MESID_UPPER_CHAPTER_PER_ONE_PLAYLIST
                                                = "DISC_MSG_UPPER_CHAPTER_PER_ONE_PLAYLIST";
        private const string M_MESID_UPPER_CHAPTER_PER_ALL_PLAYLIST
                                                = "DISC_MSG_UPPER_CHAPTER_PER_ALL_PLAYLIST";
        private const string M_MESID_UPPER_CHAPTER_PER_ALL_MOVIE
                                                = "DISC_MSG_UPPER_CHAPTER_PER_ALL_MOVIE";
        private const string M_MESID_UPPER_CHAPTER_PER_ALL_MOVIE_PLAYLIST
                                                = "DISC_MSG_UPPER_CHAPTER_PER_ALL_MOVIE_PLAYLIST";

        private const string M_PE_TC_MSG_RSET_THUMBNAIL
                                                = "PE_TC_Msg_Rset-Thumbnail";

        /// <summary>
        /// Limits kept as strings because they are only substituted into message text.
        /// </summary>
        private const string M_MAX_CHAPTERNUMBER_PER_MOVIE
                                                = "98";
        private const string M_MAX_CHAPTERNUMBER_BDJ_PER_PLAYLIST
                                                = "300";
        private const string M_MAX_CHAPTERNUMBER_ALL_PLAYLIST
                                                = "2000";
        private const string M_MAX_CHAPTERNUMBER_ALL_MOVIE
                                                = "3000";
        private const string M_MAX_CHAPTERNUMBER_PER_MOVIE_PLAYLIST
                                                = "98";
        /// <summary>
        /// Exit codes of the editor process: 0 makes NewProcess_Exited apply the results, 2 takes
        /// its cancel branch, and 1 sets m_isEditorUnNormalExit in the wait thread.
        /// </summary>
        private const int    M_EDITOR_OK_EXITCODE = 0;
        private const int    M_EDITOR_UNNORMAL_EXITCODE = 1;
        private const int    M_EDITOR_CANCEL_EXITCODE = 2;

        /// <summary>
        /// Cap on divisions per movie; StartUp subtracts the current chapter count to get
        /// EditorUI.Max_Division_Count.
        /// </summary>
        private const int    MAX_DIVISION = 500;
        /// <summary>
        /// VAIOなりきりスタジオ UI object
        /// </summary>
        private TemujinBaseUI m_TemujinBaseUI = null;

        private System.Windows.Controls.Page m_ContentEditUI = null;

        /// <summary>
        /// MaterialListView表示用オブジェクト
        /// </summary>
        private MaterialListView m_LstView = null;

        /// <summary>
        /// Movie currently being edited; it starts as a new empty instance, so the first StartUp
        /// sees a different reference and takes the change path.
        /// </summary>
        private MediaFileProperty m_ContentEditMediaFileProperty = new MediaFileProperty();

        /// <summary>
        /// ビデオエディタが返却してきたデータを格納するファイルのフルパス
        /// </summary>
        private string m_VceFilePath = null;

        /// <summary>
        /// VAIOなりきりスタジオメイン画面のWindow Handle
        /// </summary>
        private IntPtr m_TemujinBaseUIHandle = IntPtr.Zero;

        /// <summary>
        /// ビデオ編集を行うプロセス
        /// </summary>
        private Process m_NewProcess = null;

        /// <summary>
        /// ビデオ編集プロセスが異常終了したかどうかのフラグ
        /// </summary>
        private bool m_isEditorUnNormalExit = false;

        /// <summary>
        /// Receives UpdateVideoCutInfo with the edited movie and returns a CutOpeError describing
        /// any chapter-limit violation.
        /// </summary>
        private IContentsEditor m_ContentEdit = null;

        /// <summary>
        /// チャプター数が限界値得達しているかどうか
        /// </summary>
        private bool m_isChapterNumberReachLimit = false;

        /// <summary>
        /// Copy of the current movie's chapters taken when that movie became current; the cancel
        /// branch of NewProcess_Exited puts these back after a limit error.
        /// </summary>
        private Collection<Chapter> m_ChapterList = new Collection<Chapter>();

        /// <summary>
        /// リソースローダー
        /// </summary>
        private StringLoader m_StringLoader = new StringLoader();

        /// <summary>
        /// Element that had keyboard focus when the main window was disabled; SetUIEnableState
        /// restores and clears it on re-enable.
        /// </summary>
        private UIElement m_CurrentlyFocuseControl = null;

        /// <summary>
        /// Caption used for every message box this class shows.
        /// </summary>
        private string m_ProjectTitle = "";

        /// <summary>
        /// Win32 call that enables or disables mouse and keyboard input to a window;
        /// SetUIEnableState uses it on the main window's handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
        #region "Public function"

        /// <summary>
        /// The main window handle is read once here, so the window must already have an HWND;
        /// before that WindowInteropHelper returns IntPtr.Zero.
        /// </summary>
        public MovieEdit(TemujinBaseUI mainUI, IContentsEditor contentseditor,
            System.Windows.Controls.Page contentedit, MaterialListView mlsv, string projecttile)
        {
            this.m_TemujinBaseUI = mainUI;
            this.m_TemujinBaseUIHandle = new WindowInteropHelper(this.m_TemujinBaseUI).Handle;
            this.m_LstView = mlsv;
            this.m_ProjectTitle = projecttile;
            this.m_ContentEditUI = contentedit;
            this.m_ContentEdit = contentseditor;
        }

        /// <summary>
        /// Any exception in the body is swallowed and only re-enables the main window.
        /// </summary>
        public void StartUp()
        {
            try
            {
                SetUIEnableState(false);
                #region Perform edit of movie

                // With zero or several items selected there is nothing to edit, so the window is
                // re-enabled and the method returns.
                if (this.m_LstView.SelectedItems.Count != 1)
                {
                    SetUIEnableState(true);
                    return;
                }

                string strOnimushaEditorPath = string.Empty;

                RegistryKey localMachine = Registry.LocalMachine;

                // Open the sub key as a read-only key. 
                RegistryKey regKey
                    = localMachine.OpenSubKey(ONIMUSHAR_EGISTRY_PATH, false);

                // The registry value is read as an object; if it is missing, the path stays empty.
                object objgetvalue = regKey.GetValue(ONIMUSHA_EDITOR_KEY);
                if (objgetvalue != null)
                {
                    strOnimushaEditorPath = objgetvalue.ToString();
                }

                // A missing path or a nonexistent file only re-enables the window here; the method
                // still goes on to the in-process editor below.
                if (string.IsNullOrEmpty(strOnimushaEditorPath))
                {
                    SetUIEnableState(true);
                }
                else
                {
                    FileInfo fi = new FileInfo(strOnimushaEditorPath);
                    if (fi == null)
                    {
                        SetUIEnableState(true);
                    }
                    else if (!fi.Exists)
                    {
                        SetUIEnableState(true);
                    }
                }

                // Path.GetTempPath ends with a directory separator, so plain appending yields a
                // valid file path inside the temp directory.
                StringBuilder path = new StringBuilder();
                path.Append(Path.GetTempPath());
                path.Append(VCE_TEMP_FILENAME);
                this.m_VceFilePath = path.ToString();

                //VAIOなりきりスタジオ画面中央位置情報
                string strMainViewCenterX = Convert.ToString(this.m_TemujinBaseUI.Left
                                                    + this.m_TemujinBaseUI.ActualWidth / 2);
                string strMainViewCenterY = Convert.ToString(this.m_TemujinBaseUI.Top
                                                    + this.m_TemujinBaseUI.ActualHeight / 2);

                // Onimusha.exeの起動パラメータを作成
                string parameter = string.Format(PARAMETER_FORMAT_CALL_EDITOR,
                                                 this.m_VceFilePath, this.m_VceFilePath, m_TemujinBaseUIHandle, strMainViewCenterX, strMainViewCenterY);

                // If the selected item is not a MediaFileProperty, mp is null and mp.Type below
                // throws, which lands in the catch and re-enables the window.
                MediaFileProperty mp = this.m_LstView.SelectedItems[0] as MediaFileProperty;

                ArrayList als = new ArrayList();
                als.Add(mp);
                // チェック追加対応
                if (!m_TemujinBaseUI.CheckContents(als))
                {
                    m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
                }

                // The comparison is by reference. Picking a different movie clears the
                // chapter-limit flag and refreshes the chapter cache, while reopening the same
                // movie keeps the earlier cache.
                bool isChangeResource = true;
                if (this.m_ContentEditMediaFileProperty != null)
                {
                    if (this.m_ContentEditMediaFileProperty != mp)
                    {
                        isChangeResource = true;
                        m_isChapterNumberReachLimit = false;
                    }
                    else
                    {

                        isChangeResource = false;
                    }
                }

               
                if (mp.Type == FileType.Movie)
                {
                    #region display Edit UI
                    if (isChangeResource)
                    {
                        // Replaces the chapter cache with the new movie's chapters and makes it
                        // the current movie, so later edits and restores target it.
                        if (m_ChapterList.Count > 0)
                        {
                            this.m_ChapterList.Clear();
                        }
                        foreach (Chapter item in mp.ChapterList)
                        {
                            this.m_ChapterList.Add(item);
                        }
                        isChangeResource = false;
                        this.m_ContentEditMediaFileProperty = mp;
                    }

                    // Owning the dialog by the main window keeps it above that window; ShowDialog
                    // blocks until the user closes it.
                    EditorUI ui = new EditorUI(mp);
                    SetUIEnableState(false);
                    ui.Owner = m_TemujinBaseUI;
                    // Example: with 10 chapters the limit is 500 - 10 - 1 = 489; with none it is
                    // 500.
                    if(mp.ChapterList.Count != 0)
                        ui.Max_Division_Count = MAX_DIVISION - mp.ChapterList.Count - 1;
                    else
                        ui.Max_Division_Count = MAX_DIVISION - mp.ChapterList.Count;
 
                    ui.ShowDialog();
                    SetUIEnableState(true);
                    // Only a saved edit pushes the cut info, refreshes the file list and
                    // recalculates the title duration through the content edit page.
                    if (ui.SaveChange)
                    {
                        this.m_ContentEdit.UpdateVideoCutInfo(this.m_ContentEditMediaFileProperty);
                        if (this.m_TemujinBaseUI != null)
                        {
                            this.m_TemujinBaseUI.EnableDialog(false);
                            this.m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
                        }
                        IContentEditUI contenteidtui = m_ContentEditUI as IContentEditUI;
                        if (contenteidtui != null)
                        {
                            contenteidtui.TitleDuration();
                        }
                        
                    
                     }           
                    #endregion
                }
                #endregion
            }
            catch
            {
                // Re-enables the main window so a failure never leaves it disabled.
                SetUIEnableState(true);
            }
        }

        /// <summary>
        /// Delegates used to marshal calls onto the main window's dispatcher thread.
        /// </summary>
        private delegate void Updatenewprocess_Exited(object sender, EventArgs e);
        private delegate void dlForModelMode();
        /// <summary>
        /// Waits for the editor process on a separate thread so the UI thread stays responsive.
        /// </summary>
        private void StartModalModeWait()
        {
            Thread th = new Thread(WaitThreadFuncForModelMode);
            th.Start();
        }

        /// <summary>
        /// WaitForExit blocks this worker thread. Exit code 0 clears the abnormal flag, 1 sets it,
        /// and any other code leaves it unchanged. FireForModelMode is then queued on the UI thread
        /// at Send priority.
        /// </summary>
        private void WaitThreadFuncForModelMode()
        {
            if (this.m_NewProcess != null)
            {
                this.m_NewProcess.WaitForExit();
                if (this.m_NewProcess.HasExited)
                {
                    if (m_NewProcess.ExitCode == M_EDITOR_OK_EXITCODE)
                    {
                        m_isEditorUnNormalExit = false;
                    }
                    else if (m_NewProcess.ExitCode == M_EDITOR_UNNORMAL_EXITCODE)
                    {
                        m_isEditorUnNormalExit = true;
                    }
                }

                this.m_TemujinBaseUI.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Send,
                        new dlForModelMode(this.FireForModelMode));
            }
        }

        /// <summary>
        /// Re-enables the main window only when it has a handle and the editor ended with the
        /// abnormal exit code.
        /// </summary>
        private void FireForModelMode()
        {
            WindowInteropHelper wih
                = new WindowInteropHelper(this.m_TemujinBaseUI);

            if (wih.Handle != IntPtr.Zero
                && m_isEditorUnNormalExit)
            {
                ActiveWindow.EnableWindow(wih.Handle, true);
            }
        }

        #endregion


        /// <summary>
        /// Called from the process's thread, it re-posts itself to the UI dispatcher with the same
        /// arguments; all work happens on the UI thread.
        /// </summary>
        void NewProcess_Exited(object sender, EventArgs e)
        {
            try
            {
                //確認メッセージ用文字列
                string strErrMsg = String.Empty;
                if (this.m_TemujinBaseUI.Dispatcher.CheckAccess())
                {
                    if (this.m_NewProcess.ExitCode == M_EDITOR_OK_EXITCODE)
                    {
                        // Results come from the editor's file, not from the cache, so the cache
                        // flag is cleared before applying them.
                        m_ContentEditMediaFileProperty.IsAddChapterFromCache = false;
                        CutOpeError cuterr = UpdateAfterVideoEdit();
                        if (cuterr != CutOpeError.NoError)
                        {
                            switch (cuterr)
                            {
                                case CutOpeError.PlayListOverMoreThan99:
                                    strErrMsg = this.m_StringLoader
                                                    .GetString(M_MESID_UPPER_CHAPTER_PER_ONE_PLAYLIST);
                                    strErrMsg = string.Format(strErrMsg, M_MAX_CHAPTERNUMBER_PER_MOVIE);
                                    this.m_TemujinBaseUI.ShowMessageBox(strErrMsg,
                                        m_ProjectTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                                case CutOpeError.MovieOverMoreThan99:
                                    strErrMsg = this.m_StringLoader
                                                    .GetString(M_MESID_UPPER_CHAPTER_PER_ONE_MOVIE);
                                    strErrMsg = string.Format(strErrMsg, M_MAX_CHAPTERNUMBER_PER_MOVIE);
                                    this.m_TemujinBaseUI.ShowMessageBox(strErrMsg,
                                        m_ProjectTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                                case CutOpeError.AllPlayListOverMoreThan500:
                                    strErrMsg = this.m_StringLoader
                                                    .GetString(M_MESID_UPPER_CHAPTER_PER_ALL_PLAYLIST);
                                    strErrMsg = string.Format(strErrMsg, M_MAX_CHAPTERNUMBER_ALL_PLAYLIST);
                                    this.m_TemujinBaseUI.ShowMessageBox(strErrMsg,
                                        m_ProjectTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                                case CutOpeError.AllMovieOverMoreThan1000:
                                    strErrMsg = this.m_StringLoader
                                                    .GetString(M_MESID_UPPER_CHAPTER_PER_ALL_MOVIE);
                                    strErrMsg = string.Format(strErrMsg, M_MAX_CHAPTERNUMBER_ALL_MOVIE);
                                    this.m_TemujinBaseUI.ShowMessageBox(strErrMsg,
                                        m_ProjectTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                                case CutOpeError.MovieAndPlayListOverMoreThan99:
                                    strErrMsg = this.m_StringLoader
                                                    .GetString(M_MESID_UPPER_CHAPTER_PER_ALL_MOVIE_PLAYLIST);
                                    strErrMsg = string.Format(strErrMsg, M_MAX_CHAPTERNUMBER_PER_MOVIE_PLAYLIST);
                                    this.m_TemujinBaseUI.ShowMessageBox(strErrMsg,
                                        m_ProjectTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                            }
                            // Setting the flag before StartUp makes a later cancel restore the
                            // cached chapters. StartUp sees the same movie, so the cache is kept,
                            // and its modal dialog runs before the thumbnail message below.
                            m_isChapterNumberReachLimit = true;
                            StartUp();
                        }
                        strErrMsg = this.m_StringLoader
                                                    .GetString(M_PE_TC_MSG_RSET_THUMBNAIL);
                        this.m_TemujinBaseUI.ShowMessageBox(strErrMsg,
                                        m_ProjectTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                        SetUIEnableState(true);
                    }
                    else if (m_NewProcess.ExitCode == M_EDITOR_CANCEL_EXITCODE)
                    {
                        // After a limit error, cancelling puts the cached chapters back and marks
                        // them as restored, so UpdateAfterVideoEdit applies them without reading
                        // the editor's file.
                        if (m_isChapterNumberReachLimit)
                        {
                            m_ContentEditMediaFileProperty.AddChapter(this.m_ChapterList);
                            m_ContentEditMediaFileProperty.IsAddChapterFromCache = true;

                            m_IsDataRestored = true;
                            UpdateAfterVideoEdit();
                        }
                        else
                        {
                            m_ContentEditMediaFileProperty.IsAddChapterFromCache = false;
                        }
                        // The limit state is cleared on every cancel, so it lasts for only one
                        // retry.
                        m_isChapterNumberReachLimit = false;
                        SetUIEnableState(true);
                    }

                }
                else
                {
                    // Send is the highest dispatcher priority, so the handler runs ahead of other
                    // queued UI work.
                    this.m_TemujinBaseUI.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Send,
                            new Updatenewprocess_Exited(this.NewProcess_Exited), sender, e);
                }
            }
            catch
            {
                SetUIEnableState(true);
            }
        }

        /// <summary>
        /// Does nothing if the editor left no file. Otherwise XmlFileReader updates the current
        /// movie from it. StartUp must have set m_VceFilePath first, because FileInfo rejects a
        /// null path.
        /// </summary>
        public void ReadXmlAfterVideoEdit()
        {
            FileInfo fi = new FileInfo(this.m_VceFilePath);
            if (!fi.Exists)
            {
                return;
            }

            XmlFileReader xmlFileReader = new XmlFileReader();
            xmlFileReader.GetMediaFileInfo(this.m_ContentEditMediaFileProperty, this.m_VceFilePath);
        }

        /// <summary>
        /// One-shot flag: set by the cancel branch and cleared by the next UpdateAfterVideoEdit.
        /// </summary>
        private bool m_IsDataRestored = false;
        /// <summary>
        /// Applies the current movie to IContentsEditor, refreshes the main window and title
        /// duration, and returns the resulting CutOpeError.
        /// </summary>
        private CutOpeError UpdateAfterVideoEdit()
        {
            if (!m_IsDataRestored)
            {
                ReadXmlAfterVideoEdit();
            }
            else
            {
                m_IsDataRestored = false;
            }
            CutOpeError cuterr = m_ContentEdit.UpdateVideoCutInfo(this.m_ContentEditMediaFileProperty);
            if (this.m_TemujinBaseUI != null)
            {
                this.m_TemujinBaseUI.EnableDialog(false);
                this.m_TemujinBaseUI.UpdateUIAfterAddOrRemoveFile(true, true);
            }
            IContentEditUI contenteidtui = m_ContentEditUI as IContentEditUI;
            if (contenteidtui != null)
            {
                contenteidtui.TitleDuration();
            }
            return cuterr;
        }

        /// <summary>
        /// Disabling saves the focused element only if none is saved yet, so repeated disables keep
        /// the first one; enabling restores it and clears it. Drag and drop onto the content edit
        /// page follows the same state.
        /// </summary>
        private void SetUIEnableState(bool newState)
        {
            if (newState)
            {
                EnableWindow(new System.Windows.Interop.WindowInteropHelper(m_TemujinBaseUI).Handle, newState);
                if (m_CurrentlyFocuseControl != null)
                {
                    Keyboard.Focus(m_CurrentlyFocuseControl);
                    m_CurrentlyFocuseControl = null;
                }
            }
            else
            {
                if (m_CurrentlyFocuseControl == null)
                {
                    m_CurrentlyFocuseControl = Keyboard.FocusedElement as UIElement;
                }
                EnableWindow(new System.Windows.Interop.WindowInteropHelper(m_TemujinBaseUI).Handle, newState);
            }

            m_ContentEditUI.AllowDrop = newState;
        }
    }
}
