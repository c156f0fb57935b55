/*
 * Turns command-line requests and the user's project-file choices into project loading, material
 * import and application shutdown. The constructor starts a PbProcessSharer listener, registers
 * load and create callbacks with PbProjectMgr, and stops the listener when the application exits.
 * ReceiveCommand picks a handler by command option; the project handlers first offer to save a
 * changed project, then call ShowProjectLoading, which runs PrepareLoading, shows a modal
 * ProjectLoadingProgress window and judges the result in IsLoadProjectSucceeded. A successful load
 * ends in TimeLinePreview, which builds the timeline and switches the app to preview, BGM
 * selection or material state. The steps share state through PbProjectMgr flags such as
 * IsExecuteQuitCommand, IsLoadingProjectHasTimeline and IsProjectFileReadOnly, and through
 * m_projectLoadWin while a load runs.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.IO;

using Poolbar.EngineFacade;
using Poolbar.DataSource.MusicData;
using Poolbar.DataSource.TemplateData;
using Poolbar.DataSource.ProjectData;

using PbApplication;

using PbCore;
using PbControls;
using PbResource;
using Briradex.PoolBar.State;
using Briradex.PoolBar.Dialog;
using Briradex.PoolBar.Dialog.Preview;
using Briradex.PoolBar.Dialog.Material;
using Poolbar.DataSource.PMBData;
using Poolbar.HelperFacade;

namespace Briradex.PoolBar.App
{
    /// <summary>
    /// Receives command batches through ICommandReceiver. CanReceiveCommand is always true, so a
    /// batch is never refused here, but ReceiveCommand acts on it only after the application
    /// reports that start-up is done.
    /// </summary>
    public class CommandInterpreter : ICommandReceiver
    {
        /// <summary>
        /// Listener whose DataReceived only brings this application's window, or its open message
        /// window, to the front; the data it carries is never read. It is stopped in
        /// OnApplicationExit.
        /// </summary>
        private PbProcessSharer m_processSharer = null;
        /// <summary>
        /// When true, ShowAnotherUsingInfo activates the top-level window found by class string and
        /// title instead of the main window.
        /// </summary>
        private bool m_IsShownUserMessage = false;
        /// <summary>
        /// Set only while a load's progress window is being shown. ShowProjectLoading refuses to
        /// start another load while it is non-null, and IsLoadProjectSucceeded sets it back to
        /// null.
        /// </summary>
        private ProjectLoadingProgress m_projectLoadWin = null;
        /// <summary>
        /// Static and true only while SaveProject shows its save prompt. ClosingWindowHandler uses
        /// it to cancel a second close request that arrives while that prompt is still open.
        /// </summary>
        private static bool m_IsSaveProjectMessageShowing = false;
        /// <summary>
        /// Raised by PrepareLoading before a project that already has a timeline is replaced. While
        /// any handler is attached, TimeLinePreview also clears the source collection before
        /// building the timeline.
        /// </summary>
        public EventHandler BeforeMakeTimeline;
        /// <summary>
        /// Raised by ChangeToStateWithTimeline after the template and audio have been applied and
        /// before the switch to preview state.
        /// </summary>
        public EventHandler TimelineMaked;
        /// <summary>
        /// Only stored and handed back by FirstStarstOption; nothing in this class reads it.
        /// </summary>
        private CommandOption m_FirstStarstOption = CommandOption.UnKnown;

        /// <summary>
        /// Must run after Application.Current exists, because it subscribes to
        /// Application.Current.Exit. The handler is attached before StartListening, so any data
        /// received is dispatched to it.
        /// </summary>
        public CommandInterpreter()
        {
            this.m_processSharer = new PbProcessSharer();
            this.m_processSharer.DataReceived += new DataReceivedEventHandler(this.SharerDataReceivedHandler);
            this.m_processSharer.StartListening();

            PbProjectMgr.RegisteProjectLoadBeginEvent(new LoadProjectBeginEventHandler(this.OnLoadProjectBegin));
            PbProjectMgr.RegisteProjectLoadEndEvent(new LoadProjectEndEventHandler(this.OnLoadProjectEnd));
            PbProjectMgr.RegistProjectCreateEvent(new CreateProjectEventHandler(this.OnProjectCreateEvent));

            // Stopping the listener on exit ends the process sharing once the application is
            // shutting down.
            System.Windows.Application.Current.Exit += new ExitEventHandler(OnApplicationExit);
        }

        /// <summary>
        /// Used from the UI to pick and load a project file. After a successful load, preview is
        /// built only when there is material or the file carried a timeline. If a quit command
        /// arrived while loading, the application is closed instead, even when the load failed or
        /// the dialog was cancelled.
        /// </summary>
        public void SelectAndLoadProjectFile(Window parentWindow)
        {
            if (LoadNewProjectFile(parentWindow)
                && !PbProjectMgr.IsExecuteQuitCommand)
            {
                // Example: the load succeeded, but the project has no material and the file held
                // no timeline. Nothing more happens here, and the state chosen during loading
                // stays.
                if ((PbMaterialMgr.GetMaterialNum() > 0) || PbProjectMgr.IsLoadingProjectHasTimeline)
                {
                    TimeLinePreview(parentWindow);
                }
            }
            else if (PbProjectMgr.IsExecuteQuitCommand)
            {
                ShutdownApplication();
            }
        }

        /// <summary>
        /// Handles the main window's closing. It returns the save prompt's answer, or None when no
        /// prompt was shown, and sets e.Cancel to keep the window open. While a file export runs,
        /// nothing is checked and None is returned.
        /// </summary>
        public MessageBoxResult ClosingWindowHandler(CancelEventArgs e)
        {
            MessageBoxResult mbResult = MessageBoxResult.None;
            if (!PbProjectMgr.IsFileExporting)
            {
                Window win = System.Windows.Application.Current.MainWindow;
                IMessageBoxParent parent = win as IMessageBoxParent;

                // Without a window that can host message boxes, the close goes ahead without a
                // save prompt.
                if (null == parent)
                {
                    return mbResult;
                }

                // After a fatal error, the application closes without offering to save.
                if (ErrorCase.AppMustExitedWithError)
                {
                    return mbResult;
                }

                IntPtr wHandle = WindowHandleGetter.GetWindowHandle(win);
                ForegroundSetter.ActiveForeWindow(win);

                // A child window is still open on top of the main window. The close request is
                // dropped silently and the dialog stays in front.
                if (PbProjectMgr.isHasChildWindowShowing(wHandle))
                {
                    e.Cancel = true;
                    return mbResult;
                }
                else if (CommandInterpreter.m_IsSaveProjectMessageShowing)
                {
                    // A save prompt from an earlier close request is still open. This second
                    // request is cancelled and reported as Cancel, so the two requests do not both
                    // prompt.
                    e.Cancel = true;
                    mbResult = MessageBoxResult.Cancel;
                    return mbResult;
                }
                // Only a changed project that already has a timeline asks to save. SaveProject
                // returns false when the user cancels, or when the save-as dialog of a never-saved
                // project is dismissed; the close is then cancelled.
                if (PbProjectMgr.IsChanged
                    && null != PbProjectMgr.CurrentProject
                    && null != PbProjectMgr.CurrentProject.TimelineObject
                    && !SaveProject(win, true, out mbResult))
                {
                    e.Cancel = true;
                }

                // While the project is open its file is kept writable: PrepareLoading clears the
                // read-only attribute and remembers it. Here that attribute is put back once the
                // app is going to close.
                if (!e.Cancel)
                {
                    RestoreProjectFileReadOnly();
                }
            }
            return mbResult;
        }

        /// <summary>
        /// Ignores commands until start-up is done and when the manager is null.
        /// CurrentCommandOption chooses the handler, and the handler then reads the entries it
        /// needs from the collection.
        /// </summary>
        public void ReceiveCommand(CommandLineMgr commandLineMgr, Collection<ICommandLineCmd> commandCollection)
        {
            if (AppManager.CurrentApp.IsStartUp &&
                null != commandLineMgr)
            {
                switch (commandLineMgr.CurrentCommandOption)
                {
                    case CommandOption.Project:
                        this.CommandProjectHandle(commandCollection);
                        break;
                    case CommandOption.Material:
                        this.CommandMaterialHandle(commandCollection);
                        break;
                    case CommandOption.Input:
                        this.CommandInputHandle(commandCollection);
                        break;
                    case CommandOption.TempProject:
                        this.CommandTempProjectHandle(commandCollection);
                        break;
                    case CommandOption.DeleteProject:
                        this.CommandDeleteProjectHandle(commandCollection);
                        break;
                    case CommandOption.Quit:
                        {
                            // Defaults to true, so with no export running the quit goes ahead at
                            // once.
                            bool bStopExport = true;
                            if (null != AppManager.CurrentApp.ExportProgressWindow)
                            {
                                // The export window asks the user whether to stop. Only when the
                                // user agrees is the quit flag set and the window closed; shutdown
                                // is then left to the code that follows the export window's
                                // closing.
                                bStopExport = AppManager.CurrentApp.ExportProgressWindow.IsStopExportingFile();
                                if (bStopExport)
                                {
                                    PbProjectMgr.IsExecuteQuitCommand = true;
                                    AppManager.CurrentApp.ExportProgressWindow.CloseWindow();
                                }
                            }
                            else
                            {
                                // The MP4 export progress window is checked the same way. When no
                                // export window of either kind is open, bStopExport stays true and
                                // the quit proceeds.
                                MP4ExportProgress currentExportProgress = AppManager.CurrentApp.WindowWithProgressBar as MP4ExportProgress;
                                if (null != currentExportProgress)
                                {
                                    bStopExport = currentExportProgress.IsStopExportingFile();
                                    if (bStopExport)
                                    {
                                        currentExportProgress.Close();
                                    }
                                }
                                if (bStopExport)
                                {
                                    PbProjectMgr.IsExecuteQuitCommand = true;
                                    // While a project load's progress window is showing, shutdown
                                    // is deferred: the load handlers see IsExecuteQuitCommand
                                    // after ShowProjectLoading returns and call
                                    // ShutdownApplication themselves.
                                    ProjectLoadingProgress projLoadProgress = AppManager.CurrentApp.WindowWithProgressBar as ProjectLoadingProgress;
                                    if (projLoadProgress == null)
                                    {
                                        this.ShutdownApplication();
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Clearing the batch stops it from being handled again. CommandMaterialHandle has
                // already emptied it by removing each entry.
                commandCollection.Clear();
            }
        }

        /// <summary>
        /// Always true, so this receiver accepts every batch offered to it.
        /// </summary>
        public bool CanReceiveCommand
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Only stored and returned here; this class never reads it.
        /// </summary>
        public CommandOption FirstStarstOption
        {
            get
            {
                return this.m_FirstStarstOption;
            }
            set
            {
                this.m_FirstStarstOption = value;
            }
        }

        /// <summary>
        /// Loads only the first entry whose option is Project; other entries are skipped. Nothing
        /// loads if the user picks Cancel at the save prompt in CommandHandleProjectIsChanged.
        /// </summary>
        private void CommandProjectHandle(Collection<ICommandLineCmd> commandCollection)
        {
            if (this.CommandHandleProjectIsChanged())
            {
                PbProjectMgr.IsTempProject = false;
                bool bIsLoadProjectSucceeded = false;
                foreach (ICommandLineCmd iter in commandCollection)
                {
                    if (CommandOption.Project == iter.CommandOption)
                    {
                        bIsLoadProjectSucceeded = this.ShowProjectLoading(iter.Parameter.CommandValue.ToString(), PbProjectMgr.CreateProjectTrack(), AppManager.CurrentApp.MainWindow);
                        break;
                    }
                }
                // Checked even when the load failed, so a quit that arrived during loading still
                // closes the application.
                if (false == PbProjectMgr.IsExecuteQuitCommand)
                {
                    if (bIsLoadProjectSucceeded)
                    {
                        this.TimeLinePreview(AppManager.CurrentApp.MainWindow);
                    }
                }
                else
                {
                    this.ShutdownApplication();
                }
            }
        }

        /// <summary>
        /// Returns false only when the user picks Cancel at the save prompt. The prompt appears
        /// only in the template-update, BGM-update and preview states, for a changed project that
        /// has a timeline. With no main window, or in any other state, it returns true without
        /// asking.
        /// </summary>
        private bool CommandHandleProjectIsChanged()
        {
            bool bReturn = true;
            if (null != AppManager.CurrentApp.MainWindow)
            {
                if ((AppState.asUpdateTemplate == StateManager.CurrentState)
                || (AppState.asUpdateBGM == StateManager.CurrentState)
                || (AppState.asPreview == StateManager.CurrentState))
                {
                    if (null != PbProjectMgr.CurrentProject)
                    {
                        if (PbProjectMgr.IsChanged
                            && null != PbProjectMgr.CurrentProject
                            && null != PbProjectMgr.CurrentProject.TimelineObject)
                        {
                            IMessageBoxParent parent = AppManager.CurrentApp.MainWindow as IMessageBoxParent;
                            if (null != parent)
                            {
                                MessageBoxResult result = PbMessageBox.ShowSaveProjectInfo(parent);
                                switch (result)
                                {
                                    case MessageBoxResult.Yes:
                                        {
                                            // Yes on a never-saved project opens the save-as
                                            // dialog. If that dialog is dismissed, nothing is
                                            // saved, yet the result stays true and the caller goes
                                            // on to load.
                                            if (PbProjectMgr.IsNeverSaved)
                                            {
                                                ISaveFileDialog projSave = OpenFileDialogManager.GetProjectFileSaveDialog(WindowHandleGetter.GetWindowHandle(AppManager.CurrentApp.MainWindow), PbProjectMgr.ProjectIndex);
                                                if (VistaFileDialogResualt.OK == projSave.Show())
                                                {
                                                    PbProjectMgr.SaveProject(projSave.SaveFileName, false, WindowHandleGetter.GetWindowHandle(AppManager.CurrentApp.MainWindow));
                                                }
                                                break;
                                            }
                                            PbProjectMgr.SaveProject(PbProjectMgr.CurrentProject.Filename, false, WindowHandleGetter.GetWindowHandle(AppManager.CurrentApp.MainWindow));
                                            break;
                                        }
                                    case MessageBoxResult.Cancel:
                                        bReturn = false;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // Every non-cancel answer leads to a new load, so the current file's
                        // read-only attribute is put back before another project replaces it.
                        if (bReturn)
                        {
                            RestoreProjectFileReadOnly();
                        }
                    }
                }
            }
            return bReturn;
        }

        /// <summary>
        /// In any state other than material or unknown, the input is not imported; the main window
        /// is only brought to the front. Otherwise each file becomes a play list whose files are
        /// collected as material, and the input file is then deleted. Any error on one file is
        /// swallowed, so the rest of the batch still runs.
        /// </summary>
        private void CommandInputHandle(Collection<ICommandLineCmd> commandCollection)
        {
            if ((AppState.asMaterial != StateManager.CurrentState)
                && (AppState.asUnknown != StateManager.CurrentState))
            {
                if (null != AppManager.CurrentApp.MainWindow)
                {
                    ForegroundSetter.ActiveForeWindow(AppManager.CurrentApp.MainWindow);
                }
            }
            else
            {
                MaterialArrayList mtrCollection = new MaterialArrayList();
                PlayListBuilder playListLoder = null;
                IPlayList pl = null;

                for (int index = 0; index < commandCollection.Count; index++)
                {
                    // Each entry's value is expected to be an ArrayList of path strings.
                    ArrayList files = commandCollection[index].Parameter.CommandValue as ArrayList;

                    for (int i = 0; i < files.Count; i++)
                    {
                        try
                        {
                            // One builder is created for the first file and reused through Reset
                            // for every later file.
                            if (null == playListLoder)
                            {
                                playListLoder = new PlayListBuilder((string)files[i]);
                            }
                            else
                            {
                                playListLoder.Reset((string)files[i]);
                            }

                            pl = playListLoder.Build();
                            if (null != pl)
                            {
                                mtrCollection.AddRange(pl.ReadFiles());
                            }

                            // The input file is consumed: it is deleted after reading, whether or
                            // not a play list was built from it.
                            if (File.Exists((string)files[i]))
                            {
                                System.IO.FileInfo file = new System.IO.FileInfo((string)files[i]);
                                // check read only
                                if (System.IO.FileAttributes.ReadOnly == (file.Attributes & System.IO.FileAttributes.ReadOnly))
                                {
                                    // Setting Normal replaces every attribute. This clears the
                                    // read-only flag, which would otherwise make the Delete call
                                    // fail.
                                    file.Attributes = System.IO.FileAttributes.Normal;
                                }
                                file.Delete();
                            }
                        }
                        catch
                        { }
                    }
                }

                // On a switch into material state, if the main window has not loaded yet, the
                // calling thread waits 500 ms before the material is handed over.
                if (AppState.asMaterial != StateManager.CurrentState)
                {
                    StateManager.SetState(AppState.asMaterial);
                    if ((null != AppManager.CurrentApp.MainWindow) && (false == AppManager.CurrentApp.MainWindow.IsLoaded))
                    {
                        Thread.Sleep(500);
                    }
                }
                // The collected material is passed on only when the main window is a MaterialDlg;
                // otherwise the list is dropped.
                if (0 < mtrCollection.Count)
                {
                    MaterialDlg win = null;
                    if (null != AppManager.CurrentApp.MainWindow)
                    {
                        win = AppManager.CurrentApp.MainWindow as MaterialDlg;
                    }
                    if (null != win)
                    {
                        win.MaterialAreaPart.ShowAddMaterialProgress(mtrCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same state gate as CommandInputHandle. The collection is consumed from the
        /// front, and every entry is removed. Project, UnKnown and Material entries give one path
        /// each, Directory entries give a list, and any other option is dropped. Example: [Material
        /// "a.jpg", Directory ["b.jpg", "c.jpg"]] yields "a.jpg", "b.jpg", "c.jpg" and leaves the
        /// collection empty.
        /// </summary>
        private void CommandMaterialHandle(Collection<ICommandLineCmd> commandCollection)
        {
            if ((AppState.asMaterial != StateManager.CurrentState)
                && (AppState.asUnknown != StateManager.CurrentState))
            {
                if (null != AppManager.CurrentApp.MainWindow)
                {
                    ForegroundSetter.ActiveForeWindow(AppManager.CurrentApp.MainWindow);
                }
            }
            else
            {
                MaterialArrayList mtrCollection = new MaterialArrayList();
                while (null != commandCollection
                    && 0 != commandCollection.Count)
                {
                    ICommandLineCmd command = commandCollection[0];

                    switch (command.CommandOption)
                    {
                        case CommandOption.Project:
                        case CommandOption.UnKnown:
                        case CommandOption.Material:
                            mtrCollection.Add(command.Parameter.CommandValue.ToString());
                            break;
                        case CommandOption.Directory:
                            ArrayList files = (ArrayList)command.Parameter.CommandValue;
                            for (int i = 0; i < files.Count; i++)
                            {
                                mtrCollection.Add(files[i].ToString());
                            }
                            break;
                        default:
                            break;
                    }
                    commandCollection.RemoveAt(0);
                }

                // The main window is switched to material state before the paths are given to its
                // material area, with a 500 ms wait if that window is not loaded yet.
                if (AppState.asMaterial != StateManager.CurrentState)
                {
                    StateManager.SetState(AppState.asMaterial);
                    if ((null != AppManager.CurrentApp.MainWindow) && (false == AppManager.CurrentApp.MainWindow.IsLoaded))
                    {
                        Thread.Sleep(500);
                    }
                }
                if (0 < mtrCollection.Count)
                {
                    MaterialDlg win = null;
                    if (null != AppManager.CurrentApp.MainWindow)
                    {
                        win = AppManager.CurrentApp.MainWindow as MaterialDlg;
                    }
                    if (null != win)
                    {
                        win.MaterialAreaPart.ShowAddMaterialProgress(mtrCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the load as a temp project. It uses the first TempProject entry, or the first
        /// entry when there is none; that entry's value must be a TempProjectParameterArgs. If
        /// IsDeleteProject is set, the file is deleted after the load attempt whether it succeeded
        /// or not, unless a quit arrived during loading.
        /// </summary>
        private void CommandTempProjectHandle(Collection<ICommandLineCmd> commandCollection)
        {
            if (this.CommandHandleProjectIsChanged())
            {
                PbProjectMgr.IsTempProject = true;
                ICommandLineCmd tempProject = null;
                foreach (ICommandLineCmd iter in commandCollection)
                {
                    if (CommandOption.TempProject == iter.CommandOption)
                    {
                        tempProject = iter;
                        break;
                    }
                }
                if (null == tempProject)
                {
                    tempProject = commandCollection[0];
                }
                TempProjectParameterArgs tempProjArgs = (TempProjectParameterArgs)tempProject.Parameter.CommandValue;
                bool bIsLoadProjectSucceeded = this.ShowProjectLoading(tempProjArgs.FileName, PbProjectMgr.CreateProjectTrack(), AppManager.CurrentApp.MainWindow);
                if (false == PbProjectMgr.IsExecuteQuitCommand)
                {
                    if (bIsLoadProjectSucceeded)
                    {
                        this.TimeLinePreview(AppManager.CurrentApp.MainWindow);
                        // Marking the project changed makes the save prompts on close and on
                        // reload apply to the temp project even when loading left it unchanged.
                        if (!PbProjectMgr.IsChanged)
                        {
                            PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(AppManager.CurrentApp.MainWindow));
                        }
                    }
                    else if (null == AppManager.CurrentApp.MainWindow)
                    {
                        PbMaterialMgr.RemoveClearMaterial();
                        StateManager.SetState(AppState.asMaterial);
                    }
                    if (tempProjArgs.IsDeleteProject)
                    {
                        if (File.Exists(tempProjArgs.FileName))
                        {
                            try
                            {
                                File.Delete(tempProjArgs.FileName);
                            }
                            catch
                            { }
                        }
                    }
                }
                else
                {
                    this.ShutdownApplication();
                }
            }
        }

        /// <summary>
        /// Loads the path from the first entry whatever its option is, as a normal project. That
        /// file is then deleted after the load attempt, unless a quit arrived during loading;
        /// delete errors are ignored.
        /// </summary>
        private void CommandDeleteProjectHandle(Collection<ICommandLineCmd> commandCollection)
        {
            if (this.CommandHandleProjectIsChanged())
            {
                PbProjectMgr.IsTempProject = false;
                bool bIsLoadProjectSucceeded = this.ShowProjectLoading(commandCollection[0].Parameter.CommandValue.ToString(), PbProjectMgr.CreateProjectTrack(), AppManager.CurrentApp.MainWindow);
                if (false == PbProjectMgr.IsExecuteQuitCommand)
                {
                    if (bIsLoadProjectSucceeded)
                    {
                        this.TimeLinePreview(AppManager.CurrentApp.MainWindow);
                    }
                    else if (null == AppManager.CurrentApp.MainWindow)
                    {
                        PbMaterialMgr.RemoveClearMaterial();
                        StateManager.SetState(AppState.asMaterial);
                    }
                    if (File.Exists(commandCollection[0].Parameter.CommandValue.ToString()))
                    {
                        try
                        {
                            File.Delete(commandCollection[0].Parameter.CommandValue.ToString());
                        }
                        catch
                        { }
                    }
                }
                else
                {
                    this.ShutdownApplication();
                }
            }
        }

        /// <summary>
        /// Stops the listener that the constructor started.
        /// </summary>
        private void OnApplicationExit(object sender, ExitEventArgs e)
        {
            this.m_processSharer.StopListening();
        }

        /// <summary>
        /// May be called on the listener's thread. In that case it re-posts itself to the
        /// dispatcher at SystemIdle priority, so the second call runs on the UI thread once the
        /// queue is idle and passes CheckAccess.
        /// </summary>
        private void SharerDataReceivedHandler(object sender, DataReceivedEventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                ShowAnotherUsingInfo(System.Windows.Application.Current.MainWindow as IMessageBoxParent);
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new DataReceivedEventHandler(this.SharerDataReceivedHandler), sender, e);
            }
        }

        /// <summary>
        /// Does nothing when the main window cannot host message boxes. Otherwise it restores a
        /// minimized window to Normal and then brings either the main window or the found message
        /// window to the front.
        /// </summary>
        private void ShowAnotherUsingInfo(IMessageBoxParent parent)
        {
            if (null == parent)
            {
                return;
            }

            if (null != parent.WPFWindow && System.Windows.WindowState.Minimized == parent.WPFWindow.WindowState)
            {
                parent.WPFWindow.WindowState = System.Windows.WindowState.Normal;
            }

            if (this.m_IsShownUserMessage)
            {
                string title = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                // FindWindow looks for a top-level window with that class string and the localized
                // title bar name. A zero handle means none is open, and nothing is activated.
                IntPtr handle = APIs.FindWindow("#32770", title);
                if (IntPtr.Zero != handle)
                {
                    ForegroundSetter.ActiveForeWindow(handle);
                }
            }
            else
            {
                ForegroundSetter.ActiveForeWindow(parent.Handle);
            }
        }

        /// <summary>
        /// Closes the windows owned by the main window first, then the main window itself. With no
        /// main window, nothing is closed.
        /// </summary>
        private void ShutdownApplication()
        {
            if (null != AppManager.CurrentApp.MainWindow)
            {
                foreach (Window win in AppManager.CurrentApp.MainWindow.OwnedWindows)
                {
                    win.Close();
                }
                AppManager.CurrentApp.MainWindow.Close();
            }
        }

        /// <summary>
        /// Registered in the constructor; it does nothing.
        /// </summary>
        private void OnProjectCreateEvent(CreateProjectEventArgs e)
        { }

        /// <summary>
        /// Registered in the constructor; it does nothing.
        /// </summary>
        private void OnLoadProjectBegin(LoadProjectBeginEventArgs e)
        { }

        /// <summary>
        /// Runs only for a successful load. It sets IsNewProjectForLoadBGM and, when the project's
        /// template has a UUID, makes the matching non-separator template current and fills its
        /// music. Every match is applied, so when a UUID appears twice, the last match ends up
        /// current.
        /// </summary>
        private void OnLoadProjectEnd(LoadProjectEndEventArgs e)
        {
            if (e.Success)
            {
                PbProjectMgr.IsNewProjectForLoadBGM = true;
                if (null != PbProjectMgr.CurrentProject
                  && null != PbProjectMgr.CurrentProject.TemplateObject)
                {
                    string uuid = PbProjectMgr.CurrentProject.TemplateObject.Uuid;
                    if (!String.IsNullOrEmpty(uuid))
                    {
                        TemplateAdvanceCollection templateChannels = PbTemplateMgr.GetTemplateCollection();
                        foreach (TemplateAdvance iter in templateChannels)
                        {
                            if (!iter.IsSplittor && uuid == iter.Uuid)
                            {
                                PbChannelMgr.ChangeCurrentChannelEx(iter);
                                PbChannelMgr.FillChannelExMusic(iter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the modal progress window closes on a successful, non-empty load.
        /// It returns false without loading if the preview player is waiting or a load is already
        /// running. When RaiseProjectLoadedBegin returns true, a quit is pending and the load is
        /// skipped.
        /// </summary>
        private bool ShowProjectLoading(string projectName, ErrorMessager track, System.Windows.Window parent)
        {
            bool bReturn = false;
            if (this.IsPreviewDlgWaiting())
            {
                return bReturn;
            }

            if (null == this.m_projectLoadWin)
            {
                bool bIsExecuteQuitCommand = PbProjectMgr.RaiseProjectLoadedBegin();
                if (!bIsExecuteQuitCommand)
                {
                    this.PrepareLoading(projectName);
                    this.m_projectLoadWin = new ProjectLoadingProgress();
                    // The window is registered as WindowWithProgressBar so that a Quit command can
                    // find it and defer shutdown until loading returns.
                    AppManager.CurrentApp.WindowWithProgressBar = this.m_projectLoadWin;
                    // With no parent window, for example when the app starts from a command, the
                    // app enters load-project state and the progress window is centered on the
                    // screen instead of being owned.
                    if (null == parent)
                    {
                        StateManager.CurrentState = AppState.asLoadProject;
                        this.m_projectLoadWin.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    }
                    else
                    {
                        m_projectLoadWin.Owner = parent;
                    }
                    // ShowDialog blocks until loading ends, so m_projectLoadWin stays set the
                    // whole time and a nested load request is refused.
                    this.m_projectLoadWin.ShowDialog();
                    bReturn = this.IsLoadProjectSucceeded(parent);
                }
                else
                {
                    this.m_projectLoadWin = null;
                    bReturn = false;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Returns true only in preview state, when the main window is a PreviewDlg whose player's
        /// wait hook reports IsAwaysWait. In that case ShowProjectLoading starts no load.
        /// </summary>
        private bool IsPreviewDlgWaiting()
        {
            bool bReturn = false;
            if (AppState.asPreview == StateManager.CurrentState)
            {
                PreviewDlg win = AppManager.CurrentApp.MainWindow as PreviewDlg;
                if (null != win)
                {
                    bool bWait = WndWaitHook.GetWaitHook(win.Player.WinKey).IsAwaysWait;
                    if (bWait)
                    {
                        bReturn = true;
                    }
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Puts back the read-only attribute that PrepareLoading cleared from the project's file.
        /// Failures are ignored so they never block closing or loading another project.
        /// </summary>
        private static void RestoreProjectFileReadOnly()
        {
            try
            {
                // Only the flag that PrepareLoading recorded decides this, so a file that was
                // writable when it was opened stays writable.
                if (null != PbProjectMgr.CurrentProject
                    && PbProjectMgr.IsProjectFileReadOnly)
                {
                    if (File.Exists(PbProjectMgr.CurrentProject.Filename))
                    {
                        System.IO.FileInfo projectFile = new System.IO.FileInfo(PbProjectMgr.CurrentProject.Filename);
                        projectFile.IsReadOnly = true;
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Runs just before the progress window loads projectName. It records and clears the file's
        /// read-only attribute, records whether the file holds a timeline, and stores the path to
        /// load. It then either clears the old project's sources and material (no timeline) or
        /// raises BeforeMakeTimeline (has a timeline). For a missing file, IsProjectFileReadOnly
        /// keeps its old value.
        /// </summary>
        private void PrepareLoading(string projectName)
        {
            if (File.Exists(projectName))
            {
                System.IO.FileInfo pjName = new System.IO.FileInfo(projectName);
                // check read only
                if (System.IO.FileAttributes.ReadOnly == (pjName.Attributes & System.IO.FileAttributes.ReadOnly))
                {
                    PbProjectMgr.IsProjectFileReadOnly = true;
                    // Normal drops every attribute, not only read-only; RestoreProjectFileReadOnly
                    // later puts back only the read-only attribute.
                    pjName.Attributes = System.IO.FileAttributes.Normal;
                }
                else
                {
                    PbProjectMgr.IsProjectFileReadOnly = false;
                }
            }

            // もし、当該プロジェクト中に、タイムラインが保存されているなら、
            if (PbProjectMgr.CheckHasTimeline(projectName))
            {
                PbProjectMgr.IsLoadingProjectHasTimeline = true;
            }
            else
            {
                PbProjectMgr.IsLoadingProjectHasTimeline = false;
            }

            // The progress window's load is expected to read this path.
            PbProjectMgr.NewProjectFilePathToLoad = projectName;
            if (null != PbProjectMgr.CurrentProject)
            {
                if (null == PbProjectMgr.CurrentProject.TimelineObject)
                {
                    PbSourceMgr.ClearOldCollection();
                    PbSourceMgr.StopAttachImage();
                    PbMaterialMgr.RemoveClearMaterial();
                }
                else if (null != this.BeforeMakeTimeline)
                {
                    this.BeforeMakeTimeline(this, null);
                }
            }
        }

        /// <summary>
        /// Reads the closed progress window's results. A load that was unsuccessful, cancelled,
        /// errored or empty counts as failed. The project is then reset to a new one with its
        /// sources, timeline and material cleared, and the app goes to material state.
        /// m_projectLoadWin is always cleared before returning.
        /// </summary>
        private bool IsLoadProjectSucceeded(Window parent)
        {
            bool bIsLoadProjectSucceeded = false;
            if (null != m_projectLoadWin)
            {
                bIsLoadProjectSucceeded = m_projectLoadWin.LoadProjectSucess;
                MaterialCollection allMateiral = PbMaterialMgr.GetMaterialCollection();
                // The calling thread waits 500 ms before the window's flags are read.
                Thread.Sleep(500);
                // Empty means the window reports an empty project, it has not shown a message yet,
                // and the file held no timeline. Only this case shows the read-error message.
                bool isEmptyProject = !(m_projectLoadWin.LoadProjectMsgShowed)
                                      && m_projectLoadWin.IsEmptyProject
                                      && !PbProjectMgr.IsLoadingProjectHasTimeline;
                bool isCancelOrErrorProject = m_projectLoadWin.LoadProjectCancel
                                              || m_projectLoadWin.LoadProjectErrorOccur;
                if (isEmptyProject
                    || isCancelOrErrorProject
                    || !bIsLoadProjectSucceeded)
                {
                    if (isEmptyProject)
                    {
                        PbMessageBox.ShowProjectFileReadErrorInfo(parent as IMessageBoxParent);
                    }

                    bIsLoadProjectSucceeded = false;
                    PbProjectMgr.CreateProject();
                    PbSourceMgr.ClearOldCollection();
                    PbSourceMgr.StopAttachImage();

                    if ((null != PbProjectMgr.CurrentProject)
                        && (null != PbProjectMgr.CurrentProject.TimelineObject))
                    {
                        PbProjectMgr.DestroyTimeline();
                    }

                    PbMaterialMgr.RemoveClearMaterial();
                    StateManager.SetState(AppState.asMaterial);
                    m_projectLoadWin = null;
                }
                else
                {
                    if (bIsLoadProjectSucceeded)
                    {
                        // Only a successful load raises the load-end notification on PbProjectMgr.
                        PbProjectMgr.RaiseProjectLoadedEnd(bIsLoadProjectSucceeded);
                    }
                    else
                    {
                        PbProjectMgr.CreateProject();
                    }

                    // Example: a file that loads but has neither a stored timeline nor any
                    // material is reset the same way as a failure and returns false, so no preview
                    // is built.
                    if (bIsLoadProjectSucceeded
                        && !PbProjectMgr.IsLoadingProjectHasTimeline
                        && !m_projectLoadWin.IsLoadProjectMaterialNoEmpty)
                    {
                        PbProjectMgr.CreateProject();
                        PbSourceMgr.ClearOldCollection();
                        PbSourceMgr.StopAttachImage();

                        if ((null != PbProjectMgr.CurrentProject)
                            && (null != PbProjectMgr.CurrentProject.TimelineObject))
                        {
                            PbProjectMgr.DestroyTimeline();
                        }

                        PbMaterialMgr.RemoveClearMaterial();
                        StateManager.SetState(AppState.asMaterial);
                        bIsLoadProjectSucceeded = false;
                    }
                }
                m_projectLoadWin = null;
                return bIsLoadProjectSucceeded;
            }
            return bIsLoadProjectSucceeded;
        }

        /// <summary>
        /// Shows the save prompt while the static showing flag is set, and normalizes the result to
        /// Yes, No or Cancel. No saves nothing and returns true; any answer other than Yes or No
        /// returns false as Cancel. Example: closing a never-saved project, answering Yes, then
        /// dismissing the save-as dialog returns false with the result Yes, so ClosingWindowHandler
        /// cancels the close.
        /// </summary>
        private bool SaveProject(Window parentWindow, bool isClosingWin, out MessageBoxResult result)
        {
            bool bIsSuccess = true;
            IntPtr hWnd = WindowHandleGetter.GetWindowHandle(parentWindow);
            // プロジェクトが保存されていません。前回のプロジェクトを更新して終了しますか？
            CommandInterpreter.m_IsSaveProjectMessageShowing = true;
            result = PbMessageBox.ShowSaveProjectInfo(parentWindow as IMessageBoxParent);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    if (PbProjectMgr.IsNeverSaved)
                    {
                        ISaveFileDialog projSave = OpenFileDialogManager.GetProjectFileSaveDialog(hWnd, PbProjectMgr.ProjectIndex);
                        if (VistaFileDialogResualt.OK == projSave.Show())
                        {
                            PbProjectMgr.SaveProject(projSave.SaveFileName, false, hWnd);
                        }
                        else if (isClosingWin)
                        {
                            bIsSuccess = false;
                        }
                    }
                    else
                    {
                        PbProjectMgr.SaveProject(PbProjectMgr.CurrentProject.Filename, false, hWnd);
                    }
                    result = MessageBoxResult.Yes;
                    break;
                case MessageBoxResult.No:
                    result = MessageBoxResult.No;
                    break;
                default:
                    CommandInterpreter.m_IsSaveProjectMessageShowing = false;
                    bIsSuccess = false;
                    result = MessageBoxResult.Cancel;
                    break;
            }
            CommandInterpreter.m_IsSaveProjectMessageShowing = false;
            return bIsSuccess;
        }

        /// <summary>
        /// Builds the timeline only when the project lacks one or the loaded file carried none, and
        /// only when parentWindow is not itself a MakeTimelineProgress. The new progress window
        /// reports IsMakeTimelineOK right after it is built; if that is false, the window is closed
        /// without being shown.
        /// </summary>
        private void MakeTimeline(Window parentWindow)
        {
            MakeTimelineProgress progress = parentWindow as MakeTimelineProgress;
            if (PbProjectMgr.CurrentProject != null)
            {
                if (PbProjectMgr.CurrentProject.TimelineObject == null || PbProjectMgr.IsLoadingProjectHasTimeline == false)
                {
                    if (progress == null)
                    {
                        MakeTimelineProgress win = new MakeTimelineProgress();
                        if (win.IsMakeTimelineOK)
                        {
                            if (null != parentWindow)
                            {
                                // The project is marked changed before the modal window runs, so
                                // the new timeline counts as unsaved work.
                                if (!PbProjectMgr.IsChanged)
                                {
                                    PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(parentWindow));
                                }
                                win.Owner = parentWindow;
                            }
                            AppManager.CurrentApp.WindowWithProgressBar = win;
                            PbProjectMgr.IsProjectChanged = true;
                            win.ShowDialog();
                        }
                        else
                        {
                            win.Close();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects CurrentProject to be non-null. The loading flag is reset, then priorities,
        /// template and audio are applied, TimelineMaked is raised and the old template index is
        /// restored. Template audio that differs from the current template's audio is reclassified.
        /// Example: the project uses "x.mp3", the template uses "y.mp3", and the current channel
        /// lists "x.mp3", so the type becomes Music; if the channel does not list it, the type
        /// becomes OutSide.
        /// </summary>
        private void ChangeToStateWithTimeline()
        {
            PbProjectMgr.IsLoadingProjectHasTimeline = false;
            PbMaterialMgr.SaveAllPriority();
            PbProjectMgr.SetTemplate();
            PbProjectMgr.AddAudio(false);

            // BadShot is checked again only when it is already set, and the checker's result
            // replaces it.
            if (PbProjectMgr.CurrentProject.BadShot)
            {
                PbProjectMgr.CurrentProject.BadShot = SamuraiSkillChecker.CheckSkill(SamuraiElementEnum.NonIntelVideo);
            }

            if (this.TimelineMaked != null)
            {
                this.TimelineMaked(this, null);
            }

            if (null != PbProjectMgr.CurrentProject
                && null != PbProjectMgr.CurrentProject.TemplateObject)
            {
                // Errors while restoring the template index are ignored, so the switch to preview
                // still happens.
                try
                {
                    PbTemplateMgr.SetOldProjectTemplateIndex();
                }
                catch
                {
                }
            }

            if (PbProjectMgr.CurrentProject.AudioType == UserAudioType.Template)
            {
                string musicName = PbProjectMgr.CurrentProject.AudioFile;
                if (!String.IsNullOrEmpty(musicName))
                {
                    if (!PbTemplateMgr.GetCurrentTemplate().AudioFile.Equals(musicName))
                    {
                        // Music 
                        bool bMatchFound = false;
                        if (null != PbChannelMgr.CurrentChannelEx
                            && null != PbChannelMgr.CurrentChannelEx.MusicCollection)
                        {
                            foreach (IMusicData musicObj in PbChannelMgr.CurrentChannelEx.MusicCollection)
                            {
                                if (musicName.Equals(musicObj.Filename))
                                {
                                    bMatchFound = true;
                                    PbProjectMgr.CurrentProject.AudioType = UserAudioType.Music;
                                    break;
                                }
                            }
                        }
                        if (!bMatchFound)
                        {
                            PbProjectMgr.CurrentProject.AudioType = UserAudioType.OutSide;
                        }
                    }
                }
            }

            StateManager.SetState(AppState.asPreview);
        }

        /// <summary>
        /// With no material and no stored timeline, the project is reset and the app goes to
        /// material state. Otherwise it moves to BGM selection. If there is no material at all,
        /// alt_pic.png from the application folder is first added as the only material, with its
        /// date taken from PMB info, and IsLoadMissMaterialMusic is set.
        /// </summary>
        private void ChangeToStateWithNoTimeline()
        {
            // when project has no timeline, not show preview window, indicate materail window
            if ((0 == PbMaterialMgr.GetMaterialNum())
                && (!PbProjectMgr.IsLoadingProjectHasTimeline))
            {
                PbProjectMgr.CreateProject();
                PbSourceMgr.ClearOldCollection();
                PbSourceMgr.StopAttachImage();
                PbMaterialMgr.RemoveClearMaterial();
                StateManager.SetState(AppState.asMaterial);
            }
            else
            {
                if (0 == PbMaterialMgr.GetMaterialNum())
                {
                    string filename = AppDomain.CurrentDomain.BaseDirectory + "alt_pic.png";
                    FacadeException excp;
                    MaterialAdvanceBase meterialData = PbMaterialMgr.AddMaterial(filename, out excp);
                    this.SetDateTimeFromPMB(meterialData);
                    PbMaterialMgr.GetMaterialCollection().Add(meterialData);
                    PbProjectMgr.IsLoadMissMaterialMusic = true;
                }

                StateManager.SetState(AppState.asSelectBGM);
            }
        }

        /// <summary>
        /// Needs both a parent window and a current project, or it returns false at once. Leaving a
        /// changed preview first runs the save prompt, and Cancel aborts. Dragging material into a
        /// MaterialDlg is turned off while the file dialog and the load run. Only the first
        /// selected file is loaded.
        /// </summary>
        private bool LoadNewProjectFile(Window parentWindow)
        {
            bool bIsLoadProjectSucceeded = false;
            if ((null != parentWindow)
                && (null != PbProjectMgr.CurrentProject))
            {
                bool bNeedToSaveProject = (parentWindow is PreviewDlg) && PbProjectMgr.IsChanged;
                MessageBoxResult result;
                // 変わった時のみ、変わったかどうか確認してください
                if (bNeedToSaveProject)
                {
                    result = MessageBoxResult.Yes;
                    if (!SaveProject(parentWindow, false, out result))
                    {
                        return bIsLoadProjectSucceeded;
                    }
                }

                // Runs before the file dialog, so the current file is made read-only again even
                // when the user then cancels the selection.
                RestoreProjectFileReadOnly();

                MaterialDlg win = parentWindow as MaterialDlg;
                if (null != win)
                {
                    win.SetMaterialDragFlag(false);
                }

                IntPtr hWnd = WindowHandleGetter.GetWindowHandle(parentWindow);
                IOpenFileDialog dialog = OpenFileDialogManager.GetProjectFileSelectDialog(hWnd);

                if (VistaFileDialogResualt.OK == dialog.Show())
                {
                    bIsLoadProjectSucceeded = this.ShowProjectLoading((string)dialog.FileNames[0], PbProjectMgr.CreateProjectTrack(), parentWindow);
                }

                if (null != win)
                {
                    win.SetMaterialDragFlag(true);
                }
            }
            return bIsLoadProjectSucceeded;
        }

        /// <summary>
        /// Copies the date from the file's PMB info when it is present and non-empty; otherwise the
        /// material keeps its current date.
        /// </summary>
        private void SetDateTimeFromPMB(IMaterial material)
        {
            string filename = material.Filename;
            IHelperFacade hlpFacade = HelperFacade.CreateInstance();
            IPMBInfo pmbInfo = hlpFacade.GetInfoFromPMB(filename);
            if (null != pmbInfo && !String.IsNullOrEmpty(pmbInfo.DateTime))
            {
                material.DateTime = pmbInfo.DateTime;
            }
        }

        /// <summary>
        /// When a BeforeMakeTimeline handler is attached, the old source collection is cleared
        /// first. The state is then chosen by whether the project has a timeline after
        /// MakeTimeline, not by whether the file carried one.
        /// </summary>
        private void TimeLinePreview(Window parentWindow)
        {
            if (this.BeforeMakeTimeline != null)
            {
                PbSourceMgr.ClearOldCollection();
                PbSourceMgr.StopAttachImage();
            }
            this.MakeTimeline(parentWindow);

            if (null != PbProjectMgr.CurrentProject
                        && null != PbProjectMgr.CurrentProject.TimelineObject)
            {
                ChangeToStateWithTimeline();
            }
            else
            {
                ChangeToStateWithNoTimeline();
            }
        }
    }
}
