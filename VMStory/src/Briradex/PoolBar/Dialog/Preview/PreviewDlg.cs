/*
 * Hosts the preview window, which plays either the live project timeline or a quick-export MP4 and
 * routes menu commands to project, material, title, export, quality and help actions. Menu and
 * transport events from Menuer, Ctrler and Player are wired in OnLoad, commander events in the
 * constructor, and most handlers wrap a modal child dialog between setting and clearing
 * m_HasChildDialogShowing. Whether a quick-export MP4 is loaded is tracked only by
 * m_tempMp4FilePath being non-empty, and m_timeLineTotalFrames keeps the timeline's frame count so
 * positions can be mapped between the MP4 and the timeline. Closing runs in two stages.
 * Window_Closing may cancel the close using the SessionEnding result or the commander's closing
 * handler, and OnClosed then releases the player, deletes the temporary folder and unhooks events.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using PbCore;
using Briradex.PoolBar.Area.Preview;
using Briradex.PoolBar.State;
using Poolbar.DataSource.TemplateData;

namespace Briradex.PoolBar.Dialog.Preview
{
    /// <summary>
    /// PreviewDlg.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewDlg : Window , IMessageBoxParent, System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// Builds the quick-export path from folder, GUID name and extension, for example
        /// &lt;temp&gt;VMSSimpleExport plus a GUID gives
        /// &lt;temp&gt;VMSSimpleExport\&lt;guid&gt;.mp4. The backslash is added here because the
        /// folder string has no trailing separator.
        /// </summary>
        const string TEMP_MP4_FORMAT = "{0}\\{1}{2}";

        const string MP4_EXTEND_NAME = ".mp4";

        /// <summary>
        /// Zero is the marker for "timeline frame count not captured". A timeline whose own count
        /// is zero looks the same, so it would be read again on the next successful export.
        /// </summary>
        const ulong INVALID_FRAME = 0;

        /// <summary>
        /// windows key.
        /// </summary>
        const string PREV_KEY = "M_PREV_KEY";

        /// <summary>
        /// Error code compared in PbPelvovanUpdateManager_OccurErrored. A launch command closes the
        /// window only when it reports this value.
        /// </summary>
        private const short OPER_SUCCEED = 0;

        /// <summary>
        /// Template category identifier that OnEditTitleContent compares with the current
        /// template's CategoryId before it opens the title editor.
        /// </summary>
        const string DISC_GUID = "3D5413E3-EFC4-4c1c-84C4-B1A2B993342E";

        /// <summary>
        /// Sub-folder name under the user temp path that holds quick-export MP4 files.
        /// CreateTempEasyExportFolder recreates it and DeleteTempEasyFolder removes it with all its
        /// contents.
        /// </summary>
        const string TEMP_FOLDER = "VMSSimpleExport";

        /// <summary>
        /// Bit mask tested against PBEnvironment.HiddenMessage. HiddenMessage 6 gives 6 &amp; 4 =
        /// 4, so the preview quality notice is suppressed, while 3 gives 0 and the notice may still
        /// show.
        /// </summary>
        const int HIDDEN_MESSAGE_PREVIEW_QUALITY_NOTICE = 4;

        /// <summary>
        /// Passed to Thread.Sleep. Zero gives up the rest of the current time slice without a timed
        /// wait.
        /// </summary>
        const int SLEEP_ZERO = 0;

        /// <summary>
        /// Argument for Ctrler.SetStatus, passed when playback starts or resumes, such as after a
        /// timeline rebuild or a successful quick export.
        /// </summary>
        const int SET_PLAY = 1;

        /// <summary>
        /// Argument for Ctrler.SetStatus, passed when preview ends or the player signals the button
        /// visibility change. The PauseReload helpers pass the literal 0, which is the same value.
        /// </summary>
        const int SET_PAUSE = 0;

        /// <summary>
        /// The help reference.
        /// </summary>
        ICHMHelp m_help;

        /// <summary>
        /// The export progress dialog.
        /// </summary>
        PbControls.MP4ExportProgress m_progress;

        /// <summary>
        /// Path of the MP4 loaded after a successful quick export. Empty means the player shows the
        /// timeline. The material, title and delete paths all branch on whether this is empty.
        /// </summary>
        string m_tempMp4FilePath = string.Empty;

        /// <summary>
        /// Is export MP4 error.
        /// </summary>
        bool m_IsExportMP4Error;

        /// <summary>
        /// TempPlayStatus.
        /// </summary>
        PlayStatus m_tempPlayStatus;

        /// <summary>
        /// Total frames.
        /// </summary>
        ulong m_timeLineTotalFrames;

        /// <summary>
        /// has child dialog showing.
        /// </summary>
        bool m_HasChildDialogShowing;

        //the dialog result.
        MessageBoxResult m_Ret;

        /// <summary>
        /// is closing handling executed.
        /// </summary>
        bool m_IsExecuteClosing;

        /// <summary>
        /// last focused element.
        /// </summary>
        UIElement m_LastFocusedElement;

        /// <summary>
        /// dialog initialize.
        /// </summary>
        public PreviewDlg()
        {
            // Commander events are hooked here, before the window loads, and unhooked in OnClosed.
            // Player and menu events are hooked later, in OnLoad.
            InitializeComponent();
            // Zero marks the timeline frame count as not yet captured. It is filled in on a
            // successful quick export and cleared when the temporary MP4 is dropped.
            m_timeLineTotalFrames = INVALID_FRAME;
            WindowConfigure.RegisteConfigure(this, new PreveiwDlgWindowConfigureObject());

            //regist events.
            RegistCommanderEvent();
            PositonItemContainer.Register(this, ItemLifetime.LIFETIME_SUBWIN);
            // PREV_KEY links the WndWaitHook registration, the player's WinKey and the GetWaitHook
            // lookup in ResponseShortcut, so all three must use the same key.
            WndWaitHook.RegisteWindow(this, PREV_KEY);
            Player.WinKey = PREV_KEY;
            // Closing handling starts enabled. The quit branch of
            // PbPelvovanUpdateManager_OccurErrored turns it off for one close, and Window_Closing
            // turns it back on.
            m_IsExecuteClosing = true;
        }

        /// <summary>
        /// make file name.
        /// </summary>
        private string MakFileName
        {
            get
            {
                // Each read yields a new GUID, so every export gets a distinct file name.
                // Guid.ToString() gives 32 hex digits in hyphenated groups, 36 characters in all.
                Guid file = new Guid();
                file = Guid.NewGuid();
                return file.ToString();
            }
        }

        /// <summary>
        /// Gets Handler.
        /// </summary>
        public IntPtr Hwnd
        {
            get
            {
                // Looked up on each read. The handle is passed as owner or caller to save dialogs,
                // the progress window, help and SaveProject.
                return WindowHandleGetter.GetWindowHandle(this);
            }
        }

        /// <summary>
        /// Gets Hwnd.
        /// </summary>
        public IntPtr Handle
        {
            // Together with WinForm and WPFWindow, this lets the window act as an IWin32Window
            // owner and as an IMessageBoxParent for message boxes.
            get { return Hwnd; }
        }

        /// <summary>
        /// Gets WinForm.
        /// </summary>
        public System.Windows.Forms.IWin32Window WinForm
        {
            get { return this; }
        }

        /// <summary>
        /// gets this window.
        /// </summary>
        public System.Windows.Window WPFWindow
        {
            get { return this; }
        }

        /// <summary>
        /// gets or sets has child dialog showing.
        /// </summary>
        public bool HasChildDialogShowing
        {
            // Set to true around each child dialog or external launch in this class, and set back
            // to false after that call returns.
            get { return m_HasChildDialogShowing; }

            set { m_HasChildDialogShowing = value; }
        }

        /// <summary>
        /// True unless the notice bit is set in HiddenMessage. PlayerPreviewStart combines it with
        /// the project's once-shown flag.
        /// </summary>
        private bool IsShowPreviewMessageBox
        {
            get
            {
                bool isShowPreviewMessageBox = true;
                if ((HIDDEN_MESSAGE_PREVIEW_QUALITY_NOTICE == (PBEnvironment.HiddenMessage & HIDDEN_MESSAGE_PREVIEW_QUALITY_NOTICE)))
                {
                    isShowPreviewMessageBox = false;
                }
                return isShowPreviewMessageBox;
            }
        }

        /// <summary>
        /// OnClosed.
        /// </summary>
        /// <param name="e">invalid parameter.</param>
        protected override void OnClosed(EventArgs e)
        {
            //releases timeline.
            Player.ReleaseTimeline();

            //prepares for exiting.
            DeleteTempEasyFolder();
            // asClose is set only for closes that StateManager did not start.
            // isClosedByStateManager tells the two kinds of close apart.
            if (!StateManager.isClosedByStateManager(this))
            {
                StateManager.SetState(AppState.asClose);
            }
            //unregist events.
            UnRegistCommanderEvent();

            //unRegist HwndMessageHook.
            WndWaitHook.UnRegisteWindow(PREV_KEY);

            // Removes the SessionEnding handler added in OnLoad. The new delegate matches the
            // added one because delegate equality compares the target instance and the method.
            Application.Current.SessionEnding -= new SessionEndingCancelEventHandler(Current_SessionEnding);

            // Resets the MainPrevFlag that OnLoad set to true.
            Briradex.PoolBar.Area.WinTitleWithProjectName.MainPrevFlag = false;
            //invokes the parent's onClosed method.
            base.OnClosed(e);
        }

        /// <summary>
        /// on key down.
        /// </summary>
        /// <param name="e">KeyEventArgs.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The two key checks are independent. F1 opens the timeline help page through the same
            // handler as the Help menu, and Escape starts the normal closing sequence, which
            // Window_Closing can still cancel.
            if (e.Key == System.Windows.Input.Key.F1)
            {
                OnOpenHelp(null, null);
            }
            if (e.Key == System.Windows.Input.Key.Escape)
            { 
                Close(); 
            }
                

            // The base handler runs after the custom keys, so other key processing in the window
            // still happens.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// on open project.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnOpenProject(object sender, RoutedEventArgs e)
        {
            // Keyboard focus leaves the menu before the open dialog appears, returning to the last
            // recorded non-menu element.
            ReleaseMenuItemFocuse();
            // Send ProjectOpen command.
            PbApplication.AppManager.CurrentApp.Commander.SelectAndLoadProjectFile(this);
            // Yields the thread once after the load command and before the new project's material
            // count is read.
            System.Threading.Thread.Sleep(SLEEP_ZERO);

            // BGM and template menu items are enabled only when the project has at least one
            // material, so a count of 0 disables them. OnLoad and OnChangeMaterial use the same
            // rule.
            if (PbProjectMgr.CurrentProject.MaterialNum == 0)
            {
                Menuer.SetBGMandTemplateEnable(false);
            }
            else
            {
                Menuer.SetBGMandTemplateEnable(true);
            }
        }

        /// <summary>
        /// on about.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnOpenAbout(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // The flag stays true while the about box is modal and returns to false once
            // ShowDialog returns.
            m_HasChildDialogShowing = true;
            new PbApplication.PbAbout()
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog();
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// On easy export.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnEasyExport(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            string folderName;
            // If the folder cannot be prepared, the method returns before the child flag is set or
            // any path changes, so m_tempMp4FilePath keeps its previous value.
            if (!CreateTempEasyExportFolder(out folderName))
            {
                return;
            }
            m_HasChildDialogShowing = true;
            // Gives a path such as <temp>VMSSimpleExport\<guid>.mp4. m_progress_Closed later loads
            // this path or clears it.
            m_tempMp4FilePath = string.Format(TEMP_MP4_FORMAT,
                                               folderName, 
                                               MakFileName,
                                               MP4_EXTEND_NAME);

            m_progress = new PbControls.MP4ExportProgress(m_tempMp4FilePath, Hwnd, null);
            // The progress window is registered as the application's WindowWithProgressBar for the
            // length of the export.
            PbApplication.AppManager.CurrentApp.WindowWithProgressBar = m_progress;
            m_progress.Owner = this;
            m_progress.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Both handlers are attached before ShowDialog. m_progress_Closed reads the error flag
            // set by progress_ErrorExisted together with IsSucceed to decide whether the MP4
            // replaces the timeline.
            m_progress.ErrorExisted += new PbControls.OnErrorExit(progress_ErrorExisted);
            m_progress.Closed += new EventHandler(m_progress_Closed);

            // Active playback is paused before exporting. The status it had before the pause is
            // kept in m_tempPlayStatus.
            SavePlayStatus ();
            PbCore.PbProjectMgr.IsMP4Exporting = true;
            // ShowDialog blocks until the progress window closes, and the outcome is handled in
            // m_progress_Closed.
            m_progress.ShowDialog();
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// create temp folder.
        /// </summary>
        /// <param name="folderName">folder name.</param>
        /// <returns>flag.</returns>
        private bool CreateTempEasyExportFolder(out string folderName)
        {
            bool success = true;
            try
            {
                // GetTempPath returns a path that ends in a separator, so TEMP_FOLDER is appended
                // directly.
                folderName = System.IO.Path.GetTempPath() + TEMP_FOLDER;
                // Any earlier folder and its files are deleted recursively first, so each export
                // starts with an empty folder. Easy export stays disabled while an MP4 from this
                // folder is loaded.
                if (System.IO.Directory.Exists(folderName))
                {
                    System.IO.Directory.Delete(folderName, true);
                }
                System.IO.Directory.CreateDirectory(folderName);
            }
            catch (System.Exception)
            {
                // Any IO or access exception is swallowed. The out parameter is still assigned, as
                // C# requires, and the false result tells the caller to stop.
                folderName = string.Empty;
                success = false;
            }
            return success;
        }

        private void SavePlayStatus()
        {
            // Saves the status, then pauses only real playback. Pause, ready, end and stop are
            // left alone, so a stopped player is not touched, while a forward-slow one is paused.
            m_tempPlayStatus = Player.PlayStatus;
            if (PlayStatus.PS_PAUSE != m_tempPlayStatus
                && PlayStatus.PS_READY != m_tempPlayStatus
                && PlayStatus.PS_END != m_tempPlayStatus
                && PlayStatus.PS_STOP != m_tempPlayStatus)
            {
                Player.PausePreview();
            }
        }

        /// <summary>
        /// on help.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnOpenHelp(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            m_HasChildDialogShowing = true;
            // The help object is created on first use and then reused. If the manager returns
            // null, nothing is shown and the next call tries again.
            if (null == m_help)
            {
                m_help = CHMHelpManager.GetVMStoryHelpCHM();
            }

            if (null != m_help)
            {
                m_help.CallerHwnd = this.Hwnd;
                // Opens the timeline context. OnQulityHelpClick opens the preview quality context
                // with the same object.
                m_help.ContextID = HTMLHelpContextID.CtxID_Timeline;
                m_help.Show();
            }

            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// project save.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnSaveProject(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // Send ProjectSave command.
            if (PbProjectMgr.IsNeverSaved)
            {
                // A never-saved project has no file name yet, so it goes through the save dialog,
                // and only an Ok result writes the file.
                m_HasChildDialogShowing = true;
                ISaveFileDialog saveFileDlg = 
                OpenFileDialogManager.GetProjectFileSaveDialog(Hwnd,PbProjectMgr.ProjectIndex);
                if (VistaFileDialogResualt.Ok == saveFileDlg.Show())
                {
                    PbProjectMgr.SaveProject(saveFileDlg.SaveFileName,false, Hwnd);
                }

                m_HasChildDialogShowing = false;
            }
            else
            {
                // A saved project is written back to its own file name only when IsChanged is set,
                // so an unchanged project causes no write.
                if (PbProjectMgr.IsChanged)
                {
                    PbProjectMgr.SaveProject(PbProjectMgr.CurrentProject.Filename,false, Hwnd);
                }
            }
        }

        /// <summary>
        /// project save As.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnSaveAsProject(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // Send OnSaveAsProject command.
            m_HasChildDialogShowing = true;
            // Always asks for a new file name, even for a project that was already saved.
            // Cancelling leaves the project as it is.
            ISaveFileDialog saveFileDlg =
            OpenFileDialogManager.GetProjectFileSaveDialog(Hwnd,PbProjectMgr.ProjectIndex);
            if (VistaFileDialogResualt.Ok == saveFileDlg.Show())
            {
                PbProjectMgr.SaveProject(saveFileDlg.SaveFileName, false, Hwnd);
            }
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// on setting.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnOpenSetting(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            m_HasChildDialogShowing = true;
            new PbControls.AppConfigure()
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog();
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// on PELVOVAN Analysis.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnOpenPELVOVANAnalysis(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            m_HasChildDialogShowing = true;
            // The child flag brackets the external launch the same way it brackets modal dialogs.
            SamuraiAnalysisAppStarttor.StartContentAnalysisManagerApp();
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// on PELVOVAN Monitor.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnOpenPELVOVANMonitor(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            m_HasChildDialogShowing = true;
            SamuraiAnalysisAppStarttor.StartFoldersAnalysisApp();
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        /// on Change mateiral.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnChangeMaterial(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();

            // This is the frame passed to the reload helpers after the material dialog closes.
            double originalFrame = 0;
            m_HasChildDialogShowing = true;
            TLINEDlg tlineImportDlg = null;
            tlineImportDlg = new TLINEDlg();
            SavePlayStatus();
            // The path being empty means the timeline is loaded, so the current frame passes
            // through unchanged and only the play handle is released.
            if (String.IsNullOrEmpty(m_tempMp4FilePath))
            {
                tlineImportDlg.PlayFrame = Player.CurrentFrame;
                Player.ReleasePlayHandle();
            }
            else
            {
                // Maps the MP4 position onto the timeline in proportion. For example, frame 150 of
                // a 300-frame MP4 with a 600-frame timeline gives (150 / 300) * 600 = 300.
                tlineImportDlg.PlayFrame = ((double)Player.CurrentFrame / Player.TotalFrames) * m_timeLineTotalFrames;
                // With an MP4 loaded, the timeline is released instead, and IsRelease tells the
                // dialog that this happened.
                Player.ReleaseTimeline();
                tlineImportDlg.IsRelease = true;
            }
            tlineImportDlg.Owner = this;
            tlineImportDlg.ShowInTaskbar = false;
            tlineImportDlg.ShowDialog();
			// The menu state follows the dialog's resulting material list, so an empty list
			// disables BGM and template changes.
			if(tlineImportDlg.MaterialListCount == 0)
			{
				Menuer.SetBGMandTemplateEnable(false);
			}
			else
			{
				Menuer.SetBGMandTemplateEnable(true);
			}
            // Three outcomes. Without an MP4, the timeline is reloaded. With an MP4 and OK, the
            // MP4 is dropped and the timeline is reloaded. With an MP4 and no OK, the MP4 is
            // reloaded.
            if (String.IsNullOrEmpty(m_tempMp4FilePath))
            {
                PlayReloadTimeLinePlayer(originalFrame);
            }
            else if (tlineImportDlg.IsClickOK)
            {
                // Deleting the folder clears the path and the frame count and re-enables the
                // export menu items before the timeline is reloaded.
                DeleteTempEasyFolder();
                PlayReloadTimeLinePlayer(originalFrame);
            }
            else
            {
                PlayReloadMp4Player(originalFrame);
            }
            m_HasChildDialogShowing = false;

            // Clears the dialog's materialArea reference once the dialog is finished.
            tlineImportDlg.materialArea = null;
        }

        private void PauseReloadTimeLinePlayer(double OriginalFrame)
        {
            Player.ReloadTimeLinePlayer(OriginalFrame, PlayStatus.PS_PAUSE);
            Ctrler.SetStatus(0);
        }

        private void PauseReloadMp4Player(double originalFrame)
        {
            Player.ReloadMp4Player(originalFrame, PlayStatus.PS_PAUSE);
            Ctrler.SetStatus(0);
        }

        /// <summary>
        /// Both play helpers load the player paused at the given frame and then start playback, so
        /// it begins from that frame.
        /// </summary>
        private void PlayReloadTimeLinePlayer(double originalFrame)
        {
            Player.ReloadTimeLinePlayer(originalFrame, PlayStatus.PS_PAUSE);
            Player.PlayPreview();
        }

        private void PlayReloadMp4Player(double originalFrame)
        {
            Player.ReloadMp4Player(originalFrame, PlayStatus.PS_PAUSE);
            Player.PlayPreview();
        }

        /// <summary>
        /// on change BGM.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnChangeBMG(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // No dialog opens here. The work is handed to StateManager through the asUpdateBGM
            // state.
            StateManager.SetState(AppState.asUpdateBGM);
        }

        /// <summary>
        /// on change template.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnChangeTemplate(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // The template change is handed to StateManager through the asUpdateTemplate state.
            StateManager.SetState(AppState.asUpdateTemplate);
        }

        /// <summary>
        /// on edit title contents
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnEditTitleContent(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            MessageBoxResult ret;
            ITemplate templete = (ITemplate)PbTemplateMgr.GetCurrentTemplate();
            // Templates in this category first get an information box. An OK answer ends the edit,
            // and any other answer continues to the title dialog.
            if (templete.CategoryId == DISC_GUID)
            {
                ret = PbMessageBox.ShowTemplateTilteCollectionEmptyInfo(this);
                if (MessageBoxResult.OK == ret)
                {
                    return;
                }
            }
            double originalFrame = 0;
            m_HasChildDialogShowing = true;
            TXTDlg titleImportDlg = null;
            titleImportDlg = new TXTDlg();
            SavePlayStatus();
            if (String.IsNullOrEmpty(m_tempMp4FilePath))
            {
                titleImportDlg.CurrentFrame = Player.CurrentFrame;
                Player.ReleasePlayHandle();
            }
            else
            {
                // Uses the same proportional MP4-to-timeline mapping as OnChangeMaterial, and here
                // it sets the dialog's CurrentFrame.
                titleImportDlg.CurrentFrame = ((double)Player.CurrentFrame / Player.TotalFrames) * m_timeLineTotalFrames;

                Player.ReleaseTimeline();
                titleImportDlg.IsRelease = true;
            }
            titleImportDlg.Owner = this;
            titleImportDlg.ShowInTaskbar = false;
            titleImportDlg.ShowDialog();
            // Follows the same three-way reload as OnChangeMaterial, keyed on the title dialog's
            // IsClickOK.
            if (String.IsNullOrEmpty(m_tempMp4FilePath))
            {
                PlayReloadTimeLinePlayer(originalFrame);
            }
            else if (titleImportDlg.IsClickOK)
            {
                DeleteTempEasyFolder();
                PlayReloadTimeLinePlayer(originalFrame);
            }
            else
            {
                PlayReloadMp4Player(originalFrame);
            }
            m_HasChildDialogShowing = false;
        }

        /// <summary>
        ///  delete temp easy folder.
        /// </summary>
        private void DeleteTempEasyFolder()
        {
            try
            {
                // Player teardown and menu reset happen only when an MP4 is loaded. Easy export
                // and quality become available again, and stop-export is disabled.
                if (!string.IsNullOrEmpty(m_tempMp4FilePath))
                {
                    m_timeLineTotalFrames = INVALID_FRAME;
                    PbProjectMgr.DestroyMp4Player(m_tempMp4FilePath);
                    Menuer.menuEasyExport.IsEnabled = true;
                    Menuer.IsEnabledQualityItem = true;
                    Menuer. IsEnabledStopEasyExportItem = false;
                }
                // The folder is deleted even when no MP4 path is set. If the folder does not
                // exist, Directory.Delete throws DirectoryNotFoundException, which the catch below
                // absorbs.
                System.IO.Directory.Delete(System.IO.Path.GetTempPath() +
                                           TEMP_FOLDER, true);
                m_tempMp4FilePath = string.Empty;
            }
            catch (System.Exception)
            {
                // The path is cleared on failure as well, so the window stops treating an MP4 as
                // loaded even if files remain on disk.
                m_tempMp4FilePath = string.Empty;
            }
        }

        /// <summary>
        /// on movie start.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnSetMovieStart(object sender, RoutedEventArgs e)
        {
            m_HasChildDialogShowing = true;
            SavePlayStatus();
            // The export manager is initialised before the option dialog is shown, and the export
            // runs only when that dialog reports IsOK.
            Briradex.Export.PbExportManager.Initialize();
            Briradex.Export.MovieExportOptionDlg prevExportDialog = new Briradex.Export.MovieExportOptionDlg();
            prevExportDialog.Owner = this;
            prevExportDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            prevExportDialog.ShowDialog();
            if (prevExportDialog.IsOK)
            {
                Briradex.Export.PbExportManager.Export(this);
            }
            m_HasChildDialogShowing = false;
            // If a quit command was raised during export, the window closes once the child flag
            // has been cleared.
            if (PbProjectMgr.IsExecuteQuitCommand)
            {
                this.Close();
            }
        }

        private void OnBackwardPlayClick(object sender, RoutedEventArgs e)
        {
            // Each transport handler forwards straight to Player. They are attached to Ctrler's
            // events in RegistPreviewDlgEvent.
            Player.BackwardPreview();
        }

        private void OnBWSlowPlayClick(object sender, RoutedEventArgs e)
        {
            Player.BWSlowPreview();
        }

        private void OnFDSlowPlayClick(object sender, RoutedEventArgs e)
        {
            Player.FDSlowPreview();
        }

        private void OnFowardPlayClick(object sender, RoutedEventArgs e)
        {
            Player.ForwardPreview();
        }

        private void OnPauseClick(object sender, RoutedEventArgs e)
        {
            Player.PausePreview();
        }

        private void OnPlayClick(object sender, RoutedEventArgs e)
        {
            Player.PlayPreview();
        }

        private void OnStopClick(object sender, RoutedEventArgs e)
        {
            Player.StopPreview();
        }

        /// <summary>
        /// on Load.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Player and menu events are hooked on load. Commander events were already hooked in
            // the constructor.
            RegistPreviewDlgEvent();
            Briradex.PoolBar.Area.WinTitleWithProjectName.MainPrevFlag = true;
            Briradex.PoolBar.Area.WinTitleWithProjectName.SetIsWithProjectName(this, true);
            // The screen saver and system sleep are disabled while the preview is open.
            // Window_Closing turns them back on when closing handling runs.
            PbFacadeManager.CreateHelperFacde().EnableScreenProtect(false);
            PbFacadeManager.CreateHelperFacde().EnableSleep(false);
            // The stored result of this handler is what lets Window_Closing cancel a close
            // triggered by session end.
            Application.Current.SessionEnding += new SessionEndingCancelEventHandler(Current_SessionEnding);

            // コレクション作成
            PbSourceMgr.GetSourceCollection();
            // Yields once after the source collection is requested and before the material count
            // is read for the menu state.
            System.Threading.Thread.Sleep(SLEEP_ZERO);
			if(PbProjectMgr.CurrentProject.MaterialNum == 0)
			{
				Menuer.SetBGMandTemplateEnable(false);
			}
			else
			{
				Menuer.SetBGMandTemplateEnable(true);
			}
            // moveStart receives the first focus and becomes the fallback element that
            // ReleaseMenuItemFocuse returns focus to.
            moveStart.Focus();
            m_LastFocusedElement = moveStart;
        }

        private void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            // The commander's decision is kept in m_Ret. Window_Closing cancels the next close
            // when m_Ret is neither None nor Cancel, then resets it to None.
            m_Ret = PbApplication.AppManager.CurrentApp.Commander.ClosingWindowHandler(e);
        }

        // FCV_DM_00084 Start
        /// <summary>
        /// PELVOVAN Update HomePage event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void OnPELVOVANUpdateHomePage(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            PbPelvovanUpdateManager.GoToHomePageByID(Handle);
        }

        /// <summary>
        /// PELVOVAN Update event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void OnPELVOVANUpdate(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // Marks the application's download state as a check before the update call starts.
            PbApplication.AppManager.CurrentApp.DownLoadState = DownloadType.DownloadType_Check;
            PbPelvovanUpdateManager.UpdateSoftWareByID(Handle);
        }
        // FCV_DM_00084 End

        private void RegistPreviewDlgEvent()
        {
            // Hooks the transport buttons, player notifications and menu commands to handlers in
            // this class. It runs from OnLoad.
            Ctrler.CtrlPlay += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnPlayClick);
            Ctrler.CtrlPause += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnPauseClick);
            Ctrler.CtrlStop += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnStopClick);
            Ctrler.CtrlFowardPlay += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnFowardPlayClick);
            Ctrler.CtrlFDSlowPlay += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnFDSlowPlayClick);
            Ctrler.CtrlBWSlowPlay += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnBWSlowPlayClick);
            Ctrler.CtrlBackwardPlay += new Briradex.PoolBar.Area.Preview.PlayCtrlArea.CtrlHandler(OnBackwardPlayClick);
            Player.PreviewError += new PreviewEventHandler(PlayerPreviewError);
            Player.PreviewEnd += new PreviewEventHandler(PlayerPreviewEnd);
            Player.PreviewStart += new PreviewEventHandler(PlayerPreviewStart);
            Player.ButtonStatusChangeHidden += new EventHandler(PlayerButtonStatusChangeHidden);
            Player.ButtonStatusChangeVisibile += new EventHandler(PlayerButtonStatusChangeVisibile);
            Player.ButtonFocus += new PlayerArea.ButtonFocusHandler(SetBtnFocus);
            Menuer.ProjectOpen += new MenuArea.MenuAreaHander(OnOpenProject);
            Menuer.ProjectSave += new MenuArea.MenuAreaHander(OnSaveProject);
            Menuer.ProjectSaveAs += new MenuArea.MenuAreaHander(OnSaveAsProject);
            Menuer.TemplateChange += new MenuArea.MenuAreaHander(OnChangeTemplate);
            Menuer.BGMChange += new MenuArea.MenuAreaHander(OnChangeBMG);
            Menuer.TitleContentEdit += new MenuArea.MenuAreaHander(OnEditTitleContent);
            Menuer.MaterialChange += new MenuArea.MenuAreaHander(OnChangeMaterial);
            Menuer.EasyExport += new MenuArea.MenuAreaHander(OnEasyExport);
            Menuer.Setting += new MenuArea.MenuAreaHander(OnOpenSetting);
            Menuer.PELVOVANAnalysis += new MenuArea.MenuAreaHander(OnOpenPELVOVANAnalysis);
            Menuer.PELVOVANMonitor += new MenuArea.MenuAreaHander(OnOpenPELVOVANMonitor);
            Menuer.Help += new MenuArea.MenuAreaHander(OnOpenHelp);
            Menuer.About += new MenuArea.MenuAreaHander(OnOpenAbout);
            //FCV_DM_00084 Start
            Menuer.PELVOVANUpdate += new MenuArea.MenuAreaHander(OnPELVOVANUpdate);
            Menuer.PELVOVANUpdateHomePage += new MenuArea.MenuAreaHander(OnPELVOVANUpdateHomePage);
            //FCV_DM_00084 End
            Menuer.ReleaseMenuItemFocuse += new RoutedEventHandler(Menuer_ReleaseMenuItemFocuse);
            // Lets a maximised window reset the player border to automatic size.
            this.SizeChanged += new SizeChangedEventHandler(PreviewDlg_SizeChanged);

            // Stop-export, quality, size and quality-help commands belong to the quick-export and
            // preview menus.
            Menuer.StopEasyExport += new MenuArea.MenuAreaHander(Menuer_StopEasyExport);
            Menuer.StandardQuality += new MenuArea.MenuAreaHander(Menuer_StandardQuality);
            Menuer.HighQuality += new MenuArea.MenuAreaHander(Menuer_HighQuality);
            Menuer.ExtraHighQuality += new MenuArea.MenuAreaHander(Menuer_ExtraHighQuality);
            Menuer.FitWindow += new MenuArea.MenuAreaHander(Menuer_FitWindow);
            Menuer.ActualPixels += new MenuArea.MenuAreaHander(Menuer_ActualPixels);
            Menuer.QulityHelp += new MenuArea.MenuAreaHander(OnQulityHelpClick);
        }

        private void Menuer_ActualPixels(object sender, RoutedEventArgs e)
        {
             ReleaseMenuItemFocuse();
             // Switches the preview to actual-pixel size, and Menuer_FitWindow switches it to
             // window fit. Both go through PbProjectMgr.
             PbProjectMgr.SetPreviewSize(PreviewSizeOption.Actual);
        }

        private void Menuer_FitWindow(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            PbProjectMgr.SetPreviewSize(PreviewSizeOption.FitToWindow);
        }

        private void Menuer_ExtraHighQuality(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // The change is queued only when the quality actually differs. BeginInvoke is
            // asynchronous, so the menu handler returns before ChangeQuality runs on the
            // dispatcher.
            if (PbProjectMgr.GetTimelinePreviewQuality() != TimelinePreviewQuality.ExtraHigh)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        PbProjectMgr.ChangeQuality(TimelinePreviewQuality.ExtraHigh, true);
                    }));
            }
        }

        private void Menuer_HighQuality(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // Uses the same pattern as extra-high quality, targeting TimelinePreviewQuality.High.
            if (PbProjectMgr.GetTimelinePreviewQuality() != TimelinePreviewQuality.High)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    PbProjectMgr.ChangeQuality(TimelinePreviewQuality.High,true);
                }));
            }
        }

        private void Menuer_StandardQuality(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // Uses the same pattern, targeting TimelinePreviewQuality.Standard.
            if (PbProjectMgr.GetTimelinePreviewQuality() != TimelinePreviewQuality.Standard)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        PbProjectMgr.ChangeQuality(TimelinePreviewQuality.Standard,true);
                    }));
            }
        }

        private void Menuer_StopEasyExport(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
            // The player lets go of its content before the MP4 and folder are removed, and the
            // timeline is then reloaded and played from frame 0.
            Player.ReleaseTimeline();
            DeleteTempEasyFolder();
            Player.ReloadTimeLinePlayer(0, PlayStatus.PS_PLAY);
            Ctrler.SetStatus(SET_PLAY);
        }

        private void Menuer_ReleaseMenuItemFocuse(object sender, RoutedEventArgs e)
        {
            ReleaseMenuItemFocuse();
        }

        private void PreviewDlg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                // In WPF, NaN width and height mean automatic size, so the border follows its
                // container while the window is maximised.
                Player.playBorder.Width = Double.NaN;
                Player.playBorder.Height = Double.NaN;
            }
        }

        private void PbPelvovanUpdateManager_Canceled(object sender, DownloadCancelEventArgs e)
        {
            // On the UI thread the window closes directly. On any other thread, Invoke at Send
            // priority calls this same handler again on the UI thread and waits for it.
            if (this.Dispatcher.CheckAccess())
            {
                this.Close();
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new EventHandler<DownloadCancelEventArgs>(PbPelvovanUpdateManager_Canceled), sender, e);
            }
        }

        /// <summary>
        /// update or update check occure error.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">canceled event args</param>
        private void PbPelvovanUpdateManager_OccurErrored(object sender, ErrorEventArgs e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                switch (e.Command)
                {
                    case PelvovanUpdateCommand.Command_Quit:
                        // A quit command turns off closing handling for this one close, so
                        // Window_Closing skips the screen saver restore and the confirmation, then
                        // turns it back on.
                        m_IsExecuteClosing = false;
                        Close();
                        break;

                    case PelvovanUpdateCommand.Command_Launch:
                        // A launch command closes the window only on OPER_SUCCEED. Other codes and
                        // other commands leave the window open.
                        if (OPER_SUCCEED == e.ErrorCode)
                        {
                            Close();
                        }
                        break;

                    default:
                        break;
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new EventHandler<ErrorEventArgs>(PbPelvovanUpdateManager_OccurErrored), sender, e);
            }
        }

        /// <summary>
        /// register command events.
        /// </summary>
        private void RegistCommanderEvent()
        {
            // Timeline rebuilds are bracketed by these two events, first releasing the old content
            // and then playing the new timeline.
            PbApplication.AppManager.CurrentApp.Commander.BeforeMakeTimeline += new EventHandler(OnBeforeMakeTimeline);
            PbApplication.AppManager.CurrentApp.Commander.TimelineMaked += new EventHandler(OnTimelineMaked);
        }

        /// <summary>
        /// Unregister command events.
        /// </summary>
        private void UnRegistCommanderEvent()
        {
            // New delegates remove the handlers added earlier because delegate equality compares
            // the target and the method.
            PbApplication.AppManager.CurrentApp.Commander.BeforeMakeTimeline -= new EventHandler(OnBeforeMakeTimeline);
            PbApplication.AppManager.CurrentApp.Commander.TimelineMaked -= new EventHandler(OnTimelineMaked);
        }

        /// <summary>
        /// On before make timeline.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnBeforeMakeTimeline(object sender, EventArgs e)
        {
            // Order matters here. The player releases the timeline, then any quick-export MP4 is
            // destroyed and its folder deleted, and only then is the timeline destroyed.
            Player.ReleaseTimeline();
            DeleteTempEasyFolder();
            PbProjectMgr.DestroyTimeline();
        }
        /// <summary>
        /// On timeline maked.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void OnTimelineMaked(object sender, EventArgs e)
        {
            // The rebuilt timeline plays from frame 0, and the source collection is requested
            // again afterwards.
            Player.ReloadTimeLinePlayer(0, PlayStatus.PS_PLAY);
            Ctrler.SetStatus(SET_PLAY);
			PbSourceMgr.GetSourceCollection();
        }

        private void PlayerButtonStatusChangeVisibile(object sender, EventArgs e)
        {
            // The player's button visibility notifications are translated into Ctrler status
            // values, with visible giving SET_PAUSE and hidden giving SET_PLAY.
            Ctrler.SetStatus(SET_PAUSE);
        }

        private void PlayerButtonStatusChangeHidden(object sender, EventArgs e)
        {
            Ctrler.SetStatus(SET_PLAY);
        }

        private void PlayerPreviewStart(object sender, PlayEventArgs e)
        {
            // Player may raise this off the UI thread, so the call is marshalled back with Invoke
            // before any message box is shown.
            if (this.Dispatcher.CheckAccess())
            {
                if ((false == PbProjectMgr.IsPreviewQualityWarningShowed) && (IsShowPreviewMessageBox))
                {
                    // The shown flag is set before the box appears, so the PlayPreview call that
                    // follows, or any later start, finds it already set and the notice appears
                    // once.
                    PbProjectMgr.IsPreviewQualityWarningShowed = true;
                    bool isShowNoticeAgain = false;
                    Player.PausePreview();
                    PbCore.PbMessageBox.ShowExcuseAboutPreviewMessage( this, out isShowNoticeAgain );
                    Player.PlayPreview();
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new PreviewEventHandler(PlayerPreviewStart), sender, e);
            }
        }

        private void PlayerPreviewError(object sender, PlayEventArgs e)
        {
            // Any preview error is reported through a message box owned by this window.
            PbCore.PbMessageBox.ShowTimelinePreviewErrorInfo(this);
        }

        private void PlayerPreviewEnd(object sender, PlayEventArgs e)
        {
            // When preview ends, the control area is switched to the SET_PAUSE status.
            Ctrler.SetStatus(SET_PAUSE);
        }

        /// <summary>
        /// On error existed.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void progress_ErrorExisted(object sender, EventArgs e)
        {
            // Records the failure for m_progress_Closed and brings this window to the foreground.
            m_IsExportMP4Error = true;
            ForegroundSetter.ActiveForeWindow(this);
        }

        /// <summary>
        /// On progress closed.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void m_progress_Closed(object sender, EventArgs e)
        {
            // Reactivates the preview window once the progress window is gone.
            ForegroundSetter.ActiveForeWindow(Hwnd);
            if (m_progress.IsSucceed && !m_IsExportMP4Error)
            {
                // The timeline's frame count is captured on each successful quick export while no
                // MP4 is loaded, while the player still holds the timeline. Later reloads show the MP4,
                // so reading Player.TotalFrames after that would return the MP4's count instead.
                if (INVALID_FRAME == m_timeLineTotalFrames)
                {
                    m_timeLineTotalFrames = Player.TotalFrames;
                }
                // Switches the player to the exported file. Disabling easy export and quality
                // while enabling stop-export keeps the menus consistent with DeleteTempEasyFolder.
                Player.ReloadMp4Player(m_tempMp4FilePath);
                Menuer.menuEasyExport.IsEnabled = false;
                Menuer.IsEnabledQualityItem = false;
                Menuer.IsEnabledStopEasyExportItem = true;
                Ctrler.SetStatus(SET_PLAY);
            }
            else
            {
                // On failure only the path is forgotten. The folder and any partial file stay
                // until the next export or delete.
                m_tempMp4FilePath = string.Empty;
            }
            // Reset so the next export starts without an error recorded.
            m_IsExportMP4Error = false;
        }

		private void Window_Closing(object sender, CancelEventArgs e)
        {
            Menuer.ReleaseMenuItemFocuse -= new RoutedEventHandler(Menuer_ReleaseMenuItemFocuse);
            // When closing handling is on, the screen saver and sleep are restored before any
            // decision to cancel, so they are re-enabled even if the close is cancelled.
            if (m_IsExecuteClosing)
            {
                PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
                PbFacadeManager.CreateHelperFacde().EnableSleep(true);
                if (!StateManager.isClosedByStateManager(this))
                {
                    // A stored SessionEnding result other than None or Cancel cancels this close
                    // once and is then cleared. Otherwise the commander's closing handler is
                    // consulted.
                    if (MessageBoxResult.None != m_Ret && MessageBoxResult.Cancel != m_Ret)
                    {
                        e.Cancel = true;
                        m_Ret = MessageBoxResult.None;
                    }
                    else if (MessageBoxResult.Cancel != PbApplication.AppManager.CurrentApp.Commander.ClosingWindowHandler(e)
                    && ExecutePelvovanUpdate())
                    {
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                // The quit path skipped the handling once, and it is switched back on for any
                // later close.
                m_IsExecuteClosing = true;
            }
            
            // The window configuration is unregistered only when the close actually goes ahead.
            if (!e.Cancel)
            {
                WindowConfigure.UnRegisteConfigure(this);
            }
        }

        private bool ExecutePelvovanUpdate()
        {
            bool ret = false;
            switch (PbApplication.AppManager.CurrentApp.DownLoadState)
            {
                case DownloadType.DownloadType_Check:
                    break;
                case DownloadType.DownloadType_DownloadFile:
                    break;

                case DownloadType.DownloadType_Idle:
                    break;

                default:
                    break;
            }
            return ret;
        }

        private void SetPlayStatus()
        {
            switch (m_tempPlayStatus)
            {
                case PlayStatus.PS_PLAY:
                    Player.PlayPreview();
                    break;
                case PlayStatus.PS_BWRAP:
                    Player.BackwardPreview();
                    break;
                case PlayStatus.PS_BWSLOW:
                    Player.BWSlowPreview();
                    break;
                case PlayStatus.PS_FDSLOW:
                    Player.FDSlowPreview();
                    break;
                case PlayStatus.PS_FFRAP:
                    Player.ForwardPreview();
                    break;
                case PlayStatus.PS_PAUSE:
                    Player.PausePreview();
                    break;
                case PlayStatus.PS_STOP:
                    Player.StopPreview();
                    break;
                default:
                    break;
            }
        }

        private void ResponseShortcut(object sender, RoutedEventArgs e)
        {
            // The visibility of the play button selects the action. When it is hidden the preview
            // is paused, otherwise it plays. Ctrler status is set to match, and the wait cursor is
            // switched off.
            if (System.Windows.Visibility.Hidden == Ctrler.btnPlay.Visibility)
            {
                Player.PausePreview();
                Ctrler.SetStatus(SET_PAUSE);
            }
            else
            {
                Player.PlayPreview();
                Ctrler.SetStatus(SET_PLAY);
            }
            WndWaitHook.GetWaitHook(PREV_KEY).ChangeWaitCursor(false);
        }

        private void SetBtnFocus()
        {
            // Moves keyboard focus to the pause button when Player raises ButtonFocus.
            Keyboard.Focus(Ctrler.btnPause);
        }


        /// <summary>
        /// PreviewDlg Area PreviewMouseDown.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Records the focused element unless it is a menu control, so ReleaseMenuItemFocuse
            // has a non-menu element to return to.
            if ((!(Keyboard.FocusedElement is MenuButton))
                && (!(Keyboard.FocusedElement is MenuItem))
               && (!(Keyboard.FocusedElement is TriangleButton)))
            {
                m_LastFocusedElement = Keyboard.FocusedElement as UIElement;
            }
        }

        /// <summary>
        /// PreviewDlg Area PreviewKeyDown.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Invalid parameter.</param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab navigation updates the remembered element by the same rule as mouse presses.
            if (Key.Tab == e.Key)
            {
                if ((!(Keyboard.FocusedElement is MenuButton))
                    && (!(Keyboard.FocusedElement is MenuItem))
                   && (!(Keyboard.FocusedElement is TriangleButton)))
                {
                    m_LastFocusedElement = Keyboard.FocusedElement as UIElement;
                }
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Release the focused element.
        /// </summary>
        public void ReleaseMenuItemFocuse()
        {
            // Only acts when a menu control or the window itself holds focus. Focus returns to the
            // remembered element, or to moveStart when none is remembered or the remembered one is
            // the window.
            if ((Keyboard.FocusedElement is MenuButton)
                || (Keyboard.FocusedElement is MenuItem)
               || (Keyboard.FocusedElement is TriangleButton))
            {
                if ((null != m_LastFocusedElement) &&
                    (!(m_LastFocusedElement is PreviewDlg)))
                {
                    m_LastFocusedElement.Focus();
                }
                else
                {
                    m_LastFocusedElement = moveStart;
                    moveStart.Focus();
                }
            }
            else if (Keyboard.FocusedElement is PreviewDlg)
            {
                // When the window itself is focused, moveStart takes focus and becomes the
                // remembered element.
                m_LastFocusedElement = moveStart;
                moveStart.Focus();
            }
        }

        private void OnQulityHelpClick(object sender, RoutedEventArgs e)
        {
            // Uses the same lazy help object as OnOpenHelp but opens the preview quality context,
            // and the child flag brackets the Show call.
            m_HasChildDialogShowing = true;
            if (null == m_help)
            {
                m_help = CHMHelpManager.GetVMStoryHelpCHM();
            }

            if (null != m_help)
            {
                m_help.CallerHwnd = this.Hwnd;
                m_help.ContextID = HTMLHelpContextID.CtxID_PreviewQuality;
                m_help.Show();
            }

            m_HasChildDialogShowing = false;
        }
    }
}
