using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Media;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Bravenia.Logic.ProjectManagement;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscExportor;

using Temujin.Model;
using Bravenia.UI.MusicBox;

using Bravenia.UI.MessageDialog;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ThumbnailCache;

using Bravenia.UI.DiscExporterProgress;
using Bravenia.UI.SliderShowSetting;
using Bravenia.UI.DiscDetailSetting;

using ASProxy;

using Microsoft.Win32;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public partial class TemujinBaseUI : Window, ITemujinBaseUI, IInitializeCallbackRef, 
        IDeviceDetectCallbackRef, MediaFileAddInfo, IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI,
        System.Windows.Markup.IComponentConnector
    {
        #region MEMBER DECLARATION
        
        private static TemujinBaseUI m_TemujinBaseUI = null;
        private static FileTraceLog m_LogWritor = new FileTraceLog();
        private static string m_ApplicationTitle = string.Empty;
        private static string m_messageBoxTitle = string.Empty;
        
        public static RoutedCommand m_AccessKey_OpenFileMenu = new RoutedCommand();

        public static RoutedCommand m_AccessKey_CreateProject = new RoutedCommand();
        public static RoutedCommand m_AccessKey_OpenProject = new RoutedCommand();
        public static RoutedCommand m_AccessKey_SaveProject = new RoutedCommand();
        public static RoutedCommand m_AccessKey_ExitApplication = new RoutedCommand();
        
        public static RoutedCommand m_AccessKey_UnDo = new RoutedCommand();
        public static RoutedCommand m_AccessKey_ReDo = new RoutedCommand();
        public static RoutedCommand m_AccessKey_Cut = new RoutedCommand();

        public static RoutedCommand m_AccessKey_Set3D = new RoutedCommand();
		public static RoutedCommand m_AccessKey_Copy = new RoutedCommand();
        public static RoutedCommand m_AccessKey_Paste = new RoutedCommand();
        public static RoutedCommand m_AccessKey_SelectAll = new RoutedCommand();
        public static RoutedCommand m_AccessKey_DeleteContent = new RoutedCommand();
        
        public static RoutedCommand m_AccessKey_CreatePlaylist = new RoutedCommand();
        
        public static RoutedCommand m_AccessKey_ShowHelp = new RoutedCommand();

        public static RoutedCommand m_AccessKey_RenamePlaylistItem = new RoutedCommand();
        public static RoutedCommand m_AccessKey_ReloadAlbum = new RoutedCommand();

        public static RoutedCommand m_AccessKey_RetateClockwise = new RoutedCommand();
        public static RoutedCommand m_AccessKey_RetateCounterClockwise = new RoutedCommand();
        
        private static DependencyProperty IsUndoEnableProperty =            
			DependencyProperty.Register("IsUndoEnable", typeof(bool),
			typeof(TemujinBaseUI), new PropertyMetadata(false));
        
        #endregion

        #region COMMAND EVENT.

        [DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            int id = connectionId;
            switch (id)
            {
                case 1:
                    ((TemujinBaseUI)target).StateChanged += new System.EventHandler(OnWindowStateChanged);
                    ((TemujinBaseUI)target).IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(OnVisibleChanged);
                    ((TemujinBaseUI)target).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnMouseLeftButtonDownMainUI);
                    ((TemujinBaseUI)target).PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnMouseRightButtonDownMainUI);
                    return;
                case 2:
                    ((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(OnClickSave);
                    return;
                case 3:
                    ((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(OnPressDeleteAccessKey);
                    return;
                case 4:
                    ((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(OnClickHelp);
                    return;
                case 5:
                    ((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(RenamePlaylistItem);
                    return;
                case 6:
                    this.menu = ((Grid)(target));
                    return;
                case 7:
                    this.menu_darkline = ((Border)(target));
                    return;
                case 8:
                    this.miFile = ((MenuItem)(target));
                    return;
                case 9:
                    this.miCreateObject = ((MenuItem)(target));
                    return;
                case 10:
                    this.miOpenObject = ((MenuItem)(target));
                    this.miOpenObject.Click += new RoutedEventHandler(OnClickOpenObject);
                    return;
                case 11:
                    this.miSaveObject = ((MenuItem)(target));
                    this.miSaveObject.Click += new RoutedEventHandler(OnClickSave);
                    return;
                case 12:
                    this.miSaveObjectAs = ((MenuItem)(target));
                    this.miSaveObjectAs.Click += new RoutedEventHandler(OnClickSaveAs);
                    return;
                case 13:
                    this.miBurningAsAdd = ((MenuItem)(target));
                    return;
                case 14:
                    this.miBuiningAsFormat = ((MenuItem)(target));
                    this.miBuiningAsFormat.Click += new RoutedEventHandler(OnClickBuiningAsFormat);
                    return;
                case 15:
                    this.miExport = ((MenuItem)(target));
                    this.miExport.Click += new RoutedEventHandler(OnClickStartExport);
                    return;
                case 16:
                    this.miSelectDiscType = ((MenuItem)(target));
                    return;
                case 17:
                    this.miExit = ((MenuItem)(target));
                    return;
                case 18:
                    this.miEdit = ((MenuItem)(target));
                    return;
                case 19:
                    this.miUndo = ((MenuItem)(target));
                    return;
                case 20:
                    this.miRedo = ((MenuItem)(target));
                    return;
                case 21:
                    this.miCut = ((MenuItem)(target));
                    return;
                case 22:
                    this.miCopy = ((MenuItem)(target));
                    return;
                case 23:
                    this.miPaste = ((MenuItem)(target));
                    return;
                case 24:
                    this.miSelectAll = ((MenuItem)(target));
                    return;
                case 25:
                    this.miDiscPreview = ((MenuItem)(target));
                    return;
                case 26:
                    this.miContentEdit = ((MenuItem)(target));
                    this.miContentEdit.Click += new RoutedEventHandler(OnClickContentEdit);
                    return;
                case 27:
                    this.miThumbnailShow = ((MenuItem)(target));
                    return;
                case 28:
                    this.miDetailShow = ((MenuItem)(target));
                    return;
                case 29:
                    this.miReLoadAlbum = ((MenuItem)(target));
                    this.miReLoadAlbum.Click += new RoutedEventHandler(OnClickReLoadAlbum);
                    return;
                case 30:
                    this.miOpenFile = ((MenuItem)(target));
                    this.miOpenFile.Click += new RoutedEventHandler(OnClickAddFileFromDialog);
                    return;
                case 31:
                    this.miImport = ((MenuItem)(target));
                    this.miImport.Click += new RoutedEventHandler(OnClickImport);
                    return;
                case 32:
                    this.miOnlineAlbum = ((MenuItem)(target));
                    this.miOnlineAlbum.Click += new RoutedEventHandler(OnClickOnlineAlbum);
                    return;
                case 33:
                    this.miPlayTray = ((MenuItem)(target));
                    return;
                case 34:
                    this.miRollToLeft = ((MenuItem)(target));
                    return;
                case 35:
                    this.miRollToRight = ((MenuItem)(target));
                    return;
                case 36:
                    this.miEditVideo = ((MenuItem)(target));
                    this.miEditVideo.Click += new RoutedEventHandler(OnClickEditVideo);
                    return;
                case 37:
                    this.miChangeRecordDate = ((MenuItem)(target));
                    this.miChangeRecordDate.Click += new RoutedEventHandler(OnClickChangeRecordDate);
                    return;
                case 38:
                    this.miOrderParent = ((MenuItem)(target));
                    return;
                case 39:
                    this.miOrderByRecordDate = ((MenuItem)(target));
                    this.miOrderByRecordDate.Click += new RoutedEventHandler(OnClickOrderByRecordDate);
                    return;
                case 40:
                    this.miOrderByChangeDate = ((MenuItem)(target));
                    this.miOrderByChangeDate.Click += new RoutedEventHandler(OnClickOrderByChangeDate);
                    return;
                case 41:
                    this.miDeleteContent = ((MenuItem)(target));
                    this.miDeleteContent.Click += new RoutedEventHandler(OnClickDeleteContent);
                    return;
                case 42:
                    this.miMenuPlay = ((MenuItem)(target));
                    return;
                case 43:
                    this.miPlaylistPlay = ((MenuItem)(target));
                    this.miPlaylistPlay.Click += new RoutedEventHandler(OnClickPlaylistPlay);
                    return;
                case 44:
                    this.miAutoCreatePlaylist = ((MenuItem)(target));
                    return;
                case 45:
                    this.miAutoCreateVideoPlaylist = ((MenuItem)(target));
                    this.miAutoCreateVideoPlaylist.Click += new RoutedEventHandler(OnClickAutoCreateVideoPlaylist);
                    return;
                case 46:
                    this.miAutoCreateStillPlaylist = ((MenuItem)(target));
                    this.miAutoCreateStillPlaylist.Click += new RoutedEventHandler(OnClickAutoCreateStillPlaylist);
                    return;
                case 47:
                    this.miCreatePlaylist = ((MenuItem)(target));
                    return;
                case 48:
                    this.miCreateMoviePlaylist = ((MenuItem)(target));
                    this.miCreateMoviePlaylist.Click += new RoutedEventHandler(OnClickCreateMoviePlaylist);
                    return;
                case 49:
                    this.miCreateStillPlaylist = ((MenuItem)(target));
                    this.miCreateStillPlaylist.Click += new RoutedEventHandler(OnClickCreateStillPlaylist);
                    return;
                case 50:
                    this.miRenamePlaylist = ((MenuItem)(target));
                    return;
                case 51:
                    this.miDeletePlaylist = ((MenuItem)(target));
                    return;
                case 52:
                    this.miTemplateSelect = ((MenuItem)(target));
                    return;
                case 53:
                    this.miSelectSliderShow = ((MenuItem)(target));
                    return;
                case 54:
                    this.miMidFileSetting = ((MenuItem)(target));
                    return;
                case 55:
                    this.miDetailSetting = ((MenuItem)(target));
                    this.miDetailSetting.Click += new RoutedEventHandler(OnClickDetailSetting);
                    return;
                case 56:
                    this.miHelp = ((MenuItem)(target));
                    this.miHelp.Click += new RoutedEventHandler(OnClickHelp);
                    return;
                case 57:
                    this.miReadme = ((MenuItem)(target));
                    this.miReadme.Click += new RoutedEventHandler(OnClickReadme);
                    return;
                case 58:
                    this.miBDJUpdate = ((MenuItem)(target));
                    return;
                case 59:
                    this.miAbout = ((MenuItem)(target));
                    this.miAbout.Click += new RoutedEventHandler(OnClickAboutApplication);
                    return;
                case 60:
                    this.btnAddFile = ((Button)(target));
                    this.btnAddFile.Click += new RoutedEventHandler(OnClickbtnAddFile);
                    this.btnAddFile.MouseEnter += new MouseEventHandler(OnMouseEnterbtnAddFile);
                    this.btnAddFile.MouseLeave += new MouseEventHandler(OnMouseLeavebtnAddFile);
                    return;
                case 61:
                    this.btnmiAddFile = ((MenuItem)(target));
                    this.btnmiAddFile.SubmenuClosed += new RoutedEventHandler(OnbtnmiAddFileClosed);
                    return;
                case 62:
                    this.btnmiOpenFile = ((MenuItem)(target));
                    this.btnmiOpenFile.Click += new RoutedEventHandler(OnClickAddFileFromDialog);
                    return;
                case 63:
                    this.btnmiImport = ((MenuItem)(target));
                    this.btnmiImport.Click += new RoutedEventHandler(OnClickImport);
                    return;
                case 64:
                    this.btnmiOnlineAlbum = ((MenuItem)(target));
                    this.btnmiOnlineAlbum.Click += new RoutedEventHandler(OnClickOnlineAlbum);
                    return;
                case 65:
                    this.txtBKDiscTitle = ((TextBlock)(target));
                    return;
                case 66:
                    this.txtDiscTitle = ((NameTextBox)(target));
                    ((TextBoxBase)(this.txtDiscTitle)).TextChanged += new TextChangedEventHandler(OnTitleChanged);
                    return;
                case 67:
                    this.tabMainUI = ((TabControl)(target));
                    return;
                case 68:
                    this.tbiDiscPreview = ((TabItem)(target));
                    return;
                case 69:
                    this.fraConvert = ((Frame)(target));
                    return;
                case 70:
                    this.tbiContentEdit = ((TabItem)(target));
                    return;
                case 71:
                    this.fraConvert2 = ((Frame)(target));
                    return;
                case 72:
                    this.btnSelectDiscType = ((Button)(target));
                    return;
                case 73:
                    this.txtBKDriverName = ((TextBlock)(target));
                    return;
                case 74:
                    this.cmbDriverNameList = ((ComboBox)(target));
                    this.cmbDriverNameList.SelectionChanged += new SelectionChangedEventHandler(OnDriverSelectedChanged);
                    return;
                case 75:
                    this.btnStartExport = ((Button)(target));
                    this.btnStartExport.Click += new RoutedEventHandler(OnClickStartExport);
                    this.btnStartExport.GotFocus += new RoutedEventHandler(OnStartExportBtnGotFocus);
                    this.btnStartExport.LostFocus += new RoutedEventHandler(OnStartExportBtnLostFocus);
                    return;
                default:
                    this._contentLoaded = true;
                    return;
            }
        }

        #endregion

        private delegate void dlForModelMode();

        private enum UseableTemplates
        {
            DVDONLY = 0,
            BDONLY = 1,
            FULLMENU = 2,
            NoMenu = 3,
            UNKNOWN = 4
        };

        private enum ASErrorType
        {
            Normal = 0,
            BDJBKMovieNotFind = 1
        }
       
        private delegate void AddFileDel(ArrayList fileList);
        private delegate void BaseUIIsClosing();
        private delegate void DelAddPMBDataToProject();
        private delegate void DelShowProjectErrorMsg(PROJECT_ERROR errorcase);
        private delegate void InitailCompleted(AuthoringServerResult resultOfCallAuthoring);        
        private delegate void MessageEventHander();
        private delegate void ReAddLocalAlbumAsFormatModeDel();
        private delegate void SetCtrlFocus();
        private delegate void SetCursorToArrow();
        private delegate void SetMenuItemEnableDel(TemujinMenuItemType targetMenuItem, bool enable);
        private delegate void SetDiscTitleTxtBxFocus();
        private delegate void SetDiscTyepChangedBtnState();
        private delegate void SetForeGdWin();
        private delegate void ShowASErrorMessageDel(ASErrorType errorType);
        private delegate void ShowTemplateSelectUIDelegate(object ob);
        private delegate void UpdateimportProcess_Exited(object sender, EventArgs e);
        public delegate void UpdateApplyDetailSetting(int changeCode);
        private delegate void UpdateCloseProgressDialog();
        private delegate void UpdateCloseReadDiscDialog();
        private delegate void UpdateCloseReadProjectDialog();
        private delegate void UpdateCloseWaitingDailog(Bravenia.Logic.DiscExportor.DiscExportResult resultOfHDDChick);
        private delegate void UpdateDiskEject(sbyte driver);
        private delegate void UpdateDiskInsert(sbyte driver);
        public delegate void UpdateEnableDialog(bool bEnable);
        private delegate void UpdateFinishedAddingFileFunc();
        private delegate void UpdateOpenProject(String fileFullPath, bool isFromStart);
        private delegate void UpdateRushSpaceShow();
        private delegate void UpdateSelectDriverError(AuthoringServerResult resultOfCallAuthoring);
        private delegate void UpdateSelectDriverOnBDJ(bool discCanAdd);
        private delegate void UpdateSelectDriverOnHDMV();
        public delegate void UpdateSetPlayMenuItemsSource(ObservableCollection<MenuItem> itemSourceCollection);  
        private delegate void UpdateFinishedAddFile();

        private delegate void UpdateSetByProjectInfo(
            Boolean isFromStart,
            Boolean readFileSuccess,
            ArrayList fileListFromProjectFile,
            Boolean isProjectWithoutDiscType,
            String fileFullPath,
            Bravenia.Model.DISC_FORMAT newExportFormat);
        
        private delegate void UpdateSetMainUIByStartCondition();
        private delegate void UpdateShowAddErrorInfo(Collection<ErrorInfo> info);
        private delegate void UpdateShowDiscChangeErrorMessage(DiscChangeError error);
        private delegate void UpdateShowErrorList(String MessageTitle, String windowTitle, System.Collections.Generic.List<FileErrorMessage> errorFileList);
        private delegate void UpdateShowMessage(string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType);        
        private delegate void UpdateShowMessageWithErrorID(int firstID, int secondID);
        private delegate void UpdateShowProgressDialog(int maxValue, Bravenia.Model.FileType typeOfAddedFile, ProgressType typeOfDialog);
        private delegate void UpdateShowWaitingDailog(WaitingDialogType dlgType);
        
        private enum WaitingDialogType
        {
            GetDiscSpace = 1,
            ReadProjectFile = 2,
            ReadDisc = 3
        }
        
        #region CALL BACK EVENT.
        
        void IDeviceDetectCallbackRef.DiskInsert(sbyte driver)
        {
            this.DiskInsert(driver);
        }

        void IDeviceDetectCallbackRef.DiskEject(sbyte driver)
        {
            this.DiskEject(driver);
        }

        #endregion
    }
}
