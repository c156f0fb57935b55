/*
 * Menu, dialog and burn-flow handlers of the main authoring window. Most editing commands are
 * routed by m_ExportFormat to one of two content-edit views: the BD view (m_BDJContentEditUI) or
 * the general view (m_ContentEditUI). Many of them act only inside the editor window
 * (m_IsEditorWin). Starting a burn runs a chain of checks on the UI thread, queues a waiting
 * dialog, and starts a worker thread that checks disk space and posts its result back to
 * CloseWaitingDailog, which either reports a failure or switches to the play UI. Progress dialogs
 * are shown and closed through the dispatcher, and the flags m_ShowProgressIsCall and
 * m_ShowProgressIsExcute keep a close from running before its show. Notices with a "don't show
 * again" option keep the user's choice in the registry under a per-message key.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Bravenia.Utility;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

using System.Security.Principal;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;



using DiscDetailSetting;
using Bravenia.Logic.DiscExportor;
using Microsoft.Win32;

using OnlineAlbumSetting;
using Bravenia.UI.ResourceLoad;
using Temujin.Model;
using SliderShowSetting;
using Bravenia.UI.Base;
using Bravenia.UI.MessageDialog;
using Bravenia.UI.MusicBox;
using Bravenia.UI.Play;
using Bravenia.UI.TemplateNavigator;
using ASProxy;
using System.Windows.Markup;
using System.Windows.Interop;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// TemujinBaseUI.xaml 的交互逻辑
    /// </summary>
    public partial class TemujinBaseUI : Window, ITemujinBaseUI, IInitializeCallbackRef
                                    , IDeviceDetectCallbackRef, MediaFileAddInfo
                                    , IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// if content menu is on opening, return true; else, return false
        /// </summary>
        /// <returns>IsContentMenuClosed</returns>
        public bool IsContentMenuClosed
        {
            get
            {
                // The value comes from whichever edit view matches the export format: the BD view
                // for DISC_FORMAT_BD, the general content view for every other format. Outside the
                // editor window, or when that view has not been created, the getter reports false.
                bool bResult = false;
                if (m_IsEditorWin)
                {
                    if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                    {
                        if (m_BDJContentEditUI != null)
                        {
                            bResult = m_BDJContentEditUI.IsContentMenuClosed;
                        }
                    }
                    else
                    {
                        if (m_ContentEditUI != null)
                        {
                            bResult = m_ContentEditUI.IsContentMenuClosed;
                        }
                    }
                }
                return bResult;
            }
            set
            {
                // Writes go to the same view the getter reads from; outside the editor window, or
                // when that view is null, the value is dropped.
                if (m_IsEditorWin)
                {
                    if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                    {
                        if (m_BDJContentEditUI != null)
                        {
                            m_BDJContentEditUI.IsContentMenuClosed = value;
                        }
                    }
                    else
                    {
                        if (m_ContentEditUI != null)
                        {
                            m_ContentEditUI.IsContentMenuClosed = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// update title duration
        /// </summary>
        public void TitleDuration()
        {
            try
            {
                // Unlike the menu handlers below, this forwards without checking m_IsEditorWin, so
                // it reaches whichever view exists for the current format; any exception thrown by
                // the view is swallowed.
                if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                {
                    if (m_BDJContentEditUI != null)
                    {
                        m_BDJContentEditUI.TitleDuration();
                    }
                }
                else
                {
                    if (m_ContentEditUI != null)
                    {
                        m_ContentEditUI.TitleDuration();
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 点击菜单按照录制日期排序响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickOrderByRecordDate(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_IsEditorWin)
                {
                    if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                    {
                        if (m_BDJContentEditUI != null)
                        {
                            // The view's sort handler is reused as a plain method call, so null
                            // sender and event arguments are passed in.
                            m_BDJContentEditUI.OnSortByTakenTime(null, null);
                        }
                    }
                    else
                    {
                        if (m_ContentEditUI != null)
                        {
                            m_ContentEditUI.OnSortByTakenTime(null, null);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 点击菜单按照变更日期排序响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickOrderByChangeDate(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same routing as the record-date sort, but the view sorts by update time instead.
                if (m_IsEditorWin)
                {
                    if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                    {
                        if (m_BDJContentEditUI != null)
                        {
                            m_BDJContentEditUI.OnSortByUpdateTime(null, null);
                        }
                    }
                    else
                    {
                        if (m_ContentEditUI != null)
                        {
                            m_ContentEditUI.OnSortByUpdateTime(null, null);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 菜单帮助点击事件，打开说明文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnClickHelp(object sender, RoutedEventArgs e)
        {
            try
            {
                // A fixed topic key is passed to the string loader, which opens the help document;
                // a null loader or any exception leaves the click with no effect.
                if (m_StringLoader != null)
                {
                    m_StringLoader.ShowHelpDocument("001");
                }
            }
            catch { }
        }

        /// <summary>
        /// 右键重命名列表节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenamePlaylistItem(object sender, EventArgs e)
        {
            // There is no try/catch here, so an exception raised by the view's rename routine
            // propagates out of this handler.
            if (m_IsEditorWin)
            {
                if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                {
                    if (m_BDJContentEditUI != null)
                    {
                        m_BDJContentEditUI.OnPlayListItemRename(true);
                    }
                }
                else
                {
                    if (m_ContentEditUI != null)
                    {
                        m_ContentEditUI.OnPlayListItemRename(true);
                    }
                }
            }
        }

        /// <summary>
        /// 菜单说明点击事件，打开說明文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickReadme(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same guard as the help handler: a null loader or a thrown exception is silently
                // ignored.
                if (m_StringLoader != null)
                {
                    m_StringLoader.ShowReadmeDocument();
                }
            }
            catch { }
        }

        /// <summary>
        /// 把编辑页面选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickContentEdit(object sender, RoutedEventArgs e)
        {
            try
            {
                // The page is prepared before the tab control switches to index 1, so the tab
                // opens on an already built page.
                ShowContentEditPage();
                tabMainUI.SelectedIndex = 1;
            }
            catch { }
        }

        /// <summary>
        /// Returns false when burning should stop: when the tray has no data, or when the user
        /// cancels one of the OK/Cancel prompts about the video system or about 4:3 repair. Only
        /// video files placed in at least one playlist (PlayListIcons.Count &gt; 0) are considered;
        /// tray files outside every playlist are ignored.
        /// </summary>
        private bool BurnPreCheck()
        {
            ObservableCollection<MediaFileProperty> lstAllFilePath = m_ContentsEditor.GetTrayBindingData();
            if (lstAllFilePath == null)
            {
                return false;
            }

            DetailSettingInfo detailInfo = m_DiscEditorManager.LoadDefaultDetailSettingInfo();

            // The mode comes from the default detail settings. Only the NTSC and PAL modes run the
            // format scan, so for any other mode havevideo stays false and the 4:3 check below is
            // skipped as well.
            VIDEO_SYSTEM_MODEL video_system_mode = detailInfo.GetVideoSystemModel();
            Boolean havevideo = false;
            Boolean isAllAfterAddVideoIsNTSC = true;
            Boolean isAfterAddVideoHaveNTSC = false;
            Boolean isAfterAddVideoHavePAL = false;

            // NTSC mode: a single playlisted PAL video ends the scan with isAllAfterAddVideoIsNTSC
            // cleared, which suppresses the prompt. Otherwise the prompt appears once any NTSC
            // video has been seen. For example, playlists holding only NTSC clips get the prompt,
            // while NTSC clips plus one PAL clip do not.
            if (video_system_mode == VIDEO_SYSTEM_MODEL.VIDEO_NTSC_MODE)
            {
                foreach (MediaFileProperty oFile in lstAllFilePath)
                {
                    if (oFile.Type == FileType.Video)
                    {
                        if (oFile.PlayListIcons.Count > 0)
                        {
                            havevideo = true;
                            if (oFile.VideoFormat == VideoFormats.PAL)
                            {
                                isAllAfterAddVideoIsNTSC = false;
                                break;
                            }
                            else
                            {
                                // This flag records that an NTSC clip was seen, and it is what
                                // triggers the prompt below.
                                if (!isAfterAddVideoHavePAL && oFile.VideoFormat == VideoFormats.NTSC)
                                {
                                    isAfterAddVideoHavePAL = true;
                                }
                            }
                        }
                    }
                }
                if (havevideo)
                {
                    if (isAllAfterAddVideoIsNTSC)
                    {
                        if (isAfterAddVideoHavePAL)
                        {
                            // Cancel aborts the burn; OK moves on to the repair check.
                            MessageBoxResult dlgResult = ShowMessageBox(m_BurnCheckModeToNTSC,
                               m_messageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.None);
                            if (dlgResult == MessageBoxResult.Cancel)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else if (video_system_mode == VIDEO_SYSTEM_MODEL.VIDEO_PAL_MODE)
            {
                // PAL mode mirrors the NTSC branch with the formats swapped. A playlisted NTSC
                // clip ends the scan without a prompt, while seeing a PAL clip (recorded in
                // isAfterAddVideoHaveNTSC) leads to the m_BurnCheckModeToPAL prompt.
                foreach (MediaFileProperty oFile in lstAllFilePath)
                {
                    if (oFile.Type == FileType.Video)
                    {
                        if (oFile.PlayListIcons.Count > 0)
                        {
                            havevideo = true;
                            if (VideoFormats.NTSC == oFile.VideoFormat)
                            {
                                isAllAfterAddVideoIsNTSC = false;
                                break;
                            }
                            else
                            {
                                if (!isAfterAddVideoHaveNTSC && oFile.VideoFormat == VideoFormats.PAL)
                                {
                                    isAfterAddVideoHaveNTSC = true;
                                }
                            }
                        }
                    }
                }
                if (havevideo)
                {
                    if (isAllAfterAddVideoIsNTSC)
                    {
                        if (isAfterAddVideoHaveNTSC)
                        {
                            MessageBoxResult dlgResult = ShowMessageBox(m_BurnCheckModeToPAL,
                                m_messageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.None);
                            if (dlgResult == MessageBoxResult.Cancel)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            // The 4:3 prompt runs only when the detail settings report repaired video and the scan
            // above found at least one playlisted video.
            bool doneRepairNTSC = detailInfo.GetHaveRepairedVideo();      

            {
                // need repaired, check is current state,
                if (havevideo && doneRepairNTSC)
                {
                    bool have4_3Video = false;
                    // The scan stops at the first playlisted 4:3 video, because one such video is
                    // enough to ask whether to continue.
                    foreach (MediaFileProperty oFile in lstAllFilePath)
                    {
                        if (oFile.Type == FileType.Video)
                        {
                            if (oFile.PlayListIcons.Count > 0)
                            {
                                if (MediaFileType.Video_4_3 == oFile.FType)
                                {
                                    have4_3Video = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (have4_3Video)
                    {
                        MessageBoxResult dlgResult = ShowMessageBox(m_BurnCheckAmend,
                             m_messageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.None);
                        if (dlgResult == MessageBoxResult.Cancel)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 菜单调用执行刻录工程功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnClickStartExport(object sender, RoutedEventArgs e)
        {
            // The checks run in a fixed order on the UI thread, and each failure returns early. In
            // the non-editor window, most early returns call RushDiscPreviewUI(true, false,
            // false); the add-mode returns do not. For BD, the internet-services notice is shown
            // before anything else.
            if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
            {
                ShowInternetServieImpermanent();
            }
            // A pending title edit is validated and committed before any check, so the burn uses
            // the final title; the flag is then cleared so this step is not repeated.
            if (m_DiscTitleChanged)
            {
                CheckTitleIsEmpty();
                CheckAndUpdateDiscTitle();
                m_DiscTitleChanged = false;
            }

            TemujinAppMgr temujinAppInstance = TemujinAppMgr.GetTemujinAppMgr();

            // A guest session is stopped here with a message. A missing app manager instance does
            // not block the burn.
            if (temujinAppInstance != null && temujinAppInstance.IsRunningByGuest)
            {
                string strGuestBurnMessage = m_StringLoader.GetString(ID_CANNOT_BURN_BY_GUEST_ACCOUNT);
                this.ShowMessageBox(strGuestBurnMessage, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Stop);

                if (m_IsEditorWin == false)
                {
                    RushDiscPreviewUI(true, false, false);
                }
                return;
            }

            // In add mode the BDJ disc watcher is turned off for the two compatibility checks and
            // turned back on at every exit from this block, whether a check fails or both pass.
            if (m_BurningASAddMode)//检查是否是追加刻录 
            {
                this.SetBDJDiscWatcherState(false);
                // 检查选择视频格式是否正确 
                if (!CheckVideoFormatAsAdd())
                {
                    // The message matches the selected video system. For a mode other than NTSC or
                    // PAL no message is shown, but the burn still stops.
                    if (m_VideoFormat == VIDEO_SYSTEM_MODEL.VIDEO_NTSC_MODE)
                    {
                        this.ShowMessageBox(m_StringLoader.GetString(ID_CANTADD_DIFF_NTSC), m_messageBoxTitle,
                                        MessageBoxButton.OK, MessageBoxImage.Stop, System.Windows.MessageBoxResult.OK);
                    }
                    else if (m_VideoFormat == VIDEO_SYSTEM_MODEL.VIDEO_PAL_MODE)
                    {
                        this.ShowMessageBox(m_StringLoader.GetString(ID_CANTADD_DIFF_PAL), m_messageBoxTitle,
                                        MessageBoxButton.OK, MessageBoxImage.Stop, System.Windows.MessageBoxResult.OK);
                    }
                    this.SetBDJDiscWatcherState(true);
                    return;
                }

                //检查最优位率后的频率设置是否和光盘一样
                bool resultOFAddAudioMode = false;
                // This is the second add-mode check; a false result shows the language mismatch
                // message and ends the burn.
                resultOFAddAudioMode = CheckDiscLanguage();
                if (!resultOFAddAudioMode)
                {
                    this.ShowMessageBox(m_StringLoader.GetString(ID_CANTADD_DIFF_LANGUAGE), m_messageBoxTitle,
                                    MessageBoxButton.OK, MessageBoxImage.Stop, System.Windows.MessageBoxResult.OK);

                    this.SetBDJDiscWatcherState(true);
                    return;
                }
                this.SetBDJDiscWatcherState(true);
            }
            if (!BurnPreCheck())
            {
                if (m_IsEditorWin == false)
                {
                    RushDiscPreviewUI(true, false, false);
                }
                return;
            }

            // check is progreess have been done yet?
            if (!m_DiscWrapperInitialCompleted)
            {
                if (m_IsEditorWin == false)
                {
                    RushDiscPreviewUI(true, false, false);
                }
                return;
            }

            // 检查光存储设备
            if (!m_HaveDiscDriver)
            {
                this.ShowMessageBox(m_DriverNotFind, m_messageBoxTitle,
                                MessageBoxButton.OK, MessageBoxImage.Stop);
                if (m_IsEditorWin == false)
                {
                    RushDiscPreviewUI(true, false, false);
                }
                return;
            }

            // AVCHD caps the total chapter count across all video playlists at 300. For example,
            // playlists with 120, 100 and 90 chapters sum to 310 and are refused, while a total of
            // exactly 300 passes. Playlists with null ContentsData add nothing to the total.
            if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_AVCHD)
            {

                ObservableCollection<PlaylistData> playData = m_ContentsEditor.GetUIBindingData(FileType.Video);
                if (playData != null && playData.Count > 0)
                {
                    int chapterAll = 0;
                    foreach (PlaylistData pData in playData)
                    {
                        if (pData.ContentsData != null)
                        {
                            chapterAll += pData.CurChapterCount;
                        }
                    }

                    if (chapterAll > 300)
                    {
                        string messageContent;
                        messageContent = m_StringLoader.GetString(ID_UPPER_DISC_TITLE_NUMBER);

                        this.ShowMessageBox(messageContent, m_messageBoxTitle,
                                     MessageBoxButton.OK, MessageBoxImage.Stop);

                        if (m_IsEditorWin == false)
                        {
                            RushDiscPreviewUI(true, false, false);
                        }
                        return;
                    }
                }
            }

            // When m_WritableIfAdjustBitrate is false, the m_ExportOverDiscSpace message is shown
            // and the burn stops.
            if (!m_WritableIfAdjustBitrate)
            {
                this.ShowMessageBox(m_ExportOverDiscSpace, m_messageBoxTitle,
                                MessageBoxButton.OK, MessageBoxImage.Stop);
                if (m_IsEditorWin == false)
                {
                    RushDiscPreviewUI(true, false, false);
                }
                return;
            }

            if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
            {
                // For BD with no local contents, the user can still continue by answering Yes;
                // answering No stops the burn.
                if (!this.HaveLocalContentsToExportForBDJ())
                {
                    MessageBoxResult result = this.ShowMessageBox(this, m_noMovieStoryMsg, m_messageBoxTitle,
                     MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.No)
                    {
                        if (m_IsEditorWin == false)
                        {
                            RushDiscPreviewUI(true, false, false);
                        }
                        return;
                    }
                }
            }

            // The waiting dialog is queued on the dispatcher rather than shown directly, so this
            // handler goes straight on to start the disk-space thread. That thread's result is
            // delivered to CloseWaitingDailog.
            Dispatcher.BeginInvoke(DispatcherPriority.Send,
                               new UpdateShowWaitingDailog(ShowWaitingDailog),
                               WaitingDialogType.GetDiscSpace);

            // The thread reference is stored in CheckHDDSpaceThread so that CloseWaitingDailog can
            // abort it and drop it.
            CheckHDDSpaceThread = new Thread(CheckHDDAndsShowExporterUI);
            CheckHDDSpaceThread.Start();
        }

        private void ShowInternetServieImpermanent()
        {

            // Shows the internet-services notice when the project has BDJ content, meaning any BDJ
            // playlist with contents or any Play-type file carrying a non-empty MapDatum. The
            // notice goes through ShowMessageInformation, so a user who chose not to see it again
            // is not asked. All exceptions are swallowed.
            try
            {
                if (m_ContentsEditor != null)
                {
                    bool hasBDJ = false;
                    ObservableCollection<PlaylistData> playData = m_ContentsEditor.GetUIBindingData(FileType.BDJ);
                    if (playData != null)
                    {
                        foreach (PlaylistData pData in playData)
                        {
                            if (pData.ContentsData.Count > 0)
                            {
                                hasBDJ = true;
                                break;
                            }
                        }
                    }

                    ObservableCollection<PlaylistData> playData4VideoThumb = m_ContentsEditor.GetUIBindingData(FileType.Play);
                    if (playData4VideoThumb != null)
                    {
                        foreach (PlaylistData pData in playData4VideoThumb)
                        {
                            foreach (MediaFileProperty mFile in pData.ContentsData)
                            {
                                if (!string.IsNullOrEmpty(mFile.MapDatum))
                                {
                                    // This break exits only the inner loop, so the outer loop
                                    // keeps scanning the remaining playlists; the result stays
                                    // true.
                                    hasBDJ = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (hasBDJ)
                    {
                        // The key doubles as the registry value name that stores the user's "don't
                        // show again" choice for this notice.
                        ShowMessageInformation("INTERNET_SERVICES_IMPERMANENT", MesWithHint.MessageModeEnum.OKMode,
                             m_StringLoader.GetString(ID_DISC_MSG_CONFIRM_BDJ_INTERNET_SERVICES_IMPERMANENT), MesWithHint.WarningType.None); 
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a MesWithHint dialog unless its key has been suppressed in the registry. Returns
        /// true when the dialog is suppressed or when it ends with StateOfMes set; returns false
        /// only when the dialog was shown and StateOfMes is clear. Ticking IsNotShowMessage on an
        /// accepted dialog writes 0 under the key, so later calls skip the dialog and return true.
        /// </summary>
        private bool ShowMessageInformation(String key, MesWithHint.MessageModeEnum messageMode, String Message, MesWithHint.WarningType warningType)
        {
            if (ReadRegeditShowMessage(key))
            {
                MesWithHint messageInformation = new MesWithHint();
                messageInformation.MessageMode = messageMode;
                messageInformation.Title = m_messageBoxTitle;
                // Each known warning type is passed through unchanged; any other value falls back
                // to Warning.
                switch (warningType)
                {
                    case MesWithHint.WarningType.Warning:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                    case MesWithHint.WarningType.Information:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Information);
                        break;
                    case MesWithHint.WarningType.None:
                        messageInformation.SetWaringType(MesWithHint.WarningType.None);
                        break;
                    case MesWithHint.WarningType.NoneOK:
                        messageInformation.SetWaringType(MesWithHint.WarningType.NoneOK);
                        break;
                    default:
                        messageInformation.SetWaringType(MesWithHint.WarningType.Warning);
                        break;
                }
                // A null or empty message leaves the dialog's own default text in place.
                if (!string.IsNullOrEmpty(Message))
                {
                    messageInformation.SetShowMessage(Message);
                }
                ShowChildDialog(messageInformation);

                if (messageInformation.StateOfMes)
                {
                    if (messageInformation.IsNotShowMessage)
                    {
                        WriteRegeditShowMessage(false, key);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        private bool ReadRegeditShowMessage(String key)
        {
            // Returns whether the message should still be shown. A missing or empty value keeps
            // the default of true. A stored "0" gives false and any other integer gives true,
            // because Convert.ToBoolean treats nonzero as true. A non-numeric value throws in
            // Convert.ToInt16, the exception is caught, and the result stays true.
            bool isNotShowMessage = true;
            RegistryEditor regeditEditor = new RegistryEditor();

            string isShowMessage
                = regeditEditor.ReadValue(PelvovanProject.VSPM, TemujinModule.ComTemujinEditor, key);

            if (!string.IsNullOrEmpty(isShowMessage))
            {
                try
                {
                    isNotShowMessage = Convert.ToBoolean(Convert.ToInt16(isShowMessage));
                }
                catch
                {
                }
            }
            return isNotShowMessage;
        }

        private void WriteRegeditShowMessage(bool isNotShowMessage, String key)
        {
            // The flag is stored as an integer, 0 for false and 1 for true, in the same project,
            // module and key location that ReadRegeditShowMessage reads; the write result is not
            // checked.
            RegistryEditor regeditEditor = new RegistryEditor();
            bool bResult = regeditEditor.WriteValue(PelvovanProject.VSPM,
                              TemujinModule.ComTemujinEditor,
                              key,
                              (int)Convert.ToInt16(isNotShowMessage));
        }

        /// <summary>
        /// 点击刻录菜单后，另一个线程负责读取光盘剩余空间
        /// </summary>
        private void CheckHDDAndsShowExporterUI()
        {
            // Runs on CheckHDDSpaceThread. The result defaults to success, so with no exporter
            // object the flow continues as if space were sufficient. Otherwise the disk check is
            // called with 0, and its result is posted back to the UI thread.
            DiscExportResult resultOfHDDChick = DiscExportResult.DISC_EXPORT_SUCCESS;

            if (m_DiscExport != null)
            {
                resultOfHDDChick = m_DiscExport.CheckDiskSpace((uint)0);
            }

            this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateCloseWaitingDailog(CloseWaitingDailog), resultOfHDDChick);
        }

        /// <summary>
        /// 获取真实刻录光盘需要的空间，单位为Mb，1Mb=1024kb，空间向上取整
        /// </summary>
        /// <returns></returns>
        private uint RealRequireHDDSpace()
        {
            // 真实需要的空间，单位kb
            uint lRealReruire = 0;
            // Sums requiredDiskSpace over every drive the exporter reported as failing, then
            // converts kb to Mb, rounding up. For example, 2049 kb divides to 2 with a remainder
            // of 1, giving 3. With no exporter or no failing drives the result is 0.
            if (m_DiscExport != null)
            {
                int errorCount = m_DiscExport.GetErrorDriveCount();
                // A single info object is reused, and GetErrorDriveInfo refills it for each drive
                // index in turn.
                DiskSpaceCheckErrorInfo errorInfo = new DiskSpaceCheckErrorInfo();

                uint totalErrorSpace = 0;
                for (int i = 0; i < errorCount; ++i)
                {
                    m_DiscExport.GetErrorDriveInfo(i, errorInfo);
                    if (errorInfo != null)
                    {
                        totalErrorSpace += errorInfo.requiredDiskSpace;
                    }
                }
                lRealReruire = totalErrorSpace / 1024;
                if (totalErrorSpace % 1024 > 0)
                {
                    lRealReruire++;
                }
            }

            return lRealReruire;
        }

        private void CloseWaitingDailog(DiscExportResult resultOfHDDChick)
        {
            // The worker thread is aborted and its reference cleared before the result is handled.
            if (CheckHDDSpaceThread != null)
            {
                CheckHDDSpaceThread.Abort();
                CheckHDDSpaceThread = null;
            }
            // If the waiting dialog is not yet marked as showing, or its dispatcher cannot be used
            // from here, the method requeues itself with the same result and tries again later.
            if (m_WaittingDailogIsShowing && waittingDailog.Dispatcher.CheckAccess())
            {
                waittingDailog.SettingDigClose(true);
                waittingDailog.Close();
                switch (resultOfHDDChick)
                {
                    // SDK and system failures show the exporter's last error code together with a
                    // category ID, either the authoring server ID or the system ID.
                    case DiscExportResult.DISC_EXPORT_FAIL_SDK:
                        ShowMessageWithErrorID(ResourceLoad.StringLoader.AUTHORING_SERVER_ID,
                            (int)m_DiscExport.GetLastError());
                        if (m_IsEditorWin == false)
                        {
                            RushDiscPreviewUI(true, false, false);
                        }
                        break;

                    case DiscExportResult.DISC_EXPORT_FAIL_SYS:
                        ShowMessageWithErrorID(ResourceLoad.StringLoader.SYSTEM_ID,
                                       (int)m_DiscExport.GetLastError());
                        if (m_IsEditorWin == false)
                        {
                            RushDiscPreviewUI(true, false, false);
                        }
                        break;

                    // When local space is short, the message template is filled with the size
                    // returned by RealRequireHDDSpace, in Mb.
                    case DiscExportResult.DISC_EXPORT_LOCAL_NOSPACE:
                        string localNoSpage = string.Empty;

                        uint realReq = RealRequireHDDSpace();

                        localNoSpage = string.Format(m_LocalNoSpace, realReq);

                        this.ShowMessageBox(this, localNoSpage, m_messageBoxTitle,
                         MessageBoxButton.OK, MessageBoxImage.Stop);

                        if (m_IsEditorWin == false)
                        {
                            RushDiscPreviewUI(true, false, false);
                        }
                        break;

                    // Only a successful check moves on, switching the window to the play UI so the
                    // export can begin.
                    case DiscExportResult.DISC_EXPORT_SUCCESS:// Begin Export disc

                        this.ChangeUI(TemujinChildrenUIType.PlayUI, null);

                        break;

                    default:
                        break;
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateCloseWaitingDailog(CloseWaitingDailog), resultOfHDDChick);
            }
        }

        private void ShowMessageWithErrorID(int firstID, int secondID)
        {
            // The error text is built in two formatting steps: both IDs go into ERROR_ID_FORMAT,
            // and that result goes into m_UnexpectedErrorWithID. A call from another thread is
            // re-posted to the UI thread.
            if (this.Dispatcher.CheckAccess())
            {
                string errorMessage
                    = string.Format(StringLoader.ERROR_ID_FORMAT, firstID.ToString(), secondID.ToString());

                errorMessage = string.Format(m_UnexpectedErrorWithID, errorMessage);

                this.ShowMessageBox(errorMessage, m_messageBoxTitle,
                     MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateShowMessageWithErrorID(ShowMessageWithErrorID), firstID, secondID);
            }
        }

        /// <summary>
        /// show waiting dialog
        /// </summary>
        private void ShowWaitingDailog(WaitingDialogType dlgType)
        {
            // A new dialog is created on every call and replaces waittingDailog. An unknown dialog
            // type leaves the message unset.
            if (this.Dispatcher.CheckAccess())
            {
                waittingDailog = new DiscPreviewAddcontent(null);
                waittingDailog.IshHDDCheck = true;
                switch (dlgType)
                {
                    case WaitingDialogType.GetDiscSpace:
                        waittingDailog.SetMessage(m_StringLoader.GetString(ID_WAIT_DISCSPACE));
                        break;
                    case WaitingDialogType.ReadProjectFile:
                        waittingDailog.SetMessage(m_StringLoader.GetString(ID_WAIT_OTHER));
                        break;
                    case WaitingDialogType.ReadDisc:
                        waittingDailog.SetMessage(m_StringLoader.GetString(ID_WAIT_READDISC));
                        break;
                }

                waittingDailog.SetTitle(m_ApplicationTitle);
                waittingDailog.ShowInTaskbar = false;
                // The flag is raised before ShowChildDialog, so a close request that arrives while
                // the dialog is up finds it marked as showing.
                m_WaittingDailogIsShowing = true;
                this.ShowChildDialog(waittingDailog);
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateShowWaitingDailog(ShowWaitingDailog), dlgType);
            }
        }

        /// <summary>
        /// Close waiting dialog
        /// </summary>
        private void CloseReadProjectDialog()
        {
            // Uses the same closing test as CloseWaitingDailog: until the dialog is marked as
            // showing and reachable from this thread, the call requeues itself.
            if (m_WaittingDailogIsShowing && waittingDailog.Dispatcher.CheckAccess())
            {
                waittingDailog.SettingDigClose(true);
                waittingDailog.Close();
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateCloseReadProjectDialog(CloseReadProjectDialog));
            }
        }

        /// <summary>
        /// Close waiting dialog
        /// </summary>
        private void CloseReadDiscDialog()
        {
            // Same logic as CloseReadProjectDialog, dispatched through its own delegate type.
            if (m_WaittingDailogIsShowing && waittingDailog.Dispatcher.CheckAccess())
            {
                waittingDailog.SettingDigClose(true);
                waittingDailog.Close();
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateCloseReadDiscDialog(CloseReadDiscDialog));
            }
        }

        /// <summary>
        /// Close waiting dialog
        /// </summary>
        private void CloseProgressDialog()
        {
            // If a show was requested (m_ShowProgressIsCall) but ShowProgressDialog has not run
            // yet (m_ShowProgressIsExcute is false), the close pumps pending messages and requeues
            // itself, so a close never overtakes its show.
            if (m_ShowProgressIsCall && !m_ShowProgressIsExcute)
            {
                System.Windows.Forms.Application.DoEvents();
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateCloseProgressDialog(CloseProgressDialog));
            }
            else
            {
                // Once the show has run, both flags are reset for the next progress cycle.
                m_ShowProgressIsCall = false;
                m_ShowProgressIsExcute = false;

                if (m_AddFileProgressDialog != null)
                {
                    if (m_AddFileProgressDialog.Dispatcher.CheckAccess())
                    {
                        // The dialog is hidden and closed only if it is still showing. It is
                        // detached and released only when IsAllowClose is true; otherwise
                        // m_AddFileProgressDialog stays set and the window stays disabled.
                        if (m_AddFileProgressDialog.IsShowing)
                        {
                            m_AddFileProgressDialog.SettingDigClose(true);
                            m_AddFileProgressDialog.Hide();
                            m_AddFileProgressDialog.Owner = null;
                            m_AddFileProgressDialog.Close();
                        }
                        if (m_AddFileProgressDialog.IsAllowClose)
                        {
                            if (m_ContentsEditor != null)
                            {
                                m_ContentsEditor.DetachProgressObj(m_AddFileProgressDialog);
                            }
                            m_AddFileProgressDialog = null;
                            this.EnableDialog(true);
                        }
                    }
                    else
                    {
                        // On a foreign thread the call pumps messages and re-posts itself to the
                        // UI thread.
                        System.Windows.Forms.Application.DoEvents();
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                            new UpdateCloseProgressDialog(CloseProgressDialog));
                    }
                }
                else
                {
                    // No dialog means ShowProgressDialog took the no-progress-bar path and only
                    // disabled the window, so re-enabling the window is all that remains.
                    this.EnableDialog(true);
                }
            }
        }

        public void DelegateShowProgressDialog(int maxValue, FileType typeOfAddedFile, ProgressType typeOfDialog)
        {
            // m_ShowProgressIsCall is raised before dispatching, so a CloseProgressDialog queued
            // in the meantime waits for the show; the source-editing controls are disabled right
            // away.
            m_ShowProgressIsCall = true;
            m_IsSetMenuState = true;
            SetSourceEditFuncState(false);
            switch (typeOfDialog)
            {
                // Project reading queues the show and returns at once. File adding, and any other
                // type, use Invoke, which blocks the caller until ShowProgressDialog has run.
                case ProgressType.ReadProject:
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                            new UpdateShowProgressDialog(ShowProgressDialog),
                            maxValue, typeOfAddedFile, typeOfDialog);
                    break;

                case ProgressType.AddFile:
                default:
                    this.Dispatcher.Invoke(DispatcherPriority.Send,
                            new UpdateShowProgressDialog(ShowProgressDialog),
                            maxValue, typeOfAddedFile, typeOfDialog);
                    break;
            }
        }

        private void SetSourceEditFuncState(bool state)
        {
            // The open-file controls always follow state; the import controls change only when
            // m_hasInstalledOnimushaImporter is true.
            miOpenFile.IsEnabled = state;
            btnmiOpenFile.IsEnabled = state;

            if (m_hasInstalledOnimushaImporter )
            {
                miImport.IsEnabled = state;
                btnmiImport.IsEnabled = state;
            }
           
            if (m_IsEditorWin)
            {
                // Enabling restores Delete only if either edit view has a selection; disabling
                // always turns Delete off.
                if (state)
                {
                    if (m_BDJContentEditUI != null && m_BDJContentEditUI.lstImageView.SelectedItems.Count > 0)
                    {
                         SetMenuItemEnable(TemujinMenuItemType.Delete, state);
                    }
                    if (m_ContentEditUI != null && m_ContentEditUI.lstImageView.SelectedItems.Count > 0)
                    {
                         SetMenuItemEnable(TemujinMenuItemType.Delete, state);
                    }
                }
                else
                {   
                    // 将删除单个节点功能设为不可用
                     SetMenuItemEnable(TemujinMenuItemType.Delete, state);
                }

                miSelectAll.IsEnabled = state;
                miDeletePlaylist.IsEnabled = state;
            }
            // The child views and EnableDialog are updated only when disabling inside the editor
            // window; a call with true leaves them untouched.
            if (m_IsEditorWin && !state)
            {
                if (m_BDJContentEditUI != null)
                {
                    m_BDJContentEditUI.SetSourceEditFuncState(state);
                    EnableDialog(state);
                }
                if (m_ContentEditUI != null)
                {
                    m_ContentEditUI.SetSourceEditFuncState(state);
                    EnableDialog(state);
                }
            }
        }

        /// <summary>
        /// show progress dialog
        /// </summary>
        private void ShowProgressDialog(int maxValue, FileType typeOfAddedFile, ProgressType typeOfDialog)
        {
            if (this.Dispatcher.CheckAccess())
            {
                //Click cacle, related get flag if can close process bar.
                m_ShowProgressIsExcute = true;
                bool showProgressbar = false;
                // A progress bar is shown when maxValue is above 0 for any type except BDJ and OW,
                // or for any type once maxValue exceeds SLEEP_TIME_WAITTO_GETCHILDWINCOUNT_FORPMB.
                // So a BDJ or OW add with a count at or below that constant shows no bar.
                switch (typeOfAddedFile)
                {
                    case FileType.BDJ:
                    case FileType.OW:
                        break;
                    default:
                        if (maxValue > 0)
                        {
                            showProgressbar = true;
                        }
                        break;
                }
                if (maxValue > SLEEP_TIME_WAITTO_GETCHILDWINCOUNT_FORPMB)
                {
                    showProgressbar = true;
                }
                //Click cacle, related get flag if can close process bar.
                if (showProgressbar)
                {
                    // The dialog receives the count as its maximum and is attached to the contents
                    // editor for progress updates. For project reading it is also marked as
                    // opening a project and given the project manager.
                    m_AddFileProgressDialog = new ProgressDialog();
                    m_AddFileProgressDialog.TypeOfDialog = typeOfDialog;
                    m_AddFileProgressDialog.SetMaxValueForPrb(maxValue);
                    m_AddFileProgressDialog.SetLogicInterface(m_ContentsEditor);
                    m_AddFileProgressDialog.ShowInTaskbar = false;
                    if (typeOfDialog == ProgressType.ReadProject)
                    {
                        m_AddFileProgressDialog.IsProjectOpened = true;
                    }
                    if (m_ContentsEditor != null)
                    {
                        m_ContentsEditor.AttachProgressObj(m_AddFileProgressDialog);
                    }
                    if (typeOfDialog == ProgressType.ReadProject)
                    {
                        this.m_AddFileProgressDialog.SetProjectManager(m_ProjectManager);
                    }
                    // m_ShowProcessEvent is signalled before ShowChildDialog, so any thread
                    // waiting on it is released once the dialog object exists and has been
                    // attached.
                    m_ShowProcessEvent.Set();
                    this.ShowChildDialog(m_AddFileProgressDialog);
                }
                else
                {
                    // Without a bar, the window is only disabled; CloseProgressDialog re-enables
                    // it when m_AddFileProgressDialog is null.
                    this.EnableDialog(false);
                }
            }
            else
            {
                // Off the UI thread, messages are pumped and the show is re-posted to the
                // dispatcher.
                System.Windows.Forms.Application.DoEvents();
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new UpdateShowProgressDialog(ShowProgressDialog), maxValue, typeOfAddedFile);
            }
        }

        /// <summary>
        /// 客服视频有没登录的问题
        /// </summary>
        /// <returns></returns>
        private bool HaveMaterialNotLogIn()
        {
            try
            {
                // Returns true as soon as one tray file has no playlist icons, that is, belongs to
                // no playlist. A null editor or null tray data gives false, and so does any
                // exception.
                bool isHave = false;
                ObservableCollection<MediaFileProperty> lstAllFilePath = null;

                if (m_ContentsEditor != null)
                {
                    lstAllFilePath = m_ContentsEditor.GetTrayBindingData();
                    if (lstAllFilePath != null)
                    {
                        for (int i = 0; i < lstAllFilePath.Count; i++)
                        {
                            if (lstAllFilePath[i].PlayListIcons.Count < 1)
                            {
                                isHave = true;
                                break;
                            }
                        }
                    }
                }

                return isHave;
            }
            catch
            {
                return false;
            }
        }

        #region LeftBarFunction
        private void OnClick(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region BottomBarFunction

        /// <summary>
        /// 点击菜单About响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnClickAboutApplication(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new About box is created on every click and kept in m_AboutAppUI.
                this.m_AboutAppUI = new AboutBoxUI();
                this.ShowChildDialog(m_AboutAppUI);
            }
            catch { }
        }

        /// <summary>
        /// 菜单 BDJ Update 响应事件，弹出相关窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnClickBDJUpdateApplication(object sender, RoutedEventArgs e)
        {
            try
            {
                // The BDJ update UI is opened only for the BD format; for any other format the
                // click does nothing.
                if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_BD)
                {
                    ChangeUI(TemujinChildrenUIType.UpdateBDJ, null);      
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// 后缀名,不区分大小写
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        private bool FileTypeIsCorrect(string fileName, string fileType)
        {
            try
            {
                // Only the tail of the file name is lowercased, so fileType must be passed in
                // lowercase. "Clip.MTS" with ".mts" matches, while ".MTS" would compare ".mts"
                // against ".MTS" and fail. The name must also be strictly longer than the suffix,
                // so a name equal to the suffix returns false.
                bool isResult = false;
                if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(fileType)
                    && fileName.Length > fileType.Length)
                {
                    string tempFileType = fileName.Substring(fileName.Length - fileType.Length).ToLower();
                    if (tempFileType == fileType)
                    {
                        isResult = true;
                    }
                }

                return isResult;
            }
            catch
            {
                return false;
            }
        }

    }
}
