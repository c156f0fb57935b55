/*
 * Runs the startup sequence of the disc authoring window. It makes sure the shared TemujinApp
 * exists and is initialized, asks the editor which template menus are usable, and loads all
 * templates on a worker thread while the user picks a start path. That path comes from the
 * material tray, the BDJ mode dialog or the template selector. The successful paths set up the
 * object returned by TemujinBaseUI.GetMainUI and then show TemujinMainUI modally. The chosen
 * format is kept in m_discFormateSelect and is pushed to the app and the editor before the
 * authoring server is created and checked. A cancelled selection or a failed server check shuts
 * the application down.
 */
using Bravenia.Model;
namespace Bravenia
{
	using System;
	using System.IO.Compression;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Input;
	using System.Text;

	using Bravenia.Logic.DiscEditor;
	using Temujin.Model;
	using System.ComponentModel.Design;
	using Bravenia;
	using Bravenia.UI.Base;

	using Bravenia.Logic.TemujinApp;
	using ctdeDefinition = Bravenia.UI.ctdeDefinition;
	using TemplateNavigator = Bravenia.UI.TemplateNavigator;

    using ASProxy;
    using Bravenia.UI.ctdeControls;

    public partial class  TemujinEntrance: Window
    {
        /// <summary>@brief Define the ID of the help file</summary>
        private const string IDH_TEMPLATE = "011";
        private const string START_ONIMUSHA_BY_BDAV = "/UI:Disk;BDAV";
        private const string START_ONIMUSHA_BY_DVDVR = "/UI:Disk;DVD-VR";

        private const string PARAMETER_FORMAT_CTDE_TO_CALL_EXPORTER = "{0}";
        private const string PARAMETER_FORMAT_PMB_TO_CALL_EXPORTER = "{0} /input \"{1}\"";

        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        private const string ID_AUTHORSERVER_INITIAL_FAILED = "DISC_MSG_ERROR_AUTHORING_SERVER_INITIALIZE_FAILED";
        private const string ID_AUTHORING_SUBMODULE_INVALID = "DISC_MSG_AUTHORING_SUBMODULE_INVALID";
        private const string ID_DVDTEMPLATE_NOTFIND = "DISC_MSG_TEMPLATE_FILES__INVALID";
        private const string ID_DISC_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";

        /// <summary>
        /// Lazily created window instance handed out by GetMainUI. The constructor is private, so
        /// code outside the class gets the window only through that method.
        /// </summary>
        private static TemujinEntrance m_TemujinEntranceUI = null;
        /// <summary>
        /// Static, so GetTJApp and every instance method share one logic object. Each entry point
        /// creates it with the system language type if it is still null.
        /// </summary>
        private static Bravenia.Logic.TemujinApp.TemujinApp m_tjApp = null;

        public static RoutedCommand ONHELPDOC = new RoutedCommand();
        public static RoutedCommand m_select_K = new RoutedCommand();

        /// <summary>
        /// Playlist read from the material tray after it closes. Both main-screen paths hand it to
        /// the base UI as MaterialTrayData.
        /// </summary>
        private Bravenia.Model.PlaylistData _materialPlayListData;


        /// <summary>
        /// Set by SelectTemplateInStartup to BDMVStart or DVDStart and copied to BaseUIStartupType
        /// by EntranceOnOK. It keeps its default if that selector never ran.
        /// </summary>
        private Bravenia.UI.ctdeDefinition.StartAppType TmpStartTpye;

        /// <summary>
        /// Created at most once per window and never reset. Later Join calls on a thread that has
        /// already finished return at once.
        /// </summary>
        private System.Threading.Thread m_threadTemplateLoad = null;

        /// <summary>Base class of the creation part template (general source lin)</summary>
        private Bravenia.UI.Base.TemujinBaseUI m_TemujinBaseUI = null;

        /// <summary>Pre formatting information</summary>
        private Bravenia.Model.DiscFormatSelect m_discFormateSelect = null;

        /// <summary>Pointer of the editing part interface</summary>
        private IDiscEditorManager m_discEditor = null;

        /// <summary>Project specified with the start</summary>
        private string m_ProjectFileName = "";

        /// <summary>Operation state</summary>
        private StartMode m_RunMode = StartMode.UnKnown;

