/*
 * Opens and saves project files for the main editor window. Opening starts in OnClickOpenObject:
 * it settles unsaved changes, asks for a file, clears the online album list and queues OpenProject
 * on the dispatcher. OpenProject may ask for a BDJ mode, works out the project type, records the
 * folder and hands the read to a worker thread started with OpenProjectThreadPro. SetByProjectInfo
 * then applies a read project to the UI: it checks templates, drops online albums whose service is
 * off, re-initialises the authoring server and rebuilds the previews. m_CanOpenProject is cleared
 * when an open starts and set again on the failure paths shown. SaveProject asks for a path only
 * for new projects and writes through the project manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using ASProxy;
using Bravenia.Logic.DiscExportor;
using Bravenia.Logic.ProjectManagement;
using Temujin.Model;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ThumbnailCache;
using Bravenia.Utility;
using Microsoft.Win32;
using Bravenia.Model;
using DRIVE_TYPE = Bravenia.Logic.DiscExportor.DRIVE_TYPE;


namespace Bravenia.UI.Base
{
    #region BaseUI Class

    /// <summary>
    /// Temujin BaseUI
    /// </summary>
	public partial class TemujinBaseUI : Window, ITemujinBaseUI, IInitializeCallbackRef, IDeviceDetectCallbackRef, MediaFileAddInfo, IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI
	{
        /// <summary>
        ///  打开工程文件
        /// </summary>
        public void OnClickOpenObject(Object sender, RoutedEventArgs e)
        {
            // The empty catch below swallows any exception, so a failure anywhere in this handler
            // ends it silently.
            try
            {
                // The handler does nothing while the menu item is disabled, whatever raised the
                // event.
                if (!miOpenObject.IsEnabled)
                {
                    return;
                }
                
                // 设置原始title标题文本
                SetDiscTitleChange();
                
                // Unsaved changes: Cancel aborts the open. Yes saves first and aborts if
                // SaveProject returns false, which includes the user dismissing the save dialog.
                // No goes on and discards the changes.
                if (m_StateManager.GetProjectChange())
                {
                    MessageBoxResult result = CheckProject();

                    if (result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    else if (result == MessageBoxResult.Yes)
                    {
                        if (!SaveProject())
                        {
                            return;
                        }
                    }
                }
                
                IntPtr hWnd = IntPtr.Zero;
                // The window handle parents the native file dialog; without one the dialog cannot
                // be shown, so opening stops here after the unsaved-changes prompt has already run.
                hWnd = new WindowInteropHelper(this.MainWindow).Handle;
                if (hWnd == IntPtr.Zero)
                {
                    return;
                }

                // Passing true reads the last project folder stored in the registry and falls back
                // to the user's Documents folder.
                string initialDirectoryAsMyDocument = GetCurrentUserDocmentPath(true);
                
                IOpenFileDialog openFileDialog = OpenFileDialogManager.GetProjectFileSelectDialog(hWnd, initialDirectoryAsMyDocument);
                // Only a Yes result goes on; any other dialog result leaves the current project
                // untouched.
                if (ShowChildDialog(openFileDialog) == VistaFileDialogResualt.Yes)
                {
                    // Only the first selected file is opened; any others are ignored.
                    ArrayList files = openFileDialog.FileNames;
                    if (files == null)
                    {
                        return;
                    }
                    else if (files.Count < 1)
                    {
                        return;
                    }
                    // 取消当前相册的下载，并清空工程中的在线相册列表
                    if(m_BDJContentEditUI != null)
                    {
                        // Any album download in progress is cancelled and the project's online
                        // album list is cleared once a file has been chosen.
                        m_BDJContentEditUI.CancelDownLoadCurrentAlbum();
                    }
                    // The empty list replaces the project's online album list whether or not the
                    // content edit UI exists.
                    m_OnlineServiceProxy.UpdateAlbumlistInProejct(new ArrayList());
                    // OpenProject is queued at Send priority instead of being called directly, and
                    // BeginInvoke returns at once. isFromStart is false, so the BDJ mode dialog
                    // and the folder recording in OpenProject both apply.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateOpenProject(OpenProject), files[0].ToString(), false);
                }
            }
            catch
            { }
            finally
            { }
        }

        #region Onimusha
        /// <summary>
        /// 打开工程时的模板读取模式
        /// </summary>
        private bool isFirstStartUpTemplatebyProjectFileOpen(bool lasttemplateclosedMode)
        {
            // When lasttemplateclosedMode is false the flag is cleared and false is returned; when
            // true, the flag set by OpenProject is returned unchanged.
            if (!lasttemplateclosedMode)
                this.isProjectFileOpen = false;
            return this.isProjectFileOpen;
        }
        #endregion

        /// <summary>
        ///  销毁并重新创建授权服务器
        /// </summary>
        void DestroyAuthoringServer()
        {
            // Despite the name, this tears down the current authoring server and then creates a
            // new one for the current UI language. It does nothing while m_DiscExport is null. It
            // runs only while the BDJ mode dialog has it subscribed.
            if (m_DiscExport != null)
            {
                m_DiscExport.Destroy();
                m_DiscExport.CreateAuthoringServer2(Bravenia.UI.ResourceLoad.SystemInfo.GetLanguageType());
            }
        }
        /// <summary>
        /// 恢复授权服务器
        /// </summary>
        void RestoreAuthoringServer()
        {
            if (m_TemujinApp != null)
            {
                // The disc type is pushed to the app before re-initialising, so the server is
                // rebuilt for m_ExportFormat.
                m_TemujinApp.SetDiscType(m_ExportFormat);

            }
            bool bDiscEdit = false;
            // If re-initialisation fails, the detector and server are destroyed and the change
            // flag is cleared before the main window closes. This stops the unsaved-changes state
            // from carrying into the close.
            if (!InitializeAuthoringServer(m_ExportFormat, m_DiscExport, ref bDiscEdit))
            {
                m_DiscExport.DestroyDetector();
                m_DiscExport.Destroy();
                m_IsInitiallingAuthorServer = false;
                m_StateManager.SetProjectChange(false);
                MainWindow.Close();
                return;
            }
        }


        /// <summary>
        /// 工程文件的读取
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <param name="isFromStart">是不是从开始读取的</param>
        private void OpenProject(string fileFullPath, bool isFromStart)
        {

            #region BDJ在线模式选择
            //BDJ在线模式下相关设置
            if (!isFromStart && ProjectHelper.IsBDJProjectFile(fileFullPath))
            {
                    //禁止设备检测
                    if (m_DiscExport != null)
                    {
                        // Device detection is stopped while the BDJ mode dialog is open. After the
                        // dialog it is recreated, this window is reattached as callback and the
                        // disc watcher restarts, whatever the user chose.
                        m_DiscExport.DestroyDetector();
                    }
                    BDJPrjModeSelectDialog BDJPrjselectDlg = new BDJPrjModeSelectDialog();
                    BDJPrjselectDlg.Owner = this.MainWindow;
                    BDJPrjselectDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // The dialog can destroy and restore the authoring server only while it is
                    // shown. Removing with new delegate instances works because delegate equality
                    // compares target and method.
                    BDJPrjselectDlg.DestroyASEvent+=new GenericEventHandler(DestroyAuthoringServer);
                    BDJPrjselectDlg.RestoreASEvent+=new GenericEventHandler(RestoreAuthoringServer);
                    ShowChildDialog(BDJPrjselectDlg);
                    BDJPrjselectDlg.DestroyASEvent-=new GenericEventHandler(DestroyAuthoringServer);
                    BDJPrjselectDlg.RestoreASEvent-=new GenericEventHandler(RestoreAuthoringServer);
                    if (m_DiscExport != null)
                    {
                       m_DiscExport.CreateDetector();
                       m_DiscExport.AttachDeviceDetectCallback(this);
                        m_DiscExport.StartDiscWatcher();
                    }
                    // A null IsAddMode means the dialog closed without a choice. The open stops
                    // here, before any type judgment or gate change.
                    if (BDJPrjselectDlg.IsAddMode == null)
                    {
                        return;
                    }
                    // Both choices mark the file as a BDJ project and ignore its disc format. true
                    // selects a normal start and false selects a new online start.
                    if (BDJPrjselectDlg.IsAddMode == true)
                    {
                        _isBDJPrjFile = true;
                        _ignoreDiscFormat = true;
                        this.BaseUIStartupType = StartAppType.NormalStart;
                    }
                    else if (BDJPrjselectDlg.IsAddMode == false)
                    {
                        _isBDJPrjFile = true;
                        _ignoreDiscFormat = true;
                        this.BaseUIStartupType = StartAppType.NewOnline;
                    }
            }

            #endregion

            #region 关闭预览

            // 判断工程类型
            bool bIsCompatibleProject = false;
            int nUnEditedConvertedMediaFileCount = 0;
            // Only the returned type is used from this call, to decide whether the preview is
            // cleared. The type is judged again further down.
            PROJECT_TYPE enumProjectType = m_ProjectManager.JudgeProjectType(fileFullPath, ref bIsCompatibleProject, ref nUnEditedConvertedMediaFileCount);
            if (FileTypeIsCorrect(fileFullPath, ConstDef.CTDE_FILE) &&
                enumProjectType != PROJECT_TYPE.ONLINEDISCPROJECT)
            {
                // The preview is emptied for .ctde files unless they are online disc projects.
                // This happens before the m_CanOpenProject check.
                DestoryPreviewLayout(PreviewAreaBkType.PreviewArea_Empty);
            }
            // Read back through isFirstStartUpTemplatebyProjectFileOpen.
            this.isProjectFileOpen = true;
            #endregion

            // This is the gate against overlapping opens. It is cleared just below and set again
            // only on the failure paths in this method and in SetByProjectInfo.
            if (!m_CanOpenProject)
            {
                return;
            }

            m_CanOpenProject = false;
            if (string.IsNullOrEmpty(fileFullPath))
            {
                return;
            }

            try
            {
                if (!isFromStart)
                {
                    // This keeps the text before the last backslash, so "C:\Work\trip.ctde" gives
                    // "C:\Work". A path with no backslash makes Substring throw, and the outer
                    // catch then reopens the gate.
                    string openDialogInitDirectory = fileFullPath.Substring(0, fileFullPath.LastIndexOf("\\"));
                    if (!string.IsNullOrEmpty(openDialogInitDirectory))
                    {
                        // This uses the same registry key GetCurrentUserDocmentPath(true) reads,
                        // so the next open or save dialog starts in this folder.
                        m_registerEditor.WriteValue(PelvovanProject.Temujin, TemujinModule.Global, ConstDef.PROJECTOPEN_OPENDIALOG_KEYWORD_PROJECTOPENPATH, openDialogInitDirectory);
                    }
                }

                // A start from PMB skips the extension check. For other callers a wrong extension
                // reopens the gate and flags _isNeedRush, but the open still goes on.
                if (isFromStart && m_CallSource == StartSource.PMB)///从PMB启动时不检查文件类型
                {
                }
                else if (!FileTypeIsCorrect(fileFullPath, ConstDef.CTDE_FILE))
                {
                    // _isNeedRush is nullable and is overwritten only when it already holds a
                    // value; a null stays null. The same rule holds everywhere it is set.
                    if(this._isNeedRush != null)
                    {
                        this._isNeedRush = true;
                    }
                    m_CanOpenProject = true; ;
                }

                // These defaults stay in place when the PMB start path skips the type judgment
                // below.
                ProjectType projectType = ProjectType.UnknownType;
                bool existtemplateInProject = false;
                int nunEditedMediaFileCount = 0;

                #region Do ProjectOpen
                try
                {
                    if (!(isFromStart && m_CallSource == StartSource.PMB))
                    {// 如果当前不是已起动状态

                        try
                        {
                            // This second judgment also fills existtemplateInProject and
                            // nunEditedMediaFileCount, which the worker parameters and progress
                            // dialog use.
                            PROJECT_TYPE type = m_ProjectManager.JudgeProjectType(fileFullPath, ref existtemplateInProject, ref nunEditedMediaFileCount);
                            switch (type)
                            {
                                case PROJECT_TYPE.DISCPROJECT:
                                    {
                                        // A disc project needs a disc type chosen first. If that
                                        // is declined at startup, the change flag is cleared and
                                        // the main window closes. In every case the gate reopens
                                        // and the open stops.
                                        if (!SelectDiscTypeForProject(isFromStart, fileFullPath))
                                        {
                                            if (isFromStart)
                                            {
                                                m_StateManager.SetProjectChange(false);
                                                this.MainWindow.Close();
                                            }

                                            m_CanOpenProject = true;
                                            return;
                                        }
                                        projectType = ProjectType.CTD;
                                        break;
                                    }
                                case PROJECT_TYPE.ONIMUSHAPROJECT:
                                    {
                                        projectType = ProjectType.Onimusha;
                                        break;
                                    }
                                case PROJECT_TYPE.CTDEPROJECT:
                                    {
                                        projectType = ProjectType.CTDE;
                                        break;
                                    }
                                default:
                                    {
                                        // Unrecognised types still reach the worker thread as
                                        // UnknownType.
                                        if (this._isNeedRush != null)
                                        {
                                            this._isNeedRush = true;
                                        }
                                        projectType = ProjectType.UnknownType;
                                        break;
                                    }
                            }
                        }
                        catch
                        {
                            // If the type judgment throws, the open goes on with UnknownType.
                            projectType = ProjectType.UnknownType;
                        }
                    }
                }
                catch
                { }
                finally
                { }

                #endregion

                // When unedited media files exist, the file cache and thumbnail caches are
                // disposed and the count is stored. The progress event is reset and a read-project
                // progress dialog opens with that count as its total.
                if (nunEditedMediaFileCount > 0)
                {
                    #region 如果有未被删除的文件存在
                    CacheFile.Instance.Dispose();
                    ThumbnailMgr.Instance.Dispose();
                    m_hasDestroyedFileCount = nunEditedMediaFileCount;
                    m_ShowProcessEvent.Reset();
                    DelegateShowProgressDialog(nunEditedMediaFileCount,
                        FileType.FT_NULL, ProgressType.ReadProject);                    

                    #endregion
                }
                else
                {
                    if (this._isNeedRush != null)
                    {
                        this._isNeedRush = true;
                    }
                }

                try
                {
                    // Everything the worker needs goes into one object, including the UI
                    // dispatcher and whether the project carries a template.
                    DataOfReadProject ParamData = new DataOfReadProject();
                    ParamData.IsFromStart = isFromStart;
                    ParamData.ProjectFilePath = fileFullPath;
                    ParamData.TypeOfProjectReaded = projectType;
                    ParamData.MainDispatcher = this.Dispatcher;
                    ParamData.OnimushaExistTemplate = existtemplateInProject;
                    // The rest of the read runs in OpenProjectThreadPro on a new thread, and this
                    // method returns right after Start.
                    this.OpenProjectThread = new Thread(OpenProjectThreadPro);
                    this.OpenProjectThread.Start(ParamData);
                }
                catch
                {
                    // If the thread cannot be created or started, the gate reopens and any
                    // read-project dialog is closed.
                    m_CanOpenProject = true;
                    CloseReadProjectDialog();
                }
            }
            catch
            {
                // Errors outside the inner blocks, such as the Substring case above, also reopen
                // the gate.
                m_CanOpenProject = true;
            }
            finally
            { }
        }



        /// <summary>
        /// 获取相册的项目
        /// </summary>
        /// <param name="albumProjectList"></param>
        /// <param name="loadType"></param>
        /// <param name="albumList"></param>
        /// <param name="firstAlbumName"></param>
        private void GetAlbumList(ArrayList albumProjectList, AlbumLoadType loadType, ArrayList albumList, ref string firstAlbumName)
        {
            // An empty source list leaves albumList and firstAlbumName unchanged.
            if (albumProjectList.Count > 0)
            {
                AlbumInfoInProject albumInfo;
                // foreach casts every element to OnlinePlayList, so an element of another type
                // throws InvalidCastException.
                foreach (OnlinePlayList albumPro in albumProjectList)
                {
                    albumInfo = new AlbumInfoInProject();
                    // firstAlbumName takes the first non-empty name. Names "", "Trip" give "Trip",
                    // and a non-empty value passed in by the caller is kept.
                    if (string.IsNullOrEmpty(firstAlbumName))
                    {
                        firstAlbumName = albumPro.Name;
                    }
                    albumInfo.AlbumID = albumPro.AlbumId;
                    // The stored integer service type is cast straight to the ServiceType enum.
                    albumInfo.Type = (ServiceType)albumPro.ServiceType;
                    albumInfo.LoadType = loadType;
                    albumInfo.AlbumName = albumPro.Name;
                    albumList.Add(albumInfo);
                }
            }
        }


        /// <summary>
        /// 打开工程后读取相册内容
        /// </summary>
        private void OpenProjectReadAlbumContent()
        {
            // m_OpenProjectAlbumList must not be null here, since Count is read without a check.
            // SetByProjectInfo checks for null before calling.
            if (m_OpenProjectAlbumList.Count > 0)
            {
                ArrayList albumList = new ArrayList();
                string firstAlbumName = string.Empty;
                GetAlbumList(m_OpenProjectAlbumList,
                    AlbumLoadType.PROJECTLOADALBUM_ADDRESS, albumList, ref firstAlbumName);

                // Set before ShowAlbumProgress so the album download is known to come from a
                // project read.
                m_isReadFromProject = true;
                ShowAlbumProgress(albumList, firstAlbumName, true);
            }
            // Cleared in every case, so the project's album list is consumed only once per open.
            m_OpenProjectAlbumList = null;
        }

        /// <summary>
        /// 根据工程文件设置界面
        /// </summary>
        /// <param name="isFromStart"></param>
        /// <param name="readFileSuccess"></param>
        /// <param name="fileListFromProjectFile"></param>
        /// <param name="isProjectWithoutDiscType"></param>
        /// <param name="fileFullPath"></param>
        private void SetByProjectInfo(bool isFromStart, bool readFileSuccess, ArrayList fileListFromProjectFile, bool isProjectWithoutDiscType, string fileFullPath, DISC_FORMAT newExportFormat)
        {
            // A cancelled progress dialog counts as a cancelled read. The project is replaced by a
            // new one and the title resets to the default. The read then counts as a success with
            // an empty file list, and at startup the project file name is cleared.
            bool lastTemplateclosedMode = false;
            if (m_AddFileProgressDialog != null)
            {
                lastTemplateclosedMode = this.m_AddFileProgressDialog.ISCancel;
            }
            if (lastTemplateclosedMode == true)
            {
                if (this._isNeedRush != null)
                {
                    this._isNeedRush = true;
                }
                if (m_ProjectManager != null)
                {
                    m_ProjectManager.CreateAnotherProject();
                }
                if (m_DiscEditorManager != null)
                {
                    this.m_discTitleEdittedFlag = false;
                    m_DiscEditorManager.SetDiscTitle(this.m_defaultTitle);
                }
                // Forced to true so the success path below sets up the blank project instead of
                // showing a read error.
                readFileSuccess = true;
                if (fileListFromProjectFile != null)
                {
                    fileListFromProjectFile.Clear();
                }
                if (isFromStart)
                {
                    m_ProjectFileName = string.Empty;
                }

            }
            // 关闭进度对话框
            CloseProgressDialog();

            //初始化读模板模式为 none
            UseableTemplates templateMode = UseableTemplates.UNKNOWN;
            //读工程后检测模板
            templateMode = CheckUsableTemplates();
            // DVD and BDAV need a FULLMENU template, and DVDVIDEO accepts FULLMENU or DVDONLY.
            // DVDVIDEO with DVDONLY passes, but BDAV with DVDONLY fails, and other formats never
            // fail this check.
            bool bhavenotTemplate = false;
            if ((newExportFormat == DISC_FORMAT.DVD && templateMode != UseableTemplates.FULLMENU)
                || (newExportFormat == DISC_FORMAT.BDAV && templateMode != UseableTemplates.FULLMENU))
            {
                //检测不到对应的模板，关闭完成后退出
                bhavenotTemplate = true;
            }
            else if (newExportFormat == DISC_FORMAT.DVDVIDEO && (templateMode != UseableTemplates.FULLMENU && templateMode != UseableTemplates.DVDONLY))
            {
                //检测不到对应的模板，关闭完成后退出
                bhavenotTemplate = true;
            }
            // With no usable template the user sees an error and the window closes. The method
            // returns before any open state or gate is touched.
            if (bhavenotTemplate)
            {
                string message = m_StringLoader.GetString(ConstDef.ID_DVDTEMPLATE_NOTFIND);
                string caption = m_StringLoader.GetString("DISC_COMMON_TITLEBAR_NAME");
                ShowMessageBox(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                //Close Module
                this.MainWindow.Close();
                return;
            }
            // Flickr and Facebook albums are dropped when their service is disabled, and albums of
            // any other service are kept. Inside the switch, continue and break both move on to
            // the next album.
            if (m_OpenProjectAlbumList != null && m_OpenProjectAlbumList.Count > 0)
            {
                OnlinePlayList item;
                ArrayList removeList = new ArrayList();
                bool flickr_enable = m_OnlineServiceProxy.GetService(ServiceType.SERVICE_FLICKR);
                bool facebook_enable = m_OnlineServiceProxy.GetService(ServiceType.SERVICE_FACEBOOK);

                for (int i = 0; i < m_OpenProjectAlbumList.Count; i++)
                {
                    // The as cast gives null for any other type, and item.ServiceType then throws.
                    item = m_OpenProjectAlbumList[i] as OnlinePlayList;
                    switch ((ServiceType)item.ServiceType)
                    {
                        case ServiceType.SERVICE_FLICKR:
                            if (flickr_enable)
                            {
                                continue;
                            }
                            else
                            {
                                removeList.Add(item);
                            }
                            break;
                        case ServiceType.SERVICE_FACEBOOK:
                            if (facebook_enable)
                            {
                                continue;
                            }
                            else
                            {
                                removeList.Add(item);
                            }
                            break;
                        default:
                            continue;
                    }
                }

                // One message covers every dropped album. m_bIsOnlineChange later marks the
                // project as changed once the album list has been read.
                if (removeList.Count > 0)
                {
                    this.ShowMessageBox(m_StringLoader.GetString(ConstDef.ID_CANT_LOAD_ALBUM), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    m_bIsOnlineChange = true;
                }

                // Removal runs in a second loop because removing inside the indexed loop would
                // shift later items and skip some.
                for (int i = 0; i < removeList.Count; i++)
                {
                    m_OpenProjectAlbumList.Remove(removeList[i]);
                }
            }
            /// 打开工程状态
            m_IsAfterOpenProject = true;

            if (readFileSuccess)
            {
                TemplateRegeditClosedMode = true; ;
                // VERSION_CHANGEADJUST is a success that needed a downward conversion, so its
                // message is shown and loading goes on.
                if (m_ProjectErrorCase == PROJECT_ERROR.VERSION_CHANGEADJUST)
                {  ///受支持的一样，但做了降转换
                    ShowProjectErrorMsg(m_ProjectErrorCase);
                }
                // 检测当前模板存在否
                if (!IsCurrentTemplateExist())
                {
                    // If the project's template is gone, the user is told and default template
                    // info is saved. Otherwise the template's can-change flag is copied to
                    // IsCanChangeMovie.
                    this.ShowMessageBox(m_StringLoader.GetString(ConstDef.ID_TEMPLATE_NOT_FOUND), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    //没检索到模板.则重新找新模板.更新配置文件
                    if (m_DiscEditorManager != null)
                    {
                        m_DiscEditorManager.SaveDefaultTemplateInfo();
                    }
                }
                else
                {
                    if (m_discModel != null)
                    {
                        IsCanChangeMovie = m_discModel.GetDiscTemplate().GetCanChangeFlag();
                    }
                }

                // true means CheckFileListFromProject has already returned to the exporter and
                // closed this window, so nothing else may run.
                bool needReturn = CheckFileListFromProject(isFromStart, fileListFromProjectFile);
                if (needReturn)
                {
                    return;
                }

                InitialAgainResult initialRetVal = InitialAgainResult.DiscType_No_Change;
                // Only a later open re-initialises the authoring server from the current format to
                // the project's format. Failed or NEED_SHUTDOWN closes this window.
                if (!isFromStart)
                {
                    m_StateManager.SetPreviewChange(true);
                    ///初始化授权服务器
                    initialRetVal = InitialAuthoringServerAgain(m_ExportFormat,
                        newExportFormat, false);//的确没有改变输出格式，所以为false

                    //授权服务器初始化失败
                    if (initialRetVal == InitialAgainResult.Failed ||
                        initialRetVal == InitialAgainResult.NEED_SHUTDOWN)
                    {
                        this.Close();
                        return;
                    }
                }
                // The old format is kept so SetSuccessInfoOnNormal can tell whether the output
                // format changed.
                DISC_FORMAT oldExportFormat = m_ExportFormat;
                m_ExportFormat = newExportFormat;
                SetLoadOnlineAlbumMenu(m_ExportFormat);

                //销毁预览界面，因为输出格式可能会改变
                if (m_BDJDiscPreviewUI != null)
                {
                    // Both preview UIs are disposed, then SetDiscPreviewUI builds the one that
                    // fits the new format.
                    m_BDJDiscPreviewUI.Dispose();
                }
                if (m_DiscPreviewUI != null)
                {
                    m_DiscPreviewUI.Dispose();
                }
                //重新设置预览界面
                SetDiscPreviewUI();


                //如果打开工程，且授权服务器已经初始化成功，则读取工程中的在线相册列表，
                //下载Flickr和Facebook相册
                if (m_DiscWrapperInitialCompleted && m_OpenProjectAlbumList != null)
                {
                    OpenProjectReadAlbumContent();
                    if (m_bIsOnlineChange)
                    {
                        m_StateManager.SetProjectChange(true);
                        m_bIsOnlineChange = false;
                    }
                }

                //界面信息设置
                if (isFromStart == true)
                {
                    SetSuccessInfoOnStart(lastTemplateclosedMode);
                }
                else
                {
                    SetSuccessInfoOnNormal(initialRetVal, isProjectWithoutDiscType, fileFullPath, oldExportFormat, newExportFormat, lastTemplateclosedMode);
                }
            }
            else
            {
                // A failed read at startup falls back to DVDVIDEO. The format goes to the editor
                // manager and the app, template info is loaded and saved, and the previews are
                // rebuilt. If any of this throws, EnableDialog(true) runs.
                if (isFromStart == true)
                {
                    EnableDialog(false);

                    try
                    {
                        //失败，关闭窗口
                        ShowProjectErrorMsg(m_ProjectErrorCase);
                        m_ExportFormat = DISC_FORMAT.DVDVIDEO;
                        if (m_DiscEditorManager != null)
                        {
                            DiscFormatSelect emItem = new DiscFormatSelect();
                            emItem.SetDiscFormat(m_ExportFormat);
                            m_DiscEditorManager.SetDiscFormat(emItem);

                            if (m_TemujinApp != null)
                            {
                                m_TemujinApp.SetDiscType(m_ExportFormat);

                                if (m_DiscEditorManager != null)
                                {
                                    m_DiscEditorManager.LoadAndSaveTemplateInfo();
                                }
                            }
                        }

                        //销毁预览界面，因为输出格式可能会改变
                        if (m_BDJDiscPreviewUI != null)
                        {
                            m_BDJDiscPreviewUI.Dispose();
                        }
                        if (m_DiscPreviewUI != null)
                        {
                            m_DiscPreviewUI.Dispose();
                        }
                        //重新设置预览界面
                        SetDiscPreviewUI();
                    }
                    catch
                    {
                        EnableDialog(true);
                    }
                }
                else
                {//恢复可以打开
                    // A failed later open reopens the gate and reports the error from the worker's
                    // read.
                    m_CanOpenProject = true;
                    ShowProjectErrorMsg(m_ProjectErrorCase);
                }
            }

            // This runs after both success and failure unless an earlier return was taken. Startup
            // goes on to step three, and a later open refreshes the title and disc type button.
            if (isFromStart)
            {
                SetAppOnStartStepThree();
            }
            else
            {
                ChangeApplicationTitle();
                UpdateDiscTypeSelectBtnContent();
            }
        }

        /// <summary>
        /// 检查工程文件列表
        /// </summary>
        /// <param name="isFromStart"></param>
        /// <param name="fileListFromProjectFile"></param>
        /// <returns></returns>
        private bool CheckFileListFromProject(bool isFromStart, ArrayList fileListFromProjectFile)
        {
            bool retVal = false;
            // An empty list returns false at once; a null list would throw on Count.
            if (fileListFromProjectFile.Count > 0)
            {
                ArrayList fileList = new ArrayList();
                // Replaced on each call that has entries, so it holds only the missing files of
                // the latest project.
                m_FilelistIsNotExistProj = new ArrayList();
                ArrayList fileListInfo = new ArrayList();
                Hashtable table = new Hashtable();
                ArrayList slideShowMusicList = new ArrayList(); //幻灯片没有找到音乐的路径
                ArrayList menuMusicList = new ArrayList();  //菜单没有找到路径
                tagFileInfo fileInfo = null;
                // Items that are not tagFileInfo, and file types not listed in the switch, are
                // skipped.
                foreach (object item in fileListFromProjectFile)
                {
                    fileInfo = item as tagFileInfo;
                    if (fileInfo != null)
                    {
                        switch (fileInfo.fileType)
                        {
                            case enumFileType.CONVERTEDFILE:
                                // Converted files go into both lists at the same index. The table
                                // below pairs them by that index after StartMidFileConvert has
                                // been given fileList.
                                fileList.Add(fileInfo.filePath);
                                fileListInfo.Add(fileInfo.filePath);
                                break;
                            case enumFileType.NOTEXIST:
                                m_FilelistIsNotExistProj.Add(fileInfo.filePath);
                                break;
                            case enumFileType.SLIDESHOW_MUSIC_PATH_NOT_FIND:
                                slideShowMusicList.Add(fileInfo.filePath);
                                break;
                            case enumFileType.MENU_MUSIC_PATH_NOT_FIND:
                                menuMusicList.Add(fileInfo.filePath);
                                break;
                        }
                    }
                }

                // One error message covers all missing files, however many there are.
                if (m_FilelistIsNotExistProj.Count > 0)
                {
                    if (this._isNeedRush != null)
                    {
                        this._isNeedRush = true;
                    }
                    ShowProjectErrorMsg(PROJECT_ERROR.FILE_LIST_IS_NOT_EXIST);
                }

                if (slideShowMusicList.Count > 0)
                {
                    string slideShowMusicStr = m_StringLoader.GetString(ConstDef.ID_SLIDESHOW_MUSICS_NOT_FOUND);
                    ShowMessageBox(slideShowMusicStr, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (menuMusicList.Count > 0)
                {
                    string menuMusicStr = m_StringLoader.GetString(ConstDef.ID_CANT_RUN_MENU_MUSIC_NOT_FOUND);
                    ShowMessageBox(menuMusicStr, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (fileList.Count > 0)
                {
                    // At startup from Onimusha, a successful conversion clears the change flag,
                    // returns to the exporter, closes this window and returns true. Other callers
                    // fall through.
                    bool convert_success = this.StartMidFileConvert(fileList, FromType.BURNNING_ADDED);

                    if (isFromStart)
                    {//从Onimusha启动
                        if (convert_success)
                        {///如果转换成功，则返回导出程序
                            if (m_CallSource == StartSource.Onimusha)
                            {
                                m_StateManager.SetProjectChange(false);
                                bool value = ReturnExporter(m_ExportFormat, m_ReturnApplicationName, m_ReturnProjectFileName);
                                this.Close();
                                retVal = true;
                                return retVal;
                            }
                        }
                    }

                    // This pairs fileListInfo[i] with fileList[i], so fileList must hold at least
                    // as many entries as fileListInfo.
                    for (int i = 0; i < fileListInfo.Count; i++)
                    {
                        table[fileListInfo[i]] = fileList[i];
                    }
                    //设置用临时文件替换的MEDIA文件
                    m_ProjectManager.ManageConvertedFile(table);
                }
            }

            // false tells SetByProjectInfo to go on with its setup.
            return retVal;
        }


        /// <summary>
        /// 设置默认的播放列表
        /// </summary>
        private void SetDefaultPlayList()
        {
            ObservableCollection<PlaylistData> playList = null;
            if (m_ContentsEditor != null)
            {
                // BDAV gets one FT_NULL playlist, while DVDVIDEO gets a video and an audio
                // playlist checked separately. A playlist is created only when its binding data
                // exists and is empty, and other formats get none.
                switch (m_ExportFormat)
                {
                    case DISC_FORMAT.BDAV:
                        {
                            playList = m_ContentsEditor.GetUIBindingData(FileType.FT_NULL);
                            if (playList != null)
                            {
                                if (playList.Count < 1)
                                {
                                    m_ContentsEditor.CreatePlaylist(FileType.FT_NULL, null, false);
                                }
                            }
                        }
                        break;
                    case DISC_FORMAT.DVDVIDEO:
                        {
                            playList = m_ContentsEditor.GetUIBindingData(FileType.FT_VIDEO);
                            if (playList != null)
                            {
                                if (playList.Count < 1)
                                {
                                    m_ContentsEditor.CreatePlaylist(FileType.FT_VIDEO, null, false);
                                }
                            }
                            playList = m_ContentsEditor.GetUIBindingData(FileType.FT_AUDIO);
                            if (playList != null)
                            {
                                if (playList.Count < 1)
                                {
                                    m_ContentsEditor.CreatePlaylist(FileType.FT_AUDIO, null, false);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 成功以后设置的开始信息
        /// </summary>
        /// <param name="iscancelRead"></param>
        private void SetSuccessInfoOnStart(bool iscancelRead)
        {
            // An Omacase start marks the disc READY and starts the importer with the stored VCI
            // file; the result is ignored. Other sources call EnableDialog(false).
            if (m_CallSource == StartSource.Omacase)
            {
                if (m_DiscEditorManager != null)
                {
                    m_DiscEditorManager.SetDiscState(DISC_STATE.READY);
                }

                if (!StartImporter(m_VciFileForImporter))
                {
                }
            }
            else
            {
                EnableDialog(false);
            }

            try
            {
                /// Temujin
                if ((m_CallSource == StartSource.Temujin) && FileTypeIsCorrect(m_ProjectFileName, ConstDef.CTDE_FILE)
                    && (!iscancelRead))
                {
                    m_FilePathToSave = m_ProjectFileName;
                    m_IsNewProject = false;
                }
            }
            catch
            {
                // If anything above throws, the dialog is enabled again and, outside editor
                // windows, the disc preview dialog is closed.
                EnableDialog(true);
                if (!this.m_IsEditorWin)
                {
                    CloseDiscPreviewDialog();
                }
            }
            finally
            {
            }
        }


        /// <summary>
        /// 成功以后设置的普通状态下的信息
        /// </summary>
        /// <param name="initialResult">授权服务器初始化状态</param>
        /// <param name="isProjectWithoutDiscType">是不是没有光盘类型的工程</param>
        /// <param name="fileFullPath">打开的工程文件的路径</param>
        /// <param name="oldExportFormat"></param>
        private void SetSuccessInfoOnNormal(InitialAgainResult initialResult, bool isProjectWithoutDiscType,
            string fileFullPath, DISC_FORMAT oldExportFormat, DISC_FORMAT newExportFormat, bool iscancelRead)
        {
            // A cancelled read becomes a new unsaved project with the default title, an empty save
            // path and no pending changes.
            if (iscancelRead)
            {
                this.m_originalDiscTitle = this.m_defaultTitle;
                this.txtDiscTitle.Text = this.m_defaultTitle;
                m_StateManager.SetProjectChange(false);//设置工程没有改变
                this.m_FilePathToSave = string.Empty;////NEW时候没有路径
                this.m_IsNewProject = true;////作为NEW工程
            }
            else
            {
                this.m_discTitleEdittedFlag = false;
                // A project without a title gets the default title in both the text box and the
                // editor manager. Otherwise the project's title is shown.
                string discTitle = this.m_DiscEditorManager.GetDiscTitle();
                if (string.IsNullOrEmpty(discTitle))
                {
                    if (!m_discTitleEdittedFlag)
                    {///界面TITLE和模板TITLE都设置为默认的Title
                        this.txtDiscTitle.Text = m_defaultTitle;
                        this.m_DiscEditorManager.SetDiscTitle(m_defaultTitle);//设置默认
                    }
                    else
                    {
                        this.txtDiscTitle.Text = discTitle;
                    }
                }
                else
                {
                    this.txtDiscTitle.Text = discTitle;//界面显示为从工程里得来的
                }
                // Records the title as loaded, after the default has been applied where needed.
                this.m_originalDiscTitle = this.txtDiscTitle.Text;

                // Both branches make the opened file the save target. Only projects that had a
                // disc type clear the change flag; projects without one keep their pending-change
                // state.
                if (isProjectWithoutDiscType)
                {
                    this.m_FilePathToSave = fileFullPath;
                    this.m_IsNewProject = false;
                }
                else
                {
                    m_StateManager.SetProjectChange(false);
                    this.m_FilePathToSave = fileFullPath;
                    this.m_IsNewProject = false;
                }
            }

            m_DataIsExist = HaveDataToExport();

            m_isFirstGotData = true;///这样，读工程文件之后，按钮不会进行非法的同步联动

            ///重新初始化焦点为开始导出按钮
            m_focusedOgj = btnStartExport;
            EnableDialog(false);

            // The UI is refreshed here only when the authoring server re-initialised with Success.
            // If the format changed, initialisation is finished through UpdateInitailEnd.
            if (initialResult == InitialAgainResult.Success)
            {
                if (oldExportFormat != newExportFormat)
                {///切换了输出格式
                    UpdateInitailEnd();
                }
                else
                {
                    // For BDAV with the format unchanged there are three cases. A pending
                    // burning-as-add runs once. Otherwise, with a drive and an enabled menu item,
                    // media info is read on a worker thread, and with neither the UI is refreshed
                    // directly.
                    if (this.m_ExportFormat == DISC_FORMAT.BDAV)
                    {
                        if (m_BurningASAddMode == true)
                        {
                            // Cleared before the call so the pending add fires only once.
                            m_BurningASAddMode = false;
                            this.OnClickBurningAsAdd(null, null);
                        }
                        else
                        {
                            if (m_HaveDiscDriver && this.miBurningAsAdd.IsEnabled)
                            {
                                GetMediaInfoThead = new Thread(this.GetMediaInfoPro);
                                GetMediaInfoThead.Start();
                            }
                            else
                            {
                                UpdateUIAfterAddOrRemoveFile(false, true);
                            }
                        }
                    }
                    else
                    {
                        UpdateUIAfterAddOrRemoveFile(false, true);
                    }
                }
            }

            // Export controls are re-evaluated last, after the data check and any UI refresh
            // above.
            SetExportEnableState();
        }
        #region 打开工程功能扩展
        /// <summary>
        /// Read-only view of the gate that OpenProject clears when an open starts.
        /// </summary>
        public bool CanOpenProject
        {
            get
            {
                return m_CanOpenProject;
            }
        }

        #endregion
        /// <summary>
        /// 保存工程，生成工程文件
        /// </summary>
        public void OnClickSave(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Does nothing while the Save menu item is disabled.
                if (!miSaveObject.IsEnabled)
                {
                    return;
                }

                // 设置原始title标题文本
                SetDiscTitleChange();
                
                // The result is ignored here, and any exception is swallowed by the empty catch.
                this.SaveProject();
            }
            catch { }
            finally
            { }
        }

        /// <summary>
        /// 获取当前用户的Document文件夹
        /// </summary>
        /// <param name="IsMyDocument"></param>
        /// <returns></returns>
        private string GetCurrentUserDocmentPath(bool IsMyDocument)
        {
            bool needUseDefaultPath = false;
            string documentPath = string.Empty;

            // true reads the stored project folder and false reads the content-add folder. Each
            // has its own registry key and its own default below.
            if (IsMyDocument)
            {
                documentPath = m_registerEditor.ReadValue(PelvovanProject.Temujin, TemujinModule.Global, ConstDef.PROJECTOPEN_OPENDIALOG_KEYWORD_PROJECTOPENPATH);
            }
            else
            {
                documentPath = m_registerEditor.ReadValue(PelvovanProject.Temujin, TemujinModule.Global, ConstDef.CONTENTADD_OPENDIALOG_KEYWORD_CONTENTOPENPATH);
            }

            // The stored value is used only if it is non-empty and names an existing directory. A
            // value that makes DirectoryInfo throw also falls back to the default.
            if (string.IsNullOrEmpty(documentPath))
            {
                needUseDefaultPath = true;
            }
            else
            {
                try
                {
                    DirectoryInfo info = new DirectoryInfo(documentPath);
                    if (info.Exists == false)
                    {
                        needUseDefaultPath = true;
                    }
                    else
                    {
                        needUseDefaultPath = false;
                    }
                }
                catch
                {
                    needUseDefaultPath = true;
                }
            }

            if (needUseDefaultPath)
            {
                // Defaults are the user's Documents folder for projects and the Pictures folder
                // for content.
                if (IsMyDocument)
                {
                    documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    documentPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
            }
            else
            {
                // Existence is checked above on the untrimmed value; only the returned value is
                // trimmed.
                documentPath = documentPath.Trim();
            }

            return documentPath;
        }
        /// <summary>
        /// 设置打开工程保存的名称，保存时候使用
        /// </summary>
        /// <param name="newSaveFileDialog"></param>
        private void SettingOpenDialogName(ISaveFileDialog newSaveFileDialog)
        {
            // The save dialog is pre-filled with the display project name only when both objects
            // exist and the name is non-empty.
            if (newSaveFileDialog != null
                && m_ProjectNameManager != null)
            {
                string projectName = m_ProjectNameManager.GetDisPlayProjectName();
                if (!string.IsNullOrEmpty(projectName))
                {
                    newSaveFileDialog.DefaultSaveFileName = projectName;
                }
            }
        }

        /// <summary>
        /// 改变程序头部显示
        /// </summary>
        private void ChangeApplicationTitle()
        {
            if (m_ProjectNameManager != null)
            {
                // The project name is derived from m_FilePathToSave first, so the title follows
                // the current save target, format and startup type.
                m_ProjectNameManager.SettringProjectName(m_FilePathToSave);
                MainWindow.Title = m_ProjectNameManager.ChangeApplicationTitle(m_ExportFormat, this.BaseUIStartupType);
            }
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        private void SetApplicationTitle()
        {
            if (m_ProjectNameManager != null)
            {
                // Hands the editor manager and the three format-specific titles to the name
                // manager.
                m_ProjectNameManager.SetApplicationTitle(m_DiscEditorManager, m_BDJApplicationTitle, m_HDMVApplicationTitle, m_DVDVideoApplicationTitle);
            }
        }

        /// <summary>
        /// 保存工程
        /// </summary>
        /// <returns></returns>
        private bool SaveProject()
        {
            try
            {
                // A new project always asks for a path. The save target and name counter are reset
                // first, so the suggested name is built afresh.
                if (m_IsNewProject)
                {
                    string savePath = string.Empty;

                    // 重置
                    m_FilePathToSave = string.Empty;

                    // 初始化时候应该为0
                    m_ProjectNameManager.SetIsCounterStart(true);
                    // 为Counter初始化
                    m_ProjectNameManager.SettringProjectName(string.Empty);

                    string initialDirectoryAsMyDocument = GetCurrentUserDocmentPath(true);

                    IntPtr hWnd = IntPtr.Zero;
                    hWnd = new WindowInteropHelper(this.MainWindow).Handle;
                    // Without a window handle the save dialog cannot be parented, so an error is
                    // shown and the save fails.
                    if (hWnd == IntPtr.Zero)
                    {                        
                        ShowMessageBox(m_CannotSaveProject, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    ISaveFileDialog saveFileDialog = OpenFileDialogManager.GetProjectFileSaveDialog(hWnd, initialDirectoryAsMyDocument);
                    SettingOpenDialogName(saveFileDialog);
                    // No means the user dismissed the dialog; false makes OnClickOpenObject abort
                    // its open.
                    if (ShowChildDialog(saveFileDialog) == VistaFileDialogResualt.No)
                    {
                        return false;
                    }

                    savePath = saveFileDialog.SaveFileName;
                   
                    if (string.IsNullOrEmpty(savePath))
                    {
                        return false;
                    }

                    // The chosen folder goes under the same key the open dialog reads. A path with
                    // no backslash throws here and the catch returns false.
                    string saveDialogInitDirectory = savePath.Substring(0, savePath.LastIndexOf("\\"));
                    if (!string.IsNullOrEmpty(saveDialogInitDirectory))
                    {
                        m_registerEditor.WriteValue(PelvovanProject.Temujin, TemujinModule.Global, ConstDef.PROJECTOPEN_OPENDIALOG_KEYWORD_PROJECTOPENPATH, saveDialogInitDirectory);
                    }

                    // The extension is checked after the folder has been recorded, so a rejected
                    // name still updates the remembered folder.
                    if (!FileTypeIsCorrect(savePath, ConstDef.CTDE_FILE))
                    {
                        ShowMessageBox(m_CannotSaveProject, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    m_FilePathToSave = savePath;
                    
                    
                }
                else if (!FileTypeIsCorrect(m_FilePathToSave, ConstDef.CTDE_FILE))
                {
                    ShowMessageBox(m_CannotSaveProject, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // The result is kept in m_ProjectErrorCase, the same field the open path reports
                // from.
                m_ProjectErrorCase = m_ProjectManager.SaveProject(m_FilePathToSave);

                if (m_ProjectErrorCase == PROJECT_ERROR.SUCCESS)
                {
                    // Only the first save of a new project updates the name from the saved path,
                    // advances the counter and refreshes the title.
                    if (m_IsNewProject)
                    {
                        if (m_ProjectNameManager != null)
                        {
                            m_ProjectNameManager.SettringProjectName(m_FilePathToSave);
                            m_ProjectNameManager.SettingProjectNamecounter();
                        }

                        ChangeApplicationTitle();
                    }

                    m_IsNewProject = false;
                    m_StateManager.SetProjectChange(false);
                }
                else
                {
                    // Version errors get their specific message, and every other error gets the
                    // generic cannot-save message.
                    if (m_ProjectErrorCase == PROJECT_ERROR.VERSION_NOT_SURPPORT || m_ProjectErrorCase == PROJECT_ERROR.VERSION_ERROR)
                    {
                        ShowProjectErrorMsg(m_ProjectErrorCase);
                    }
                    else
                    {
                        ShowMessageBox(m_CannotSaveProject, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    
                    return false;
                }

                return true;
            }
            catch
            {
                // Any exception counts as a failed save, which also stops an open that was waiting
                // on this save.
                return false;
            }
            finally
            { }
        }
    }

#endregion
}
