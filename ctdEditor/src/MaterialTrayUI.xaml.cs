/*
 * Hosts the material tray window. On load it picks a disc-type navigator from the start parameters
 * and puts it in DiscTypeArea, puts a MaterialMain contents view in MaterialArea, and then enables
 * the window. A static instance lets a later launch forward material, either through GetInstance
 * and AddMaterialbySecondStartUp or as a WM_COPYDATA message caught by the window hook, which
 * defers the add to the dispatcher. When the navigator raises TypeSelected, the chosen mode is
 * copied into MTrayQuitInfo. The Closing and Closed handlers read that mode to decide what to do
 * on exit, such as asking the contents editor to drop its temporary storage only on a normal exit.
 * Modal dialogs turn off dropping on MaterialArea while shown, and HasAnyWindowCovered blocks
 * drops and forwarded material while an owned or popup window is on top.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

using Bravenia.Logic;
using Bravenia.Logic.TemujinApp;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ctdeControls;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Temujin.Model;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class MaterialTrayUI : Window
    {
        #region Constant

        private const string DISC_MSG_CANNOT_BURN_BY_GUEST_ACCOUNT = "DISC_MSG_CANNOT_BURN_BY_GUEST_ACCOUNT";
        /// <summary>
        /// Registry value names read by GetCurrentUserDocmentPath under the ContentAdd module key:
        /// the first for the content-open folder, the second for the project-open folder.
        /// </summary>
        private const string CONTENTADD_OPENDIALOG_KEYWORD_CONTENTOPENPATH = "ContentOpenPath";
        private const string PROJECTOPEN_OPENDIALOG_KEYWORD_PROJECTOPENPATH = "ProjectOpenPath";
        
        /// <summary>
        /// Resource IDs looked up through m_newStringLoader: the BD and DVD titles are used for
        /// those disc types, and the plain one for the full navigator and for message boxes.
        /// </summary>
        private const string ID_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";
        private const string ID_COMMON_TITLEBAR_NAME_BD = "DISC_COMMON_TITLEBAR_NAME_BD";
        private const string ID_COMMON_TITLEBAR_NAME_DVD = "DISC_COMMON_TITLEBAR_NAME_DVD";
        private const string ID_DISC_MSG_ALREADY_LAUNCHED_IN_ANOTHER_DISC_TYPE = "DISC_MSG_ALREADY_LAUNCHED_IN_ANOTHER_DISC_TYPE";

        /// <summary>
        /// Custom data format whose presence in On_Drop marks a drop as PMB material instead of an
        /// Explorer file drop.
        /// </summary>
        private const string CFSTR_CONTENTINFOXML = "ContentInfoXML";   //for mpb drag n drop

        /// <summary>
        /// Win32 message number handled in WndProc to receive material sent by another launch.
        /// </summary>
        private const int WM_COPYDATA = 0x4A;
        /// <summary>
        /// Minimum content size used by root_SizeChanged: below either bound the container grid is
        /// held at this size and scrolling turns on. SCROLLBAR_WIDTH is added to the minimum width
        /// when the contents scroll vertically.
        /// </summary>
        private const int WINDOW_WIDTH = 734;
        private const int WINDOW_HEIGHT = 463;
        private const int SCROLLBAR_WIDTH = 18;

        #endregion

        #region Fields

        /// <summary>
        /// Most recently constructed window; GetInstance clears it once HasClosed is set, so
        /// callers never receive a closed window.
        /// </summary>
        private static MaterialTrayUI m_instance = null;
        private StringLoader m_newStringLoader;
        private RegistryEditor m_registerEditor;
        /// <summary>
        /// Disc-type selector chosen in MaterialTrayUI_Loaded; its TypeSelected event drives
        /// navigator_TypeSelected.
        /// </summary>
        private INavigator m_navigator;
        /// <summary>
        /// Contents view created in MaterialTrayUI_Loaded. It stays null until then, and also when
        /// loading closes the window early, so WndProc and AddMaterialbySecondStartUp check it
        /// before forwarding material.
        /// </summary>
        private MaterialMain m_materialMain;
        private TemujinApp m_temujinApp;
        /// <summary>
        /// Static routed commands shared by every instance of the window, meant for access-key
        /// bindings.
        /// </summary>
        public static RoutedCommand m_AccessKey_Set3D = new RoutedCommand();
        public static RoutedCommand m_AccessKey_RetateClockwise = new RoutedCommand();
        public static RoutedCommand m_AccessKey_RetateCounterClockwise = new RoutedCommand();
        public static RoutedCommand m_AccessKey_DeleteContent = new RoutedCommand();
        public static RoutedCommand m_AccessKey_Exit = new RoutedCommand();
        /// <summary>
        /// Hook delegate and source saved when WndProc is attached in MaterialTrayUI_Loaded.
        /// </summary>
        private HwndSourceHook m_Hook;
        private HwndSource m_HwndSource;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the window disabled. The navigator and contents view are created later in the
        /// Loaded handler, which is also where IsEnabled becomes true, so drops are refused until
        /// loading ends. The TemujinApp is fetched and initialized first so MaterialMain later
        /// receives a ready instance.
        /// </summary>
        public MaterialTrayUI(StartedData info)
        {
            #region startup parameter

            InitializeComponent();
            InitializeTemujinAppForMTray();
            m_newStringLoader = new StringLoader();
            m_registerEditor = new RegistryEditor();
            // StartParam is built from info through the StartedData constructor; OpenVECProject
            // later rewrites its start source and input file.
            StartedData tmpStartInfo = new StartedData(info);
            this.StartParam = tmpStartInfo;
            this.MTrayQuitInfo = new MTrayQuitInfo();
            #endregion

            this.Loaded += new System.Windows.RoutedEventHandler(MaterialTrayUI_Loaded);
            // Subscribes to a static event; OnClosed removes it with an equal delegate, which
            // works because delegate removal compares target and method.
            SyncWindowStateMgr.WindowStateUpdateEvent += new GenericEventHandler(WindowStateUpdate);
            m_instance = this;
            this.IsEnabled = false;
        }

        #endregion

        #region Run-Time Properties
        public StartedData StartParam { get; set; }

        public MTrayQuitInfo MTrayQuitInfo { get; set; }

        /// <summary>
        /// Read from whatever MaterialMain sits in MaterialArea. It is null before
        /// MaterialTrayUI_Loaded has placed the view, or if the child is of another type.
        /// </summary>
        public PlaylistData PlayListData
        {
            get
            {
                if (this.MaterialArea != null && this.MaterialArea.Child != null)
                {
                    MaterialMain materialMain = this.MaterialArea.Child as MaterialMain;
                    if (materialMain != null)
                    {
                        return materialMain.PlayListData;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Set near the end of OnClosed; GetInstance uses it to drop the stale instance.
        /// </summary>
        public bool HasClosed { get; private set; }

        #endregion

        #region Operations

        /// <summary>
        /// Hands the window to WindowPositionManager once its Win32 handle exists, keyed by the
        /// same project and module that OnMTray_Closing uses when saving the position.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            WindowPositionManager.SourceInitialized(this, PelvovanProject.Movie, TemujinModule.MaterialTray, WindowStartupLocation.CenterScreen);
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Returns null both before any window was built and after the last one closed; in the
        /// closed case it also clears the static field.
        /// </summary>
        public static MaterialTrayUI GetInstance()
        {
            if (m_instance != null && m_instance.HasClosed)
            {
                m_instance = null;
            }

            return m_instance;
        }

        /// <summary>
        /// Adds material from a later launch. Does nothing while a dialog or popup covers the
        /// window. If the new disc type is the opposite of the running one (BD versus DVD), a
        /// notice titled with the current disc type is shown, but the material is still passed to
        /// MaterialMain after the notice is dismissed.
        /// </summary>
        public void AddMaterialbySecondStartUp(StartedData info)
        {
            if (HasAnyWindowCovered() == true)
            {
                return;
            }

            this.Activate();

            #region display dialog when user guest drag again 
            // Only the BLURAY/DVD pairs in either order trigger the notice; matching types or any
            // other type skip it.
            if ((info.sdDiscType == NewStartDiscType.BLURAY && StartParam.sdDiscType == NewStartDiscType.DVD)
                || (info.sdDiscType == NewStartDiscType.DVD && StartParam.sdDiscType == NewStartDiscType.BLURAY))
            {
                string Title;
                if (StartParam.sdDiscType == NewStartDiscType.BLURAY)
                {
                    Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME_BD);
                }
                else if (StartParam.sdDiscType == NewStartDiscType.DVD)
                {
                    Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME_DVD);
                }
                else
                {
                    Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME);
                }
                string message = m_newStringLoader.GetString(ID_DISC_MSG_ALREADY_LAUNCHED_IN_ANOTHER_DISC_TYPE);
                MessageBox.Show(message, Title, MessageBoxButton.OK, MessageBoxImage.None);
            }
            #endregion


            // m_materialMain is null until Loaded has run, so an early call only activates the
            // window.
            if (m_materialMain != null)
            {
                m_materialMain.LoadExternalContents(info);
            }
        }
        /// <summary>
        /// Clears the current-main-window registration, disposes the contents view and the
        /// DriverStatusHelper singleton, then sets HasClosed so GetInstance stops returning this
        /// window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            CurrentMainWindowManager.Instance.CurrentMainWindow = null;

            if (this.MaterialArea != null)
            {
                if (this.MaterialArea.Child != null)
                {
                    MaterialMain materialMain = this.MaterialArea.Child as MaterialMain;
                    if (materialMain != null)
                    {
                        materialMain.Dispose();
                    }
                }

                // This removal runs only when MaterialArea exists, because it sits inside that
                // check.
                SyncWindowStateMgr.WindowStateUpdateEvent -= new GenericEventHandler(WindowStateUpdate);
            }

            if (DriverStatusHelper.Instance != null)
            {
                DriverStatusHelper.Instance.Dispose();
            }
            
            HasClosed = true;

            // By this point OnMTray_Closing has already turned OpenProjectCancel and a VEC
            // OpenProject into NomalExit, so those modes release too. DVD, BluRay, QuickBURN and a
            // non-VEC OpenProject skip the release.
            if (this.MTrayQuitInfo.Mode == MTrayQuitMode.NomalExit)
            {
                ReleaseGlobalResource();
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Hook attached in MaterialTrayUI_Loaded. For WM_COPYDATA, lParam points to a
        /// COPYDATASTRUCT whose lpData holds a ParamInfo from another launch. A non-empty file name
        /// is passed on only when no window covers this one and the contents view exists. handled
        /// is never set and Zero is returned, so every message, WM_COPYDATA included, still goes on
        /// to later processing.
        /// </summary>
        protected IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_COPYDATA:
                    {
                        // Both structures are read with the layouts declared by the COPYDATASTRUCT
                        // and ParamInfo types, so the sending side must use the same ParamInfo
                        // layout.
                        COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                        ParamInfo paramData = (ParamInfo)Marshal.PtrToStructure(cds.lpData, typeof(ParamInfo));

                        if (!string.IsNullOrEmpty(paramData.m_FileName))
                        {
                            if (HasAnyWindowCovered() == false && m_materialMain != null)
                            {
                                MTrayStartFromGuest(paramData);
                            }
                        }
                    }
                    break;
            }
            return IntPtr.Zero;
        }

        #endregion

        #region Events
        /// <summary>
        /// Registers the window as the current main window, hooks WndProc, picks the navigator,
        /// then builds MaterialMain and enables the window. For any start combination it cannot
        /// serve, it sets NomalExit and closes, returning before the contents view is built, so
        /// m_materialMain stays null.
        /// </summary>
        private void MaterialTrayUI_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            CurrentMainWindowManager.Instance.CurrentMainWindow = this;

            if (this.MaterialArea != null)
            {
                this.MaterialArea.AllowDrop = true;
            }

            this.Topmost = true;
            this.Activate();

            // The handle exists by Loaded because source initialization has already run, so
            // FromHwnd returns this window's source.
            m_HwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            m_Hook = new HwndSourceHook(WndProc);
            m_HwndSource.AddHook(m_Hook);

            #region create disc selector
            switch (this.StartParam.sdStartSource)
            {
                // A start from a media file needs a menu that allows that disc type. For example,
                // a BLURAY start with the DVD_Only menu falls to the else branch and closes the
                // window.
                case NewStartSource.STARTUP_FROM_SMB:
                    #region Start by media file, skip MT UI, launch app directly
                    if (this.StartParam.sdDiscType == NewStartDiscType.BLURAY)
                    {
                        if (this.StartParam.sdMenu == StartMenuCheck.Blu_Ray_QuickBURN_DVD || this.StartParam.sdMenu == StartMenuCheck.Blu_Ray_Only)
                        {
                            this.m_navigator = new NavigatorBD();

                            this.Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME_BD);
                        }
                        else
                        {
                            this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
                            this.Close();
                            return;
                        }
                    }
                    else if (this.StartParam.sdDiscType == NewStartDiscType.DVD)
                    {
                        if (this.StartParam.sdMenu == StartMenuCheck.Blu_Ray_QuickBURN_DVD || this.StartParam.sdMenu == StartMenuCheck.DVD_Only)
                        {
                            this.m_navigator = new NavigatorDVD();

                            this.Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME_DVD);
                        }
                        else
                        {
                            this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
                            this.Close();
                            return;
                        }
                    }
                    else
                    {
                        this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
                        this.Close();
                        return;
                    }
                    break;
                    #endregion

                // Other start sources pick the navigator from the menu alone: DVD_Only gives
                // NavigatorDVD, Blu_Ray_Only gives NavigatorBD, and Blu_Ray_QuickBURN_DVD gives
                // NavigatorFull with the generic title.
                case NewStartSource.NORMAL_START:
                case NewStartSource.SYS_STARTUP:
                case NewStartSource.CONTROL:
                case NewStartSource.OPEN_VEC_PROJECT:
                default:
                    if (this.StartParam.sdMenu == StartMenuCheck.DVD_Only)
                    {
                        this.m_navigator = new NavigatorDVD();

                        this.Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME_DVD);
                    }
                    else if (this.StartParam.sdMenu == StartMenuCheck.Blu_Ray_Only)
                    {
                        this.m_navigator = new NavigatorBD();

                        this.Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME_BD);
                    }
                    else if (this.StartParam.sdMenu == StartMenuCheck.Blu_Ray_QuickBURN_DVD)
                    {
                        this.m_navigator = new NavigatorFull();

                        this.Title = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME);
                    }
                    else
                    {
                        this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
                        this.Close();
                        return;
                    }
                    // A VEC project start puts the navigator in disc-type select mode and
                    // pre-fills the quit info. Because IsVECProject is set, navigator_TypeSelected
                    // keeps this project path instead of taking the navigator's.
                    if (this.StartParam.sdStartSource == NewStartSource.OPEN_VEC_PROJECT)
                    {
                        this.m_navigator.IsDiscTypeSelectMode = true;
                        this.m_navigator.SetOpenPrjBtnStates();
                        this.MTrayQuitInfo.IsVECProject = true;
                        this.MTrayQuitInfo.Mode = MTrayQuitMode.OpenProject;
                        this.MTrayQuitInfo.ProjectFilePath = this.StartParam.sdInputFileName;
                    }
                    break;
            }
                     

            // Reached only with a navigator assigned, since every branch that leaves it null
            // returns first.
            this.m_navigator.TypeSelected += new OnTypeSelected(navigator_TypeSelected);
            
            if (this.DiscTypeArea != null)
            {
                // The cast yields null if the navigator is not a UserControl, which leaves the
                // area empty.
                this.DiscTypeArea.Child = this.m_navigator as UserControl;
            }
            #endregion

            #region create contents view

            // MaterialMain receives the shared TemujinApp, the start data and this window.
            this.m_materialMain = new MaterialMain(m_temujinApp, this.StartParam, this);


            if (this.MaterialArea != null)
            {
                this.MaterialArea.Child = this.m_materialMain;
            }

            //Drag and Drop operation is permit after load is over.
            this.IsEnabled = true;

            this.Focus();

            #endregion
        }

        /// <summary>
        /// Ignored while a dialog or popup covers the window. The material type is PMB when the
        /// ContentInfoXML format is present, otherwise Explorer when a file list is present, and
        /// Unknown otherwise; strList may be null for a PMB drop. Any exception from
        /// MaterialMain.OnFileDrop is caught and ignored.
        /// </summary>
        private void On_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (HasAnyWindowCovered() == false)
            {
                MaterialTypeEnum materialType = MaterialTypeEnum.Unknown;

                //file drop
                string[] strList = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (e != null)
                {
                    // ContentInfoXML is tested first, so a drag that also carries a file list
                    // still counts as PMB.
                    if (e.Data.GetDataPresent(CFSTR_CONTENTINFOXML))
                    {
                        //drag n drop from MPB
                        materialType = MaterialTypeEnum.PMB;
                    }
                    else if (e.Data.GetData(DataFormats.FileDrop, true) != null)
                    {
                        //drag and drop from EXPLORER
                        materialType = MaterialTypeEnum.Explorer;
                    }
                }

                if (this.MaterialArea != null && this.MaterialArea.Child != null)
                {
                    MaterialMain materialMain = this.MaterialArea.Child as MaterialMain;
                    if (materialMain != null)
                    {
                        try
                        {
                            materialMain.OnFileDrop(strList, materialType, e);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the copy effect unless a dialog or popup covers the window; setting Handled keeps
        /// this choice from being overridden by default handling.
        /// </summary>
        private void DiscSel_DragOver(object sender, DragEventArgs e)
        {
            if (HasAnyWindowCovered() == true)
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                e.Effects = DragDropEffects.Copy;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Sets NomalExit before closing so OnClosed releases the temporary storage.
        /// </summary>
        private void OnClickCancel(object sender, EventArgs e)
        {
            this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
            this.Close();
        }

        /// <summary>
        /// Normalises the quit mode before OnClosed reads it, then saves the window position.
        /// OpenProjectCancel, and OpenProject for a VEC project, become NomalExit; all other modes
        /// pass through unchanged.
        /// </summary>
        private void OnMTray_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.MTrayQuitInfo.Mode == MTrayQuitMode.OpenProjectCancel)
            {
                this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
            }
            else if (this.MTrayQuitInfo.IsVECProject == true && this.MTrayQuitInfo.Mode == MTrayQuitMode.OpenProject)
            {
                this.MTrayQuitInfo.Mode = MTrayQuitMode.NomalExit;
            }

            WindowPositionManager.Save(this, PelvovanProject.Movie, TemujinModule.MaterialTray);
        }

        /// <summary>
        /// Copies the navigator's chosen mode into MTrayQuitInfo and acts on it. For DVD, BluRay
        /// and QuickBURN, VIManager is given the disc type and initialized before the window
        /// closes. isRestartVIM records whether the action went through. If it did not, for example
        /// because the project dialog or the disc wait was cancelled, the mode falls back to
        /// OpenProjectCancel, which a later close turns into a normal exit.
        /// </summary>
        private void navigator_TypeSelected(object sender, RoutedEventArgs e)
        {
            bool isRestartVIM = false;

            if (sender != null)
            {
                INavigator navigator = sender as INavigator;
                if (navigator != null)
                {
                    this.MTrayQuitInfo.Mode = navigator.SelectInfo.Mode;

                    // A VEC project path set at startup or by OpenVECProject is kept; otherwise
                    // the navigator's path replaces it.
                    if (!this.MTrayQuitInfo.IsVECProject)
                    {
                        this.MTrayQuitInfo.ProjectFilePath = navigator.SelectInfo.ProjectFilePath;
                    }

                    if (this.MTrayQuitInfo.Mode == MTrayQuitMode.DVD ||
                        MTrayQuitMode.BluRay == this.MTrayQuitInfo.Mode ||
                        MTrayQuitMode.QuickBURN == this.MTrayQuitInfo.Mode)
                    {
                        // Maps the quit mode to VIManager's QUIT_MODE; for example, BluRay becomes
                        // QUIT_BLURAY.
                        QUIT_MODE quitMode = QUIT_MODE.QUIT_NORMAL;
                        switch (this.MTrayQuitInfo.Mode)
                        {
                            case MTrayQuitMode.DVD:
                                quitMode = QUIT_MODE.QUIT_DVD;
                                break;
                            case MTrayQuitMode.BluRay:
                                quitMode = QUIT_MODE.QUIT_BLURAY;
                                break;
                            case MTrayQuitMode.QuickBURN:
                                quitMode = QUIT_MODE.QUIT_QUICK_BURN;
                                break;
                        }

                        Bravenia.Model.VIManager vim = Bravenia.Model.VIManager.GetInstance();
                        vim.VIManagerSetDiscTypeFromMTrayQuitMode(quitMode);
                        vim.VIManagerWorkItem(VIFUNENUM.FUNC_INITIALIZE);
                    }
                }
                else
                {
                    // A sender that is not an INavigator is treated as a cancel.
                    this.MTrayQuitInfo.Mode = MTrayQuitMode.OpenProjectCancel;
                }
            }

            switch (this.MTrayQuitInfo.Mode)
            {
                case MTrayQuitMode.OpenProject:
                    {
                        if (OnClickOpenProject() == true)
                        {
                            isRestartVIM = true;

                            // Once the dialog picks a file, a VEC project stays open in this
                            // window and loads its contents. Any other project closes the window
                            // with mode OpenProject, which OnMTray_Closing leaves as is, so
                            // OnClosed skips the storage release.
                            bool isVEC = m_temujinApp.GetProjectManagerInterface().IfVecFile(this.MTrayQuitInfo.ProjectFilePath);
                            if (isVEC)
                            {
                                this.MTrayQuitInfo.IsVECProject = true;

                                OpenVECProject();
                            }
                            else
                            {
                                this.MTrayQuitInfo.IsVECProject = false;
                                this.Close();
                            }
                        }
                    }
                    break;

                case MTrayQuitMode.DVD:
                    {
                        // discWatcher_CheckCompleted also sets the mode while the dialog runs. On
                        // success the mode is DVD and the window closes; otherwise the mode ends
                        // as OpenProjectCancel.
                        if (ShowWaitForDiscInsertDialog() == true)
                        {
                            isRestartVIM = true;

                            this.Close();
                        }
                    }
                    break;

                case MTrayQuitMode.BluRay:
                case MTrayQuitMode.QuickBURN:
                    {
                        isRestartVIM = true;

                        this.Close();
                    }
                    break;

                case MTrayQuitMode.NomalExit:
                case MTrayQuitMode.OpenProjectCancel:
                    {
                        isRestartVIM = true;

                        this.Close();
                    }
                    break;
            }

            if (isRestartVIM == false)
            {
                this.MTrayQuitInfo.Mode = MTrayQuitMode.OpenProjectCancel;
            }

        }

        /// <summary>
        /// Raised by the wait dialog. Only a ResultOK from a WaitForDiscInsertDialog sender sets
        /// the mode to DVD; any other result or sender sets OpenProjectCancel.
        /// </summary>
        private void discWatcher_CheckCompleted(object sender, CheckCompletedEventArgs e)
        {
            bool isSuccess = false;
            WaitForDiscInsertDialog w = sender as WaitForDiscInsertDialog;
            if (w != null)
            {
                switch (w.CheckResult)
                {
                    case CheckResult.ResultOK:
                        isSuccess = true;
                        break;

                    case CheckResult.ResultUnknown:
                    case CheckResult.ResultCancel:
                    default:
                        isSuccess = false;
                        break;
                }
            }

            if (isSuccess == true)
            {
                this.MTrayQuitInfo.Mode = MTrayQuitMode.DVD;
            }
            else
            {
                this.MTrayQuitInfo.Mode = MTrayQuitMode.OpenProjectCancel;
            }
        }

        /// <summary>
        /// Toggles the attached InvalidateMeasure value each time it runs, so false becomes true
        /// and back, and each call produces a change.
        /// </summary>
        private void OnWindowStatusChaged(object sender, EventArgs e)
        {
            bool bFlag = InvalidateMeasurePropertyManager.GetInvalidateMeasure(this);
            InvalidateMeasurePropertyManager.SetInvalidateMeasure(this, !bFlag);
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Takes the shared TemujinApp from TemujinEntrance, initializes it only if it is not
        /// already initialized, and then sets the disc format to AVCHD. If the entrance returns
        /// null, the field stays null and ShowWaitForDiscInsertDialog builds no dialog.
        /// </summary>
        private void InitializeTemujinAppForMTray()
        {
            if (m_temujinApp == null)
            {
                m_temujinApp = TemujinEntrance.GetTJApp();
                if (m_temujinApp != null)
                {
                    if (m_temujinApp.IsInitialize() == false)
                    {
                        m_temujinApp.Initialize();
                    }
                    m_temujinApp.SetDiscType(DISC_FORMAT.AVCHD);
                }
            }
        }

        /// <summary>
        /// Keeps the container grid at least WINDOW_WIDTH by WINDOW_HEIGHT and lets the scroll
        /// viewer scroll when the window is smaller. Example with no vertical scrolling: a new size
        /// of 600 by 500 gives minWidth 734, so horizontal scrolling turns on, vertical is
        /// disabled, and the grid becomes 734 wide and 500 high.
        /// </summary>
        private void root_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            double minHeight = WINDOW_HEIGHT;
            double minWidth = WINDOW_WIDTH;
            double scrollbarWidth = SCROLLBAR_WIDTH;

            //check is verticalscroll status
            if (this.m_materialMain != null && this.m_materialMain.IsVerticalScrollable() && this.scrollViewer.VerticalScrollBarVisibility == System.Windows.Controls.ScrollBarVisibility.Auto)
            {
                minWidth += scrollbarWidth;
            }

            //change scrollviewer scrollbar visibility
            if (e.NewSize.Width < minWidth)
            {
                this.scrollViewer.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            }
            else
            {
                this.scrollViewer.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            }

            if (e.NewSize.Height < minHeight)
            {
                this.scrollViewer.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            }
            else
            {
                this.scrollViewer.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            }

            //change container size
            //height
            if (e.NewSize.Height < minHeight)
            {
                this.containerGrid.Height = minHeight;
            }
            else
            {
                this.containerGrid.Height = e.NewSize.Height;
            }

            //Width
            if (e.NewSize.Width < minWidth)
            {
                this.containerGrid.Width = minWidth;
            }
            else if (e.NewSize.Height < minHeight)
            {
                this.containerGrid.Width = e.NewSize.Width - scrollbarWidth;
            }
            else
            {
                this.containerGrid.Width = e.NewSize.Width;
            }

            //change window resize-mode
            if (this.scrollViewer.VerticalScrollBarVisibility == System.Windows.Controls.ScrollBarVisibility.Auto &&
                this.scrollViewer.HorizontalScrollBarVisibility == System.Windows.Controls.ScrollBarVisibility.Auto)
            {
                this.ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
            }
            else
            {
                this.ResizeMode = System.Windows.ResizeMode.CanResize;
            }
        }

        /// <summary>
        /// True when the window owns any WPF windows, or when the last popup reported for its
        /// handle is a different window, such as a native dialog. While covered, drops, drag-over
        /// and forwarded material are refused.
        /// </summary>
        private bool HasAnyWindowCovered()
        {
            bool isCovered = false;

            if (this.OwnedWindows != null && this.OwnedWindows.Count != 0)
            {
                isCovered = true;
            }
            else
            {
                IntPtr ptrOwnedTop = ModelWindowOwnerUtility.GetLastPopupWindow(this);
                IntPtr ptrOwner = new WindowInteropHelper(this).Handle;
                if (ptrOwnedTop != ptrOwner)
                {
                    isCovered = true;
                }
            }

            return isCovered;
        }

        #region implementation for show message type
        /// <summary>
        /// Turns off dropping on MaterialArea while the modal box is shown and turns it back on
        /// afterwards; the box uses the generic title.
        /// </summary>
        private void ShowMessageBox(string strMsgContent, MessageBoxImage image)
        {
            if (this.MaterialArea != null)
            {
                this.MaterialArea.AllowDrop = false;
            }

            string Title = string.Empty;
            Title = m_newStringLoader.GetString( ID_COMMON_TITLEBAR_NAME);
            MessageBox.Show(strMsgContent, Title, MessageBoxButton.OK, image);

            if (this.MaterialArea != null)
            {
                this.MaterialArea.AllowDrop = true;
            }
        }
        #endregion

        /// <summary>
        /// Shows the modal wait dialog owned by this window with dropping turned off, and returns
        /// true only for ResultOK. Without a TemujinApp no dialog is built and false is returned.
        /// An exception from ShowDialog is swallowed and the result is read anyway.
        /// </summary>
        private bool ShowWaitForDiscInsertDialog()
        {
            bool isSuccess = false;

            WaitForDiscInsertDialog waitForDiscInsertDialog = null;
            if (this.m_temujinApp != null)
            {
                waitForDiscInsertDialog = new WaitForDiscInsertDialog(this.m_temujinApp.GetDiscExporterInterface());
                waitForDiscInsertDialog.CheckCompleted += new OnCheckCompleted(this.discWatcher_CheckCompleted);
            }

            if (waitForDiscInsertDialog != null)
            {
                waitForDiscInsertDialog.Owner = this;
                waitForDiscInsertDialog.ShowInTaskbar = false;

                if (this.MaterialArea != null)
                {
                    this.MaterialArea.AllowDrop = false;
                }

                try
                {
                    waitForDiscInsertDialog.ShowDialog();
                }
                catch
                {
                }

                if (this.MaterialArea != null)
                {
                    this.MaterialArea.AllowDrop = true;
                }

                switch (waitForDiscInsertDialog.CheckResult)
                {
                    case CheckResult.ResultOK:
                        isSuccess = true;
                        break;

                    case CheckResult.ResultUnknown:
                    case CheckResult.ResultCancel:
                    default:
                        isSuccess = false;
                        break;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Shows the project open dialog, starting in the saved project folder or in Documents. On
        /// OK with at least one file, the first file is stored in MTrayQuitInfo.ProjectFilePath and
        /// true is returned. Returns false when the window has no handle yet, on cancel, on an
        /// empty selection, or on any exception.
        /// </summary>
        private bool OnClickOpenProject()
        {
            bool Result = false;

            try
            {
                IntPtr handle = IntPtr.Zero;
                handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                if (handle == IntPtr.Zero)
                {
                    Result = false;
                    return Result;
                }

                //get initial directory
                string InitialDirectory = GetCurrentUserDocmentPath(true);

                IOpenFileDialog openFileDialog = OpenFileDialogManager.GetProjectFileSelectDialog(handle, InitialDirectory);

                if (this.MaterialArea != null)
                {
                    this.MaterialArea.AllowDrop = false;
                }

                #region shows the dialog

                // The object returned by the manager is shown through IVistaFileDialog, so it must
                // implement both that interface and IOpenFileDialog.
                if (VistaFileDialogResualt.OK == ((IVistaFileDialog)openFileDialog).Show())
                {
                    System.Collections.ArrayList alOpenFiles = openFileDialog.FileNames;
                    if (alOpenFiles == null || alOpenFiles.Count < 1)
                    {
                        Result = false;
                    }
                    else
                    {
                        this.MTrayQuitInfo.ProjectFilePath = openFileDialog.FileNames[0].ToString();
                        Result = true;
                    }
                }
                #endregion

                if (this.MaterialArea != null)
                {
                    this.MaterialArea.AllowDrop = true;
                }
            }
            catch
            {
                this.IsEnabled = true;
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Keeps the tray open for a VEC project: the navigator switches to disc-type select mode,
        /// and the start data is rewritten as an OPEN_VEC_PROJECT start with the chosen path, then
        /// passed to MaterialMain to load.
        /// </summary>
        private void OpenVECProject()
        {
            this.m_navigator.IsDiscTypeSelectMode = true;
            this.m_navigator.SetOpenPrjBtnStates();

            this.StartParam.sdStartSource = NewStartSource.OPEN_VEC_PROJECT;
            this.StartParam.sdInputFileName = this.MTrayQuitInfo.ProjectFilePath;
            this.m_materialMain.LoadExternalContents(this.StartParam);
        }

        /// <summary>
        /// Reads the saved folder from the registry, using the project-open value when IsMyDocument
        /// is true and the content-open value otherwise. It falls back to Documents or Pictures
        /// when the saved value is empty, does not exist, or cannot be checked. Result true means
        /// the fallback is used.
        /// </summary>
        private string GetCurrentUserDocmentPath(bool IsMyDocument)
        {
            bool Result = false;

            string CurrentUserDocmentPath = string.Empty;
            if (IsMyDocument == false)
            {
                //Read User Setting Path
                CurrentUserDocmentPath = this.m_registerEditor.ReadValue(PelvovanProject.Movie, TemujinModule.ContentAdd, CONTENTADD_OPENDIALOG_KEYWORD_CONTENTOPENPATH);
            }
            else
            {
                //Read User Setting Path
                CurrentUserDocmentPath = this.m_registerEditor.ReadValue(PelvovanProject.Movie, TemujinModule.ContentAdd, PROJECTOPEN_OPENDIALOG_KEYWORD_PROJECTOPENPATH);
            }
            if (string.IsNullOrEmpty(CurrentUserDocmentPath))
            {
                Result = true;
            }
            else
            {
                try
                {
                    // DirectoryInfo throws on a malformed path; the catch below treats that as a
                    // fallback case.
                    System.IO.DirectoryInfo DI = new System.IO.DirectoryInfo(CurrentUserDocmentPath);
                    if (DI.Exists == true)
                    {
                        Result = false;
                    }
                    else
                    {
                        Result = true;
                    }
                }
                catch
                {
                    Result = true;
                }
            }

            if (Result == true)
            {
                if (IsMyDocument == true)
                {
                    CurrentUserDocmentPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    CurrentUserDocmentPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
            }
            else
            {
                CurrentUserDocmentPath.Trim();
            }

            return CurrentUserDocmentPath;
        }

        /// <summary>
        /// Returns StartParam.sdUserType unchanged.
        /// </summary>
        private bool CheckIsStartByGuest()
        {
            bool bReturn = false;
            if (this.StartParam.sdUserType)
            {
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// Builds start data from the WM_COPYDATA parameters and queues AddMaterialbySecondStartUp
        /// at ApplicationIdle, so the add runs after the window procedure has returned rather than
        /// inside it. Messages whose argument count is not 2 or 3 are dropped.
        /// </summary>
        private void MTrayStartFromGuest(ParamInfo paramData)
        {
            StartedData tmp2StartInfo = new StartedData();

            string Title = m_newStringLoader.GetString( ID_COMMON_TITLEBAR_NAME);

            #region set parameter for add material; boot media and content media

            tmp2StartInfo.sdDiscType = paramData.m_DisckType;
            tmp2StartInfo.sdInputFileName = paramData.m_FileName;
            tmp2StartInfo.sdStartSource = paramData.m_StartAppType;

            if (paramData.iArgCount > 3 || paramData.iArgCount <= 1)
            {
                return;
            }
            #endregion
            // Because the call is deferred, the covered check in AddMaterialbySecondStartUp runs
            // again at idle time.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart(delegate
            {
                AddMaterialbySecondStartUp(tmp2StartInfo);
            }));

        }

        [DllImport("user32.dll")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);


        [DllImport("user32.dll")]
        public static extern int SetCursor(IntPtr hCursor);

        /// <summary>
        /// Asks the contents editor to remove its temporary storage; OnClosed calls this only when
        /// the final mode is NomalExit.
        /// </summary>
        private void ReleaseGlobalResource()
        {
            bool bResult = false;
            if (m_temujinApp != null)
            {
                IContentsEditor contentsEditor = m_temujinApp.GetContentsEditorInterface();
                if (contentsEditor != null)
                {
                    bResult = contentsEditor.KillTemStorage();
                }
            }
        }

        /// <summary>
        /// Handler for SyncWindowStateMgr's static event. It brings this window to the foreground
        /// through WindowHelper and ignores any exception.
        /// </summary>
        private void WindowStateUpdate()
        {
            try
            {
                WindowHelper wh = new WindowHelper(this);
                wh.SetForegroundWindows();
            }
            catch
            {
            }
        }
        #endregion
    }
}