        /// <summary>Who called it when I invoked it</summary>
        private StartSource m_CallSource = StartSource.UnKnown;

        /// <summary>Initial configuration</summary>
        private DISC_FORMAT m_defaultFormat = DISC_FORMAT.DISC_FORMAT_DVD_R_NORMAL;

        private PageType m_pageSelected = PageType.NULLPage;

        /// <summary>String of getting</summary>
        private Bravenia.UI.ResourceLoad.StringLoader m_StringLoader = new Bravenia.UI.ResourceLoad.StringLoader();

        /// <summary> regarding Onimusha Activate </summary>

        private bool m_isOnOK = false;

        /// <summary>Constructor</summary>
        private TemujinEntrance()
        {
            InitializeComponent();

            m_newStringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
        }

        /// <summary>
        /// Opens a project file given at startup. The order of steps matters: the authoring server
        /// is created before TemujinApp.Initialize, and the editor interface is stored before
        /// CheckUsableTemplates, which queries it through m_discEditor.
        /// </summary>
        public void OnOpeningPrjFile(ctdeDefinition.StartedData StartupInfo)
        {
            // This is a constructor of a new UI.
            if (m_tjApp == null)
            {
                m_tjApp = new TemujinApp(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
            }
            if (m_tjApp.IsInitialize() == false)
            {
                m_tjApp.GetDiscExporterInterface().CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                m_tjApp.Initialize();
            }
            SetLogicInterface(m_tjApp.GetDiscEditorInterface());

            ctdeDefinition.StartMenuCheck Menuselect = this.CheckUsableTemplates();
            // Only a DVD-only result turns on the loader's DVD-only flag; every other result,
            // including not-running, passes false.
            bool IsDVDOnly = ctdeDefinition.StartMenuCheck.StartMenuCheck_DVDOnly == Menuselect;

            if (null == m_threadTemplateLoad)
            {
                // Starts only when no loader exists yet. A later call reuses the first thread,
                // which the normal path below joins.
                m_threadTemplateLoad = new System.Threading.Thread(
                new System.Threading.ThreadStart(() =>
                {
                    LoadTemplates(IsDVDOnly);
                }));
                m_threadTemplateLoad.Start();
            }

            //Finish the Establishment
            // If file path is included in start parameter and file extension is ".bdj", Title Edit Mode Dialog is shown.
            if (ProjectHelper.IsBDJProjectFile(StartupInfo.sdInputFileName) == true)
            {
                // EntranceBDJAddMode calls SetDiscFormat on this object, so it has to exist before
                // add mode starts.
                if (null == m_discFormateSelect)
                {
                    m_discFormateSelect = new Bravenia.Model.DiscFormatSelect();
                }

                // Shown modally, so the template loader keeps running on its own thread while the
                // user chooses.
                BDJPrjModeSelectDialog PrjModeDialog = new BDJPrjModeSelectDialog();
                PrjModeDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                PrjModeDialog.ShowDialog();

                // IsAddMode is a nullable result. Null returns with no window opened, true
                // switches to BD add mode, and false falls through to the normal project start
                // below.
                if (PrjModeDialog.IsAddMode == null) return;
                if (PrjModeDialog.IsAddMode == true)
                {
                    // Add mode copies these two fields to the base UI as CallSource and
                    // ProjectFileName.
                    m_CallSource = StartSource.ProjectFile;
                    m_ProjectFileName = StartupInfo.sdInputFileName;

                    //Set BD Add mode.
                    this.EntranceBDJAddMode();
                    return;
                }
            }
            // Declared as a local, so the m_TemujinBaseUI field is not assigned on this path.
            TemujinBaseUI m_TemujinBaseUI;
            m_TemujinBaseUI = TemujinBaseUI.GetMainUI();
            m_TemujinBaseUI.BaseUIStartupType = ctdeDefinition.StartAppType.ProjectStart;
            m_TemujinBaseUI.ProjectFileName = StartupInfo.sdInputFileName;
            m_TemujinBaseUI.CallSource = StartSource.ProjectFile;

            // There is a process to wait for template loading.
            if (m_threadTemplateLoad != null)
            {
                // Blocks until LoadTemplates finishes, so the main screen opens only after loading
                // is done.
                m_threadTemplateLoad.Join();
            }
            TemujinMainUI TemujinMainUI = new TemujinMainUI();
            TemujinMainUI.ShowDialog();
        }

        /// <summary>
        /// Default startup path. It rejects template results that cannot start, starts the loader,
        /// shows the material tray modally and lets the tray's quit information pick the next step.
        /// Any exception thrown inside is caught and ignored, so the method then simply returns.
        /// </summary>
        public void OnLoadedEntrance(ctdeDefinition.StartedData StartupInfo)
        {
            try
            {
                // Loaded up front because three separate branches below show the same error box.
                string msg = m_StringLoader.GetString(ID_DVDTEMPLATE_NOTFIND);
                string msg2 = m_StringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME);


                // Constructor generation of the logic interface.
                if (m_tjApp == null)
                {
                    m_tjApp = new TemujinApp(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                }

                SetLogicInterface(m_tjApp.GetDiscEditorInterface());

                // True only on the DVD-only branch. It becomes the loader thread's DVD-only flag.
                bool IsDVD1xq = false;


                ctdeDefinition.StartMenuCheck Menuselect = this.CheckUsableTemplates();

                // Worked cases: DVD-only with disc type None_DFORMAT shows the error and returns,
                // and DVD-only with any other disc type continues with IsDVD1xq true. BD-only
                // always shows the error. The any-menu result continues with IsDVD1xq false, and
                // the not-running result shows the error.
                if (ctdeDefinition.StartMenuCheck.StartMenuCheck_DVDOnly == Menuselect)
                {
                    // StartupInfo is passed to MaterialTrayUI later, so the menu result goes with
                    // it.
                    StartupInfo.sdMenu = ctdeDefinition.StartMenuCheck.StartMenuCheck_DVDOnly;
                    IsDVD1xq = true;
                    if (StartupInfo.sdDiscType == ctdeDefinition.NewStartDiscType.None_DFORMAT)
                    {
                        MessageBox.Show(msg, msg2, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                else if (ctdeDefinition.StartMenuCheck.StartMenuCheck_BDOnly == Menuselect)
                {
                    StartupInfo.sdMenu = ctdeDefinition.StartMenuCheck.StartMenuCheck_BDOnly;
                    MessageBox.Show(msg, msg2, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (ctdeDefinition.StartMenuCheck.StartMenuCheck_SelectAnyMenu_BDAV == Menuselect)
                {
                    StartupInfo.sdMenu = ctdeDefinition.StartMenuCheck.StartMenuCheck_SelectAnyMenu_BDAV;
                }
                else
                {
                    MessageBox.Show(msg, msg2, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                //The thing is needed for constructions.
                m_tjApp.GetDiscExporterInterface().Destroy();

                // A new selection object replaces any earlier one, so the format choice starts
                // over on this path.
                m_discFormateSelect = new Bravenia.Model.DiscFormatSelect();

                if (m_tjApp.IsInitialize() == false)
                {
                    m_tjApp.GetDiscExporterInterface().CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                    m_tjApp.Initialize();
                }

                // Only the first call starts the loader. If OnOpeningPrjFile already created one,
                // that thread and its DVD-only flag stay in use.
                if (null == m_threadTemplateLoad)
                {
                    m_threadTemplateLoad = new System.Threading.Thread(
                        new System.Threading.ThreadStart(() =>
                        {
                            LoadTemplates(IsDVD1xq);
                        }));
                    m_threadTemplateLoad.Start();
                }
                //At that time, selecting a form is not done.

                // The start of the material tray
                MaterialTrayUI materialtray = new MaterialTrayUI(StartupInfo);

                // ShowDialog blocks until the tray closes; its playlist and quit information are
                // read only after that.
                materialtray.ShowDialog();
                _materialPlayListData = materialtray.PlayListData;

                MTRAYOnDecideStartMode(materialtray.MTrayQuitInfo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the loader thread and calls the editor's LoadTemplates_All. Both callers create
        /// m_tjApp before starting the thread, so the null check only skips loading when no app
        /// exists.
        /// </summary>
        private void LoadTemplates(bool bIsOnlyDVD)
        {
            if (m_tjApp != null)
            {
                IDiscEditorManager discEditor = m_tjApp.GetDiscEditorInterface();
                discEditor.LoadTemplates_All(bIsOnlyDVD);
            }
        }

        /// <summary>
        /// Dispatches on how the material tray was closed. A VEC project first records its path in
        /// the static TemujinAppMgr.AppStartData. EntranceOnOK and EntranceBDJAddMode later read it
        /// to replace the project file name.
        /// </summary>
        private void MTRAYOnDecideStartMode(Bravenia.UI.ctdeDefinition.MTrayQuitInfo MTrayInfo)
        {
            if (MTrayInfo.IsVECProject)
            {
                TemujinAppMgr.AppStartData.sdStartSource = ctdeDefinition.NewStartSource.VECProject;
                TemujinAppMgr.AppStartData.sdInputFileName = MTrayInfo.ProjectFilePath;
            }

            switch (MTrayInfo.Mode)
            {
                case ctdeDefinition.MTrayQuitMode.BDAV:
                    // BD authoring mode -> BD authoring launch in Add Mode.
                    {
                        // Joined here because EntranceBDJAddMode does not wait for templates
                        // itself, while SelectTemplateInStartup joins on its own.
                        if (null != m_threadTemplateLoad)
                        {
                            m_threadTemplateLoad.Join();
                        }
                        this.EntranceBDJAddMode();
                        break;
                    }
                case ctdeDefinition.MTrayQuitMode.BDMV:
                case ctdeDefinition.MTrayQuitMode.DVD:
                    {
                        SelectTemplateInStartup(MTrayInfo.Mode);
                        break;
                    }
                case ctdeDefinition.MTrayQuitMode.ProjectFile:
                    // Start with prepared project file selected
                    m_tjApp.GetDiscExporterInterface().CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());

                    // The new StartedData carries only the chosen file name; its other fields keep
                    // their defaults.
                    Bravenia.UI.ctdeDefinition.StartedData tempstartup = new Bravenia.UI.ctdeDefinition.StartedData();
                    tempstartup.sdInputFileName = MTrayInfo.ProjectFilePath;
                    this.OnOpeningPrjFile(tempstartup);
                    break;
                case ctdeDefinition.MTrayQuitMode.None:
                default:
                    // None or any mode not listed above ends the application.
                    Application.Current.Shutdown();
                    break;
            }

        }

        /// <summary>
        /// This method Shows TemplateSelect UI to user in StartUp Page when start BD authoring or SmartWSsetup.
        /// </summary>
        /// <param name="MTrayInfo">A flag indicating user selection in RegMan.
        ///  This argument must be "BDMV", "DVD". In case of other value, it is invalid.</param>
        private void SelectTemplateInStartup(ctdeDefinition.MTrayQuitMode MTrayInfo)
        {
            // Constructor generation of the logic interface.

            if (m_tjApp == null)
            {
                m_tjApp = new TemujinApp(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
            }
            if (m_tjApp.IsInitialize() == false)
            {
                m_tjApp.GetDiscExporterInterface().CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                m_tjApp.Initialize();
            }

            // There is a process to wait for Template loading.
            if (null != m_threadTemplateLoad)
            {
                // The loader must finish before TemplateSelect is built from the same app, so the
                // selector starts with the loaded templates.
                m_threadTemplateLoad.Join();
            }

            //Generate TemplateSelectUI.
            TemplateNavigator.TemplateSelect TemplateSelectUI;
            // Only BDMV and DVD open the selector; any other mode returns at once with no dialog
            // and no shutdown.
            switch (MTrayInfo)
            {
                case ctdeDefinition.MTrayQuitMode.BDMV:
                    TmpStartTpye = ctdeDefinition.StartAppType.BDMVStart;
                    TemplateSelectUI = new TemplateNavigator.TemplateSelect(m_tjApp, TemplateNavigator.APPMODE.STARTUP_BDMV);
                    break;
                case ctdeDefinition.MTrayQuitMode.DVD:
                    TmpStartTpye = ctdeDefinition.StartAppType.DVDStart;
                    TemplateSelectUI = new TemplateNavigator.TemplateSelect(m_tjApp, TemplateNavigator.APPMODE.STARTUP_DVD);
                    break;
                default:
                    return;
            }
            TemplateSelectUI.ShowDialog();
            //Get the result of template selection in StartUP Page.
            TemplateNavigator.SelectOptions SelectProcess = TemplateSelectUI.TemplateSelectInfo;

            if (SelectProcess.IsCloseByUser == true)//When this UI is closed by user, IsCloseByUser is true.
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // BDV, BD, BDMV, AVCHD and DVD_R_AVCHDLIMIT store that format before EntranceOnOK, and
            // an unlisted format falls back to BDMV. DVD_R_NORMAL stores nothing and returns.
            // Example: choosing BDV stores BDV, which WriteRegedit records, but EntranceOnOK opens
            // the main screen only for BDMV, DVD_R_AVCHDLIMIT and BD.
            switch (SelectProcess.DiscFormat)//Set DiscFormat selected in TemplateSelect UI.
            {
                case DISC_FORMAT.DISC_FORMAT_BDV:
                    m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_BDV);
                    this.EntranceOnOK(SelectProcess.CategoryGuid, SelectProcess.TemplateIndex, SelectProcess.isCanChangeBackground);
                    break;
                case DISC_FORMAT.DISC_FORMAT_BD:
                    m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_BD);
                    this.EntranceOnOK(SelectProcess.CategoryGuid, SelectProcess.TemplateIndex, SelectProcess.isCanChangeBackground);
                    break;
                case DISC_FORMAT.DISC_FORMAT_BDMV:
                    m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_BDMV);
                    this.EntranceOnOK(SelectProcess.CategoryGuid, SelectProcess.TemplateIndex, SelectProcess.isCanChangeBackground);
                    break;
                case DISC_FORMAT.DISC_FORMAT_AVCHD:
                    m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_AVCHD);
                    this.EntranceOnOK(SelectProcess.CategoryGuid, SelectProcess.TemplateIndex, SelectProcess.isCanChangeBackground);
                    break;
                case DISC_FORMAT.DISC_FORMAT_DVD_R_AVCHDLIMIT:
                    m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_DVD_R_AVCHDLIMIT);  /* * This is for DR60AVCHD */
                    this.EntranceOnOK(SelectProcess.CategoryGuid, SelectProcess.TemplateIndex, SelectProcess.isCanChangeBackground);
                    break;
                case DISC_FORMAT.DISC_FORMAT_DVD_R_NORMAL:
                    break;
                default:
                    m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_BDMV);
                    this.EntranceOnOK(SelectProcess.CategoryGuid, SelectProcess.TemplateIndex, SelectProcess.isCanChangeBackground);
                    break;
            }
        }

        /// <summary>
        /// OnimushaCA   EntranceOnOK include below method.
        /// Phase 2 Now This method include in OnimushaCA.
        /// </summary>
        /// <param name="CategoryGuid">GUID of Template.</param>
        /// <param name="TemplateIndex">Index of Template.</param>
        private void EntranceOnOK(ASProxy.LGuid CategoryGuid, int TemplateIndex, bool IsChangeBackG)
        {

            //We can't get discformat from aut because the thing is needed for constructions.
            m_tjApp.GetDiscExporterInterface().Destroy();

            // Only BDV and AVCHD are written to the registry; for other formats this call writes
            // nothing.
            WriteRegedit(m_discFormateSelect.GetDiscFormat());

            // GetFormatSelected returns m_discFormateSelect itself, so this is the object the
            // caller has just set.
            Bravenia.Model.DiscFormatSelect discformat = this.GetFormatSelected();

            // If there is a format that does not exist, it is not going to be out of the bottom.
            DISC_FORMAT format = discformat.GetDiscFormat();

            // Only these three formats continue to the main screen; any other format leaves the
            // method with nothing shown.
            if ((format == DISC_FORMAT.DISC_FORMAT_BDMV)
                || (format == DISC_FORMAT.DISC_FORMAT_DVD_R_AVCHDLIMIT)
                || (format == DISC_FORMAT.DISC_FORMAT_BD)
               )
            {
                // Any exception from here until the main screen closes is caught and ignored.
                try
                {
                    // The disc type and the editor format are set before the exporter's authoring
                    // server is created again below.
                    m_tjApp.SetDiscType(format);
                    //Format type setting for Editor.
                    SetFormatToEditor();

                    Bravenia.Logic.DiscExportor.IDiscExport Exporter = m_tjApp.GetDiscExporterInterface();

                    //System Information method
                    if (null != Exporter)
                    {
                        Exporter.CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());

                        if (AuthoringServerResult.AuthoringServerResult_OK != Exporter.CheckAuthoringServerStatus())
                        {
                            //No motion can be done.
                            Exporter.Destroy();

                            // The warning.
                            string msg = m_StringLoader.GetString(ID_AUTHORSERVER_INITIAL_FAILED);
                            string title = m_StringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME); //get form executing assembly                        
                            MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Hand);
                            // Shutdown is only requested, so this method returns here without
                            // opening the main screen.
                            Application.Current.Shutdown();
                            return;
                        }
                    }

                    IDiscEditorManager DiscEditor = m_tjApp.GetDiscEditorInterface();
                    if (null != DiscEditor)
                    {
                        // The template set was done.
                        DiscEditor.SetDiscFormat(discformat);
                        // TemplateIndex is cast from int to uint; in the default unchecked context
                        // a negative index wraps to a large value instead of throwing.
                        DiscEditor.SaveTemplate(CategoryGuid, (uint)TemplateIndex);
                    }

                    // Every property is set on the object from TemujinBaseUI.GetMainUI before
                    // ShowDialog. ExportFormat has to be assigned before SetLoadOnlineAlbumMenu,
                    // which is passed that value.
                    m_TemujinBaseUI = TemujinBaseUI.GetMainUI();
                    m_TemujinBaseUI.BaseUIStartupType = this.TmpStartTpye;
                    m_TemujinBaseUI.IsCanChangeMovie = IsChangeBackG;
                    m_TemujinBaseUI.ExportFormat = format;
                    m_TemujinBaseUI.SetLoadOnlineAlbumMenu(m_TemujinBaseUI.ExportFormat);

                    // Generate a shell of an instance.
                    TemujinMainUI TemujinMainUI = new TemujinMainUI();

                    m_TemujinBaseUI.CallSource = m_CallSource;
                    m_TemujinBaseUI.ProjectFileName = m_ProjectFileName;

                    // A VEC project recorded by MTRAYOnDecideStartMode replaces the file name just
                    // assigned.
                    if (TemujinAppMgr.AppStartData.sdStartSource == ctdeDefinition.NewStartSource.VECProject)
                    {
                        m_TemujinBaseUI.IsStartByVECProject = true;
                        m_TemujinBaseUI.ProjectFileName = TemujinAppMgr.AppStartData.sdInputFileName;
                    }

                    m_TemujinBaseUI.SetTemujinApp(m_tjApp);

                    m_TemujinBaseUI.MaterialTrayData = _materialPlayListData;

                    // Start the main screen.
                    TemujinMainUI.ShowDialog();
                }
                catch
                {
                }

            }

        }

        /// <summary>
        /// Opens the main screen in BD add mode with the format forced to BD. Unlike EntranceOnOK,
        /// it does not destroy the exporter first, save a template or wait for the loader thread.
        /// m_discFormateSelect must already exist, and both callers create it beforehand.
        /// </summary>
        private void EntranceBDJAddMode()
        {
            if (m_tjApp == null)
            {
                m_tjApp = new TemujinApp(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
            }
            if (m_tjApp.IsInitialize() == false)
            {
                m_tjApp.GetDiscExporterInterface().CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                m_tjApp.Initialize();
            }

            // BD is not one of the formats WriteRegedit stores, so the next call writes nothing to
            // the registry.
            m_discFormateSelect.SetDiscFormat(DISC_FORMAT.DISC_FORMAT_BD);

            WriteRegedit(m_discFormateSelect.GetDiscFormat());

            Bravenia.Model.DiscFormatSelect discformat = this.GetFormatSelected();

            // If there is a format that does not exist, it is not going to be out of the bottom.
            DISC_FORMAT format = discformat.GetDiscFormat();

            // The selection object was just given BD, one of the three accepted formats.
            if ((format == DISC_FORMAT.DISC_FORMAT_BDMV)
                || (format == DISC_FORMAT.DISC_FORMAT_DVD_R_AVCHDLIMIT)
                || (format == DISC_FORMAT.DISC_FORMAT_BD)
               )
            {
                try
                {
                    m_tjApp.SetDiscType(format);
                    //Format type setting for Editor.
                    SetFormatToEditor();

                    Bravenia.Logic.DiscExportor.IDiscExport Exporter = m_tjApp.GetDiscExporterInterface();

                    //System Information method
                    if (null != Exporter)
                    {
                        Exporter.CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());

                        if (AuthoringServerResult.AuthoringServerResult_OK != Exporter.CheckAuthoringServerStatus())
                        {
                            //No motion can be done.
                            Exporter.Destroy();

                            // The warning.
                            string msg = m_StringLoader.GetString(ID_AUTHORSERVER_INITIAL_FAILED);
                            string title = m_StringLoader.GetString(ID_DISC_COMMON_TITLEBAR_NAME); //get form executing assembly                        
                            MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Hand);
                            // Shutdown is only requested, so this method returns here without
                            // opening the main screen.
                            Application.Current.Shutdown();
                            return;
                        }
                    }

                    m_TemujinBaseUI = TemujinBaseUI.GetMainUI();
                    m_TemujinBaseUI.BaseUIStartupType = ctdeDefinition.StartAppType.BDStart;

                    if (null != m_TemujinBaseUI)
                    {
                        // Sets the add-mode flag, which EntranceOnOK never sets.
                        m_TemujinBaseUI.IsBDAddModeFromMTray = true;
                    }

                    // ExportFormat set before TemujinMainUI called.
                    m_TemujinBaseUI.ExportFormat = format;
                    m_TemujinBaseUI.SetLoadOnlineAlbumMenu(m_TemujinBaseUI.ExportFormat);

                    // Generate a shell of an instance.
                    TemujinMainUI TemujinMainUI = new TemujinMainUI();

                    m_TemujinBaseUI.CallSource = m_CallSource;
                    m_TemujinBaseUI.ProjectFileName = m_ProjectFileName;

                    if (TemujinAppMgr.AppStartData.sdStartSource == ctdeDefinition.NewStartSource.VECProject)
                    {
                        m_TemujinBaseUI.IsStartByVECProject = true;
                        m_TemujinBaseUI.ProjectFileName = TemujinAppMgr.AppStartData.sdInputFileName;
                    }

                    m_TemujinBaseUI.SetTemujinApp(m_tjApp);
                    m_TemujinBaseUI.MaterialTrayData = _materialPlayListData;
                    // Start the main screen.
                    TemujinMainUI.ShowDialog();
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Maps the template set value from the editor to a start-menu choice: 7 means any menu, 6
        /// BD only, 1 DVD only. Any other value, or a failed query, gives the not-running result.
        /// </summary>
        private ctdeDefinition.StartMenuCheck CheckUsableTemplates()
        {
            const uint ANYMENUS = 7;
            const uint BDONLY = 6;
            const uint DVDONLY = 1;

            ctdeDefinition.StartMenuCheck res = ctdeDefinition.StartMenuCheck.IMO_StartMenuCheck_NotRunning;

            uint menuUnion = 0;
            // SetLogicInterface has to run first, since the query goes through m_discEditor.
            // menuUnion starts at 0 and is filled through the ref argument.
            bool bOk = m_discEditor.GetUsableTemplates(ref menuUnion);
            if (bOk == true)
            {
                if (ANYMENUS == menuUnion)
                {
                    res = ctdeDefinition.StartMenuCheck.StartMenuCheck_SelectAnyMenu_BDAV;
                }
                else if (BDONLY == menuUnion)
                {
                    res = (ctdeDefinition.StartMenuCheck.StartMenuCheck_BDOnly);
                }
                else if (DVDONLY == menuUnion)
                {
                    res = (ctdeDefinition.StartMenuCheck.StartMenuCheck_DVDOnly);
                }
            }

            return res;
        }
        /// <summary>
        /// Creates the window on the first call and returns the same instance afterwards. If the
        /// constructor throws, null is returned and the field stays null, so the next call tries
        /// again.
        /// </summary>
        public static TemujinEntrance GetMainUI()
        {
            try
            {
                if (m_TemujinEntranceUI == null)
                {
                    m_TemujinEntranceUI = new TemujinEntrance();
                }
                return m_TemujinEntranceUI;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same lazy creation as the entry methods. A constructor failure returns null and
        /// leaves m_tjApp null, so a later call tries again.
        /// </summary>
        public static Bravenia.Logic.TemujinApp.TemujinApp GetTJApp()
        {
            try
            {
                if (m_tjApp == null)
                {
                    m_tjApp = new TemujinApp(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
                }
                return m_tjApp;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the DiscFormat entry under the same project and module keys that WriteRegedit
        /// uses; any exception is caught and ignored.
        /// </summary>
        private void ReadRegedit()
        {
            try
            {
                // System registration information will shift reading.
                Bravenia.Utility.RegistryEditor regedit = new Bravenia.Utility.RegistryEditor();
                regedit.ReadValue(Utility.PelvovanProject.PELVOVAN_OPEN_SOURCE_SOFTWARE, Utility.TemujinModule.Temujin, "DiscFormat");
                
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stores the format as its integer enum value, but only for BDV and AVCHD; other formats
        /// fall outside the switch and write nothing. Registry errors are caught and ignored.
        /// </summary>
        private void WriteRegedit(Bravenia.Model.DISC_FORMAT format)
        {
            try
            {

                switch (format)
                {
                    case DISC_FORMAT.DISC_FORMAT_BDV:
                    case DISC_FORMAT.DISC_FORMAT_AVCHD:
                        {
                            int format_ = (int)format;
                            // Writing the information of the system registration.
                            Bravenia.Utility.RegistryEditor regedit = new Bravenia.Utility.RegistryEditor();
                            regedit.WriteValue(Utility.PelvovanProject.PELVOVAN_OPEN_SOURCE_SOFTWARE, Utility.TemujinModule.Temujin, "DiscFormat", format_);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>For the time being (definitive solution).
        /// As for the format, it is possible to obtain Editor’s interface.</summary>
        public Bravenia.Model.DiscFormatSelect GetFormatSelected()
        {
            // Returns the stored reference, not a copy, so changes made through it change this
            // window's selection.
            return this.m_discFormateSelect;
        }
        public void SetFormatToEditor()
        {
            // Needs SetLogicInterface to have run first; it hands the current selection object to
            // the editor.
            this.m_discEditor.SetDiscFormat(this.m_discFormateSelect);
        }

        public void SetLogicInterface(IDiscEditorManager discEditor)
        {
            this.m_discEditor = discEditor;
        }

        public Bravenia.Model.DISC_FORMAT ShowFormat
        {
            set { this.m_defaultFormat = value; }
            get { return this.m_defaultFormat; }
        }

        /// <summary>
        /// Although it returns nothing, it refreshes m_defaultFormat from the editor's format,
        /// which ShowFormat then exposes.
        /// </summary>
        public void GetDiscFormat()
        {
            this.m_defaultFormat = this.m_discEditor.GetDiscFormat().GetDiscFormat();
        }

        /// <summary>Information that is projected at present</summary>
        public PageType PageSelected
        {
            set { this.m_pageSelected = value; }
            get { return this.m_pageSelected; }
        }

        public IDiscEditorManager DiscEditor
        {
            get { return this.m_discEditor; }
        }
        /// <summary>Whether it was button push such as OK Cancel</summary>
        public bool IsOnOK
        {
            get { return this.m_isOnOK; }
        }

        /// <summary>Caller application</summary>
        public StartSource CallSource
        {
            set { this.m_CallSource = value; }
            get { return this.m_CallSource; }
        }

        /// <summary>Operation state</summary>
        public StartMode RunMode
        {
            set { this.m_RunMode = value; }
            get { return this.m_RunMode; }
        }

        /// <summary>Project file name of specifying at start</summary>
        public string ProjectFileName
        {
            set { this.m_ProjectFileName = value; }
            get { return this.m_ProjectFileName; }
        }



        /// <summary>New UI use only.</summary>
        public enum PageType { DiscStartBDPage, DiscStartDVDPage, DiscChangeBDPage, DiscChangeDVDPage, NULLPage };
        private Bravenia.UI.ResourceLoad.StringLoader m_newStringLoader;
    }
}
