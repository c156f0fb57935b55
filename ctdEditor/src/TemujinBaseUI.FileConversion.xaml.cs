/*
 * Holds main-window logic for the intermediate-file conversion, disc previews and editors, message
 * boxes and window enabling. The conversion entry point checks and locks the sources, then writes
 * per-item results back into the caller's list. Mouse, focus and title-edit routing pick the BD or
 * DVD preview and editor from m_ExportFormat. The converted-file folder is trimmed, oldest files
 * first, to a size limit read from the registry. A window-procedure hook forces a wait cursor and
 * opens projects sent by WM_COPYDATA. EnableDialog, ShowMessageBox and SetMainUIStateWhenShowModel
 * share m_IsEnabeDialog and m_CountOfMessageShowing to decide when the main UI and drag-and-drop
 * are switched on or off.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;
using Temujin.Model;
using Bravenia.Logic.DiscExportor;
using ASProxy;
using Bravenia.Utility;
using Microsoft.Win32;
using Bravenia.Logic.DiscPreview;
using System.Collections.Generic;
using Bravenia.Logic.ProjectManagement;
using Bravenia.UI.ctdeControls;
using Bravenia.UI.ThumbnailCache;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI : IOnlineAlbumBDJContentEditUI
    {
        /// <summary>
        /// Returns true only when, after a successful lock, the progress UI exists and is not
        /// complete; in that case every checked entry is blanked before write-back. Write-back
        /// treats fileIndexList as pairs: the even slot is an index into sourceFileList and the
        /// next slot is an index into sourceListAfterCheck. For example, {0,2,3,0} copies
        /// sourceListAfterCheck[2] into sourceFileList[0] and sourceListAfterCheck[0] into
        /// sourceFileList[3]. Only sourceFileList is rewritten; the checked list is not returned.
        /// </summary>
        public bool StartMidFileConvert(ArrayList sourceFileList, FromType fromType)
        {
            try
            {
                bool isConverting = false;
                MidFileConvertMgr convertMgr = MidFileConvertMgr.GetMidFileConvertMgr();
                if (convertMgr != null)
                {

                    List<int> fileIndexList = new List<int>();
                    ArrayList sourceListAfterCheck = new ArrayList();

                    // 変換対象の波形はチェック
                    bool retval = convertMgr.CheckFileState(sourceFileList, m_FileUsingList, sourceListAfterCheck, fileIndexList);
                    if (retval == true)
                    {
                        // The second argument tells the manager whether the request came from
                        // resources. On failure an error box is shown, but the write-back loop
                        // below still runs with whatever the check produced.
                        bool result = convertMgr.LockBeforConvert(sourceListAfterCheck,
                            (FromType.FromResources == fromType), m_ContentsEditor, m_FileUsingList);

                        if (result)
                        {
                            // The origin is recorded before ChangeUI, so the screen it opens can
                            // read it. The manager lock is released only on this success path,
                            // after ChangeUI has received the checked list.
                            m_CallMidFileConvertFrom = fromType;
                            ChangeUI(TemujinChildrenUIType.FILE_NOTEXIST_DISPLAY, sourceListAfterCheck);
                            convertMgr.UnLockMidFileMgr();
                            // A progress UI that is still open means conversion is running, so no
                            // checked path is handed back to the caller yet.
                            if (m_MidFileConvertProgressUI != null && m_MidFileConvertProgressUI.IsComplete == false)
                            {
                                for (int sourceIndex = 0; sourceIndex < sourceListAfterCheck.Count; sourceIndex++)
                                {
                                    sourceListAfterCheck[sourceIndex] = String.Empty;
                                }
                                isConverting = true;
                            }
                        }
                        else
                        {
                            // 波形ファイルを開けませんでした。
                            ShowMessageBox(m_UnexpectedError, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }

                        // 少なくても1つ以上波形変換中止した場合、こちらでは空文字を設置
                        for (int fileIndex = 0; (fileIndex + 1) < fileIndexList.Count; fileIndex++, fileIndex++)
                        {
                            //  上位側からの渡すパラメタのみを書き換えて、について
                            //  内部維持してるパラメタ（下位からの返値、sourceFileList）は使いませんでした
                            sourceFileList[fileIndexList[fileIndex]] = sourceListAfterCheck[fileIndexList[fileIndex + 1]];
                        }
                    }
                }

                return isConverting;
            }
            catch
            {
                // On any exception, every entry of the caller's list becomes an empty string and
                // false is returned, so no source path from this call reaches the caller.
                for (int sourceIndex = 0; sourceIndex < sourceFileList.Count; sourceIndex++)
                {
                    sourceFileList[sourceIndex] = String.Empty;
                }
                return false;
            }
        }

        /// <summary>
        /// Writes the same field that StartMidFileConvert sets on a successful lock.
        /// </summary>
        public void SetCallMidFileConvertFrom(FromType fromType)
        {
            m_CallMidFileConvertFrom = fromType;
        }

        /// <summary>
        /// This stored processor is the one the mouse handlers consult outside editor mode. It is
        /// separate from the processor that SetTitleEditCommandProcesser pushes into a preview UI.
        /// </summary>
        internal PreviewInlineEdit.TitleEditCommandProcesser TitleEditCommandProcesser
        {
            get { return m_titleEditCommandProcesser; }
            set { m_titleEditCommandProcesser = value; }
        }

        internal void SetDiscTitleEditCommandProcesser(PreviewInlineEdit.DiscTitleEditCommandProcesser discTitleProcesser)
        {
            // BD sends the processor to the BDJ preview and every other format sends it to the DVD
            // preview. Because the casts use "as", a preview of another type, or no preview,
            // silently gets nothing.
            if (m_ExportFormat == DISC_FORMAT.BD)
            {
                BDJDiscPreviewEditUI discPreview = m_BDJDiscPreviewUI as BDJDiscPreviewEditUI;
                if (discPreview != null)
                    discPreview.DiscTitleEditCommandProcesser = discTitleProcesser;
                return;
            }
            DiscPreviewEditUI dvdPreview = m_DiscPreviewUI as DiscPreviewEditUI;
            if (dvdPreview != null)
                dvdPreview.DiscTitleEditCommandProcesser = discTitleProcesser;
        }

        internal void SetTitleEditCommandProcesser(PreviewInlineEdit.TitleEditCommandProcesser titleEditProcesser)
        {
            // Uses the same BD-or-DVD routing as SetDiscTitleEditCommandProcesser, but sets the
            // title processor instead.
            if (m_ExportFormat == DISC_FORMAT.BD)
            {
                BDJDiscPreviewEditUI discPreview = m_BDJDiscPreviewUI as BDJDiscPreviewEditUI;
                if (discPreview != null)
                    discPreview.TitleEditCommandProcesser = titleEditProcesser;
                return;
            }
            DiscPreviewEditUI dvdPreview = m_DiscPreviewUI as DiscPreviewEditUI;
            if (dvdPreview != null)
                dvdPreview.TitleEditCommandProcesser = titleEditProcesser;
        }

        /// <summary>
        /// Like TitleEditCommandProcesser, this stored value drives the mouse handlers and is
        /// independent of what was pushed into the previews.
        /// </summary>
        internal PreviewInlineEdit.DiscTitleEditCommandProcesser DiscTitleEditCommandProcesser
        {
            get { return m_discTitleEditCommandProcesser; }
            set { m_discTitleEditCommandProcesser = value; }
        }

        private void OnMouseLeftButtonDownMainUI(object sender, MouseEventArgs e)
        {
            // While the disc title is not marked as changed, a click anywhere reverts the enabled
            // title box to m_originalDiscTitle, puts the caret at the end and moves focus to the
            // window itself.
            if (m_DiscTitleChanged == false)
            {
                m_DiscTitleChanged = false;
                if (txtDiscTitle.IsEnabled)
                {
                    txtDiscTitle.Text = m_originalDiscTitle;
                    txtDiscTitle.SelectionStart = txtDiscTitle.Text.Length;
                    FocusManager.SetFocusedElement(this, this);
                }
            }
            if (m_IsEditorWin)
            {
                // In editor mode each click refreshes the playlist name and recomputes both
                // delete-target flags from where the mouse currently is, so a Delete key later
                // acts on the area that was last clicked.
                if (m_ExportFormat == DISC_FORMAT.BD)
                {
                    if (m_BDJContentEditUI != null)
                    {
                        m_BDJContentEditUI.UpdateEditPlayListName();
                        // BD: the mouse over the list box targets playlist deletion, and the mouse
                        // over the list view targets content deletion.
                        if (m_BDJContentEditUI.m_MouseIsInListBox)
                            m_BDJContentEditUI.m_playlistDelete = true;
                        else
                            m_BDJContentEditUI.m_playlistDelete = false;
                        if (m_BDJContentEditUI.m_MouseIsInListview)
                        {
                            m_BDJContentEditUI.m_contentDelete = true;
                        }
                        else
                        {
                            m_BDJContentEditUI.m_contentDelete = false;
                        }
                    }
                }
                else
                {
                    if (m_ContentEditUI != null)
                    {
                        m_ContentEditUI.UpdateEditPlayListName();
                        // DVD: either the picture list or the video list counts as the playlist
                        // area.
                        if (m_ContentEditUI.m_MouseIsInPictureList || m_ContentEditUI.m_MouseIsInVideoList)
                        {
                            m_ContentEditUI.m_playlistDelete = true;
                        }
                        else
                        {
                            m_ContentEditUI.m_playlistDelete = false;
                        }
                        if (m_ContentEditUI.m_MouseIsInListview)
                        {
                            m_ContentEditUI.m_contentDelete = true;
                        }
                        else
                        {
                            m_ContentEditUI.m_contentDelete = false;
                        }
                    }
                }
            }
            else
            {
                // Outside editor mode, each inline-edit processor whose owner is not under the
                // mouse is told to manage its text, ending an edit when the user clicks elsewhere.
                // If both processors run, e.Handled ends up with the disc-title processor's value.
                if (m_titleEditCommandProcesser != null && !ContentEditBase.GetEditBase().IsMouseOverItem(m_titleEditCommandProcesser.Owner))
                {
                    e.Handled = m_titleEditCommandProcesser.IsHandled;
                    m_titleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
                }
                if (m_discTitleEditCommandProcesser != null && !ContentEditBase.GetEditBase().IsMouseOverItem(m_discTitleEditCommandProcesser.Owner))
                {
                    e.Handled = m_discTitleEditCommandProcesser.IsHandled;
                    m_discTitleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
                }
            }
        }

        private void OnMouseRightButtonDownMainUI(object sender, MouseEventArgs e)
        {
            // Unlike the left-click handler, focus moves to the window on every right-click, not
            // only when the title is reverted. The delete-target flags are left untouched here.
            if (m_DiscTitleChanged == false)
            {
                m_DiscTitleChanged = false;
                if (txtDiscTitle.IsEnabled)
                {
                    txtDiscTitle.Text = m_originalDiscTitle;
                    txtDiscTitle.SelectionStart = txtDiscTitle.Text.Length;
                }
            }
            FocusManager.SetFocusedElement(this, this);
            if (m_IsEditorWin)
            {
                if (m_ExportFormat == DISC_FORMAT.BD)
                {
                    if (m_BDJContentEditUI != null)
                    {
                        m_BDJContentEditUI.UpdateEditPlayListName();
                    }
                }
                else
                {
                    if (m_ContentEditUI != null)
                    {
                        m_ContentEditUI.UpdateEditPlayListName();
                    }
                }
            }
            else
            {
                if (m_titleEditCommandProcesser != null && !ContentEditBase.GetEditBase().IsMouseOverItem(m_titleEditCommandProcesser.Owner))
                {
                    e.Handled = m_titleEditCommandProcesser.IsHandled;
                    m_titleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
                }
                if (m_discTitleEditCommandProcesser != null && !ContentEditBase.GetEditBase().IsMouseOverItem(m_discTitleEditCommandProcesser.Owner))
                {
                    e.Handled = m_discTitleEditCommandProcesser.IsHandled;
                    m_discTitleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
                }
            }
        }

        private void DestoryPreviewLayout(PreviewAreaBkType bkType)
        {
            // Each preview is destroyed only when the current format belongs to it: the BDJ
            // preview for BD and AVCHD, the DVD preview for DVDVideo and DVDH26. Any other format
            // destroys neither preview.
            if (m_BDJDiscPreviewUI != null)
            {
                if (m_ExportFormat == DISC_FORMAT.BD || m_ExportFormat == DISC_FORMAT.AVCHD)
                    m_BDJDiscPreviewUI.DestroyLayout(bkType);
            }

            if (m_DiscPreviewUI != null)
            {
                if (m_ExportFormat == DISC_FORMAT.DVDVideo || m_ExportFormat == DISC_FORMAT.DVDH26)
                    m_DiscPreviewUI.DestroyLayout(bkType);
            }
        }

        private void OnGotKeyboardFocusbtnSelectDiscType(object sender, RoutedEventArgs e)
        {
            // When the disc-type button gets keyboard focus in editor mode and the content editor
            // has asked for it, focus moves on to that editor's playlist edit box with all its
            // text selected. Clearing the flag makes later focus events stay on the button.
            if (m_IsEditorWin)
            {
                if (m_ExportFormat == DISC_FORMAT.BD)
                {
                    if (m_BDJContentEditUI != null)
                    {
                        BDJContentEditDialog contentBDJEdit = m_BDJContentEditUI;
                        if (contentBDJEdit.IsNeedMoveFocusToListAreaEditBox)
                        {
                            Keyboard.Focus(contentBDJEdit.EditBoxOfBDJPlayList);
                            contentBDJEdit.EditBoxOfBDJPlayList.SelectAll();
                            contentBDJEdit.IsNeedMoveFocusToListAreaEditBox = false;
                        }
                    }
                }
                else
                {
                    if (m_ContentEditUI != null)
                    {
                        ContentEditDialog contentDVDEdit = m_ContentEditUI;
                        if (contentDVDEdit.IsNeedMoveFocusToListAreaEditBox)
                        {
                            Keyboard.Focus(contentDVDEdit.EditBoxOfHDMVPlayList);
                            contentDVDEdit.EditBoxOfHDMVPlayList.SelectAll();
                            contentDVDEdit.IsNeedMoveFocusToListAreaEditBox = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when there is picture material to export: a tray item of type Picture with
        /// at least one playlist icon, or, for BD only, a picture playlist holding at least one
        /// content item. The tray list is fetched once and cached in m_TrayList. Any exception
        /// yields false.
        /// </summary>
        private bool JudgeExistPictureToExport()
        {
            bool retval = false;
            try
            {
                if (m_TrayList == null && m_ContentsEditor != null)
                {
                    m_TrayList = m_ContentsEditor.GetTrayBindingData();
                }

                // トレイにPicture Objectがある場合
                if (m_TrayList != null)
                {
                    for (int trayindex = 0; trayindex < m_TrayList.Count; trayindex++)
                    {
                        if (m_TrayList[trayindex] != null)
                        {
                            if (m_TrayList[trayindex].Type == FileType.Picture)
                            {
                                if (m_TrayList[trayindex].PlayListIcons != null && m_TrayList[trayindex].PlayListIcons.Count > 0)
                                {
                                    retval = true;
                                    break;
                                }
                            }
                        }
                    }

                    // トレイにPicture Objectがない場合 && DiskFormat = BD の場合
                    if (retval == false && m_ExportFormat == DISC_FORMAT.BD)
                    {
                        // プレイリスト（写真）はあるか？
                        ObservableCollection<PlaylistData> picturePlaylist = m_ContentsEditor.GetUIBindingData(FileType.PicturePlayList) as ObservableCollection<PlaylistData>;
                        // If the binding data is not an ObservableCollection of PlaylistData, "as"
                        // gives null and the BD check finds nothing.
                        if (picturePlaylist != null && picturePlaylist.Count > 0)
                        {
                            foreach (PlaylistData playlistdata in picturePlaylist)
                            {
                                if (playlistdata.ContentsData.Count > 0)
                                {
                                    // プレイリスト（写真）の中にItemがある場合
                                    retval = true;
                                    break;
                                }
                            }
                        }
                    }

                }
            }
            catch
            {
                retval = false;
            }

            return retval;
        }

        #region 音楽ファイル同時変換要求関連

        /// <summary>
        /// Must run on the UI thread. Other threads re-post the call at Send priority and return at
        /// once without waiting. The source and container style are cleared first, so a non-BD
        /// format or a null collection leaves the play menu empty.
        /// </summary>
        public void SetPlayMenuItemsSource(ObservableCollection<MenuItem> itemSourceCollection)
        {
            if (this.Dispatcher.CheckAccess())
            {
                miMenuPlay.ItemsSource = null;
                miMenuPlay.ItemContainerStyle = null;

                if (m_ExportFormat == DISC_FORMAT.BD && itemSourceCollection != null)
                {
                    miMenuPlay.ItemsSource = itemSourceCollection;
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateSetPlayMenuItemsSource(SetPlayMenuItemsSource), itemSourceCollection);
            }
        }

        private void SetPlayMenuItemEnableState()
        {
            // Outside editor mode, a flag skips one update: when m_isStartFromPMB is true, the
            // first call sets the enable state and the flag, the second call only clears the flag,
            // and the third call updates again.
            if (!this.m_IsEditorWin)
            {
                if (m_hasSetPlayMenuItemStateFromPMBStart == true)
                {
                    m_hasSetPlayMenuItemStateFromPMBStart = false;
                }
                else
                {
                    if (m_isStartFromPMB == true)
                    {
                        m_hasSetPlayMenuItemStateFromPMBStart = true;
                    }
                    this.miMenuPlay.IsEnabled = m_DataIsExist;
                }
            }
        }
        #endregion

        #region　プレゼンテーション用設定ﾀﾞｲｱﾛｸﾞ

        public void ApplyDetailSetting(int changeCode)
        {
            // Calls from other threads are re-posted to the dispatcher. All three listed change
            // codes mark the preview dialog as showing and rush the preview with the same
            // arguments. Other codes, and editor mode, do nothing.
            if (this.Dispatcher.CheckAccess())
            {
                if (!m_IsEditorWin)
                {
                    switch (changeCode)
                    {
                        case (int)ctdeDefinition.ChangeCode.ChangeDiscPresentationCode:
                            {
                                m_DiscPreviewDialogIsShowing = true;
                                RushDiscPreviewUI(true, false, false);
                                break;
                            }
                        case (int)ctdeDefinition.ChangeCode.ChangeDiscTypeCode:
                            {
                                m_DiscPreviewDialogIsShowing = true;
                                RushDiscPreviewUI(true, false, false);
                                break;
                            }
                        case (int)ctdeDefinition.ChangeCode.ChangeDiscMenuTemplateCode:
                            {
                                m_DiscPreviewDialogIsShowing = true;
                                RushDiscPreviewUI(true, false, false);
                                break;
                            }
                    }
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateApplyDetailSetting(ApplyDetailSetting), changeCode);
            }
        }

        /// <summary>
        /// 変換後のファイル数およびフォルダサイズの判定を行います
        /// </summary>
        private void JudgeMidFileSpace()
        {
            // The registry editor is created lazily and reused. The trim is skipped unless the
            // enable value is exactly "1".
            if (m_registerEditor == null)
            {
                m_registerEditor = new RegistryEditor();
            }
            if (m_registerEditor.ReadValue(PelvovanProject.CSX, TemujinModule.CommonUtility, "ConvertedFileFolderLimitEnabled") != "1")
            {
                return;
            }
            m_XmlFilePath = m_registerEditor.ReadValue(PelvovanProject.CSX, TemujinModule.CommonUtility, CONVERTED_FILE_MANAGEMENT_FILE_PATH);
            m_StillXmlFilePath = m_registerEditor.ReadValue(PelvovanProject.CSX, TemujinModule.CommonUtility, STILL_CONVERTED_FILE_MANAGEMENT_FILE_PATH);
            // The list is reused across calls and cleared, so entries from both management XML
            // files are collected fresh each time.
            if (m_MidFileList == null)
            {
                m_MidFileList = new ArrayList();
            }
            if (m_XmlFileWriter == null)
            {
                m_XmlFileWriter = new XmlFileWriter();
            }
            if (m_MidFileList != null)
                m_MidFileList.Clear();
            else
                m_MidFileList = new ArrayList();
            //OpenningMovieからの設定ファイル取得
            m_XmlFileWriter.GetMidFileFormXml(m_MidFileList, m_XmlFilePath);
            //スライドショーからの設定ファイル取得
            m_XmlFileWriter.GetMidFileFormXml(m_MidFileList, m_StillXmlFilePath);

            // The limit is read as a string, trimmed and parsed as a whole number of gigabytes,
            // which DeleteMidFile converts to kilobytes. Nothing is deleted when neither XML file
            // lists an entry.
            string limitSize = m_registerEditor.ReadValue(PelvovanProject.CSX, TemujinModule.CommonUtility, "ConvertedFileFolderLimitGBytes");
            if (m_MidFileList.Count > 0)
            {
                DeleteMidFile(m_MidFileList, Int32.Parse(limitSize.Trim()));
            }
        }

        /// <summary>
        /// 変換後のファイルを削除します
        /// </summary>
        /// <param name="fileList">変換後ファイルの情報</param>
        private void DeleteMidFile(ArrayList fileList, int limit)
        {
            //指定上限の算出 GB→KB
            double saveByte = limit * 1024 * 1024;
            // overSize is the total size, in kilobytes rounded down per file, of the listed files
            // that still exist on disk. Listed paths that no longer exist are ignored completely.
            // A limit of 1 gives saveByte = 1,048,576 KB.
            double overSize = 0;
            ObservableCollection<MidFileAttribs> attribList = new ObservableCollection<MidFileAttribs>();
            // attribList is kept newest-first by insertion: each file goes in front of the first
            // entry with an older creation time, or at the end if there is none. A file with the
            // same time as an existing entry lands after it.
            for (int i = 0; i < fileList.Count; i++)
            {
                //ファイル存在確認
                if (File.Exists((fileList[i] as MidFileInfo).midFile))
                {
                    FileInfo file = new FileInfo((fileList[i] as MidFileInfo).midFile);
                    MidFileAttribs fileAttrib = new MidFileAttribs();
                    fileAttrib.CreationTime = file.CreationTime;
                    fileAttrib.Path = (fileList[i] as MidFileInfo).midFile;
                    fileAttrib.Size = file.Length / 1024L;
                    overSize += fileAttrib.Size;
                    int j = 0;
                    for (; j < attribList.Count; j++)
                    {
                        if (attribList[j].CreationTime < fileAttrib.CreationTime)
                        {
                            attribList.Insert(j, fileAttrib);
                            break;
                        }
                    }
                    if (j == attribList.Count)
                    {
                        attribList.Insert(j, fileAttrib);
                    }
                }
            }
            // Deletion walks from the end of the list, so the oldest files go first, and stops
            // once the total is at or under the limit. Example: limit 1,048,576 KB with a newer
            // file of 700,000 and an older one of 500,000 gives a total of 1,200,000; deleting the
            // older file leaves 700,000 and the loop stops.
            for (int i = attribList.Count - 1; (overSize > saveByte) && (i >= 0); i--)
            {
                try
                {
                    // The read-only attribute is cleared first so File.Delete can remove such
                    // files. Any failure is swallowed and the loop moves on to the next newer
                    // file.
                    File.SetAttributes(attribList[i].Path, FileAttributes.Normal);
                    File.Delete(attribList[i].Path);
                }
                catch
                {
                }
                // The size is subtracted only if the file is really gone, so a file that cannot be
                // deleted still counts toward the limit.
                if (!File.Exists(attribList[i].Path))
                {
                    overSize -= attribList[i].Size;
                }
            }
        }

        #endregion
        #region IHwndSourceHook の実装

        public bool IsEnabeDialog
        {
            // Reflects m_IsEnabeDialog, which EnableDialog changes only on the UI thread.
            get { return m_IsEnabeDialog; }
        }
        public HwndSource HwndSource
        {
            get { return m_HwndSource; }
            set { m_HwndSource = value; }
        }

        public HwndSourceHook Hook
        {
            get { return m_Hook; }
            set { m_Hook = value; }
        }

        /// <summary>
        /// ウィンドウプロシージャ
        /// </summary>
        public IntPtr WndProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            // SetCursorが呼ばれたかどうか (WM_SETCURSOR)
            if (msg == 0x0020)
            {
                // While the dialog is disabled, every set-cursor message shows the wait cursor,
                // loaded from the system cursors by passing a null module handle, and is marked
                // handled. While it is enabled the message is left to default handling.
                if (!m_IsEnabeDialog)
                {
                    // IDC_WAIT
                    IntPtr cursor = LoadCursor(IntPtr.Zero, 32514);
                    SetCursor(cursor);
                    handled = true; // 処理済みを示す
                }
            }
            else if (msg == WM_COPYDATA)
            {
                try
                {
                    // lParam points to a COPYDATASTRUCT whose lpData points to a ParamInfo. A
                    // project is opened only when there is exactly one argument, the file name is
                    // non-empty and the start type is ProjectFile. Any marshaling or opening
                    // exception is ignored.
                    COPYDATASTRUCT mystr = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                    ParamInfo param = (ParamInfo)Marshal.PtrToStructure(mystr.lpData, typeof(ParamInfo));
                    if (param != null)
                    {
                        if (!string.IsNullOrEmpty(param.m_FileName) && (param.iArgCount == 1) && (param.m_StartAppType == NewStartSource.ProjectFile))
                        {
                            m_CallSource = StartSource.ProjectFile;
                            DisplayContentFromNextProject(param.m_FileName);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Zero is returned in every case; whether a message was consumed is reported only
            // through handled.
            return System.IntPtr.Zero;
        }
        /// <summary>
        /// Raised with a null sender on every UI-thread EnableDialog call, including calls that end
        /// up changing nothing.
        /// </summary>
        public event EnableDialogChangedEventHandler EnableDialogChanged;
        public void EnableDialog(bool bEnable)
        {
            // A disable request sets m_IsCallToSetDisable before the thread check, so a disable
            // made from another thread is already visible while the call is being marshaled.
            m_orgWinEnableState = bEnable;
            if (!bEnable)
            {
                m_IsCallToSetDisable = true;
            }
            if (this.Dispatcher.CheckAccess())
            {
                // When re-enabling after a disable request on a window that is still enabled,
                // pending Windows Forms messages are pumped, and the call is re-entered
                // synchronously only if pumping changed the flags, before they are evaluated below.
                if (bEnable && m_IsCallToSetDisable && m_IsEnabeDialog)
                {
                    System.Windows.Forms.Application.DoEvents();

                    if (!m_IsCallToSetDisable || !m_IsEnabeDialog)
                    {
                        this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateEnableDialog(EnableDialog), bEnable);
                    }
                }
                if (this.EnableDialogChanged != null)
                {
                    EnableDialogChanged(null, bEnable);
                }
                // An enable request on an already-enabled window with no pending disable ends
                // here, after the event, with no state change.
                if (bEnable && m_IsEnabeDialog && !m_IsCallToSetDisable)
                {
                    return;
                }
                // The pending-disable marker is consumed on every call that gets this far.
                m_IsCallToSetDisable = false;
                if (m_IsEnabeDialog != bEnable)
                {
                    // While any message box is open, whether counted here or in
                    // SourceAddErrorMessage, a disable request is dropped, but an enable request
                    // is still applied.
                    if (m_CountOfMessageShowing > 0 || SourceAddErrorMessage.m_countMessageBox > 0)
                    {
                        if (!bEnable)
                        {
                            return;
                        }
                    }
                    // The stored state, the main UI and drag-and-drop are all changed together,
                    // and only when the requested state differs from the current one.
                    m_IsEnabeDialog = bEnable;
                    SetMainUIEnableState(bEnable);
                    SetDragDropEnableState(bEnable);
                    return;
                }
            }
            else
            {
                // From another thread, Windows Forms messages are pumped on the calling thread,
                // and the call is then run synchronously on the dispatcher at Send priority, so
                // the caller blocks until it finishes.
                System.Windows.Forms.Application.DoEvents();
                this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateEnableDialog(EnableDialog), bEnable);
            }
        }

        #endregion

        #region 素材取得と素材変換可否関連

        /// <summary>
        /// ファイルタイプを取得します
        /// </summary>
        public static FileType GetFileTypeOfFileList(ArrayList fileList)
        {
            // Items may be path strings, classified by MediaFileManager with the picture check
            // first, or MediaFileProperty objects classified by Type; other items are ignored.
            // Video plus picture gives VideoAndPicture, one kind alone gives that kind, and
            // nothing recognised, including an empty list, gives Invalid.
            FileType result = FileType.Invalid;
            MediaFileManager instance = MediaFileManager.GetInstance();
            bool isVideo = false;
            bool isPicture = false;
            String filePath = String.Empty;
            MediaFileProperty fileProperty = null;
            foreach (Object file in fileList)
            {
                if (file is String)
                {
                    filePath = (String)file;
                    if (instance.IsPicture(filePath))
                    {
                        isPicture = true;
                    }
                    else if (instance.IsVideo(filePath))
                    {
                        isVideo = true;
                    }
                }
                else if (file is MediaFileProperty)
                {
                    fileProperty = file as MediaFileProperty;
                    if (fileProperty != null)
                    {
                        if (fileProperty.Type == FileType.Video)
                        {
                            isVideo = true;
                        }
                        else if (fileProperty.Type == FileType.Picture)
                        {
                            isPicture = true;
                        }
                    }
                }
            }
            if (isVideo)
            {
                if (isPicture)
                {
                    result = FileType.VideoAndPicture;
                }
                else
                {
                    result = FileType.Video;
                }
            }
            else
            {
                if (isPicture)
                {
                    result = FileType.Picture;
                }
            }
            return result;
        }

        /// <summary>
        /// 戻り配列に変換不要のファイルと変換結果の問題あるファイルの変わるに、空文字を入ることを判定します
        /// その混乱な状態は保存時に例外が発生しますので、受注報告書でリクエストします
        /// </summary>
        public bool IsCancelConvert(ArrayList courceList, ArrayList resultList, ref int countOfEmptyObject)
        {
            // countOfEmptyObject gets the number of null or empty-string results, or 0 when either
            // list is null. Cancel is true only when both lists have the same length and no result
            // is a non-empty string or a non-string object. Example: results {"", null, ""} give
            // count 3 and true; {"", 5, ""} give count 2 and false. Two empty lists also give
            // true.
            bool isCancel = false;
            int count = 0;
            if (resultList != null && courceList != null)
            {
                // 空文字を含むか？
                foreach (Object result in resultList)
                {
                    if (result == null)
                    {
                        count++;
                    }
                    else if (result is String)
                    {
                        if (String.IsNullOrEmpty(result as String))
                        {
                            count++;
                        }
                    }
                }

                // すべて空文字か?
                if (courceList.Count == resultList.Count)
                {
                    bool isAllItemEmpty = true;
                    foreach (Object result in resultList)
                    {
                        // 数字が含むか
                        if (result != null)
                        {
                            if (result is String)
                            {
                                if (!String.IsNullOrEmpty(result as String))
                                {
                                    // 文字は含むと、オブジェクトは空文字ではない
                                    isAllItemEmpty = false;
                                    break;
                                }
                            }
                            else
                            {
                                // 数字が含むと、オブジェクトは空文字ではない
                                isAllItemEmpty = false;
                                break;
                            }
                        }
                    }
                    if (isAllItemEmpty)
                    {
                        isCancel = true;
                    }
                }
            }
            countOfEmptyObject = count;
            return isCancel;
        }
        #endregion

        private bool SetProjectDataToAuthor()
        {
            // Sends project data to authoring only when the state manager reports a project
            // change; otherwise it returns true right away. The dialog is disabled during
            // SetContentsList only if it was enabled, and is re-enabled afterwards.
            if (m_DiscPreviewManager != null && m_StateManager != null && m_StateManager.GetProjectDataChange())
            {
                uint errorID = 0;
                DiscPreviewErrorType errorType = DiscPreviewErrorType.NoError;
                bool isDialogEnabled = m_IsEnabeDialog;
                if (m_IsEnabeDialog)
                {
                    EnableDialog(false);
                }
                m_DiscPreviewManager.SetContentsList(ref errorID, ref errorType, XMLFILETYPE.PROJECT);
                if (isDialogEnabled)
                {
                    EnableDialog(true);
                }

                // On success only the project-change flag is cleared. On any error both flags are
                // cleared after the message, so the same data is not resent until it changes
                // again.
                if (errorType == DiscPreviewErrorType.NoError)
                {
                    m_StateManager.SetProjectDataChange(false);
                    return true;
                }

                // File-access, out-of-memory and system errors show the ID from the system string
                // table. The BDJ file-not-found ID shows the background-movie message, and every
                // other error shows the ID from the authoring-server table.
                if (errorType == DiscPreviewErrorType.FileAccessError
                    || errorType == DiscPreviewErrorType.OutOfMemory
                    || errorType == DiscPreviewErrorType.SystemError)
                {
                    ShowMessageWithErrorID(StringLoader.SYSTEM_ID, (int)errorID);
                }
                else if (errorID == RLT_BDJ_FILE_NOT_EXIT_ID)
                {
                    ShowASErrorMessage(ASErrorType.BDJBKMovieNotFind);
                }
                else
                {
                    ShowMessageWithErrorID(StringLoader.AUTHORING_SERVER_ID, (int)errorID);
                }
                m_StateManager.SetPreviewChange(false);
                m_StateManager.SetProjectDataChange(false);
                return false;
            }
            return true;
        }

        private bool IsCurrentTemplateExist()
        {
            // True only when the disc model's template and category IDs are both non-empty and the
            // editor manager finds the upper-cased IDs for the current format. If no format
            // selection exists, the format defaults to AVCHD. AVCHD, and any format not in the
            // switch, yields false.
            bool isExist = false;
            if (m_DiscEditorManager != null)
            {
                string templateID = String.Empty;
                string categoryID = String.Empty;
                DiscModel discModel = m_ProjectManager.GetDiscModel();
                if (discModel != null)
                {
                    DiscTemplate discTemplate = discModel.GetDiscTemplate();
                    if (discTemplate != null)
                    {
                        templateID = discTemplate.GetTemplateID();
                        categoryID = discTemplate.GetCategoryID();
                    }
                }
                if (!String.IsNullOrEmpty(templateID) && !String.IsNullOrEmpty(categoryID))
                {
                    templateID = templateID.ToUpper();
                    categoryID = categoryID.ToUpper();
                    LGuid templateGuid = new LGuid();
                    uint templateIndex = 0;
                    DISC_FORMAT discFormat = DISC_FORMAT.AVCHD;
                    DiscFormatSelect formatSelect = m_DiscEditorManager.GetDiscFormat();
                    if (formatSelect != null)
                    {
                        discFormat = formatSelect.GetDiscFormat();
                    }
                    switch (discFormat)
                    {
                        case DISC_FORMAT.DVDVideo:
                            isExist = m_DiscEditorManager.JudgeTemplateIndexThroughGuid(0u, categoryID, templateID, templateGuid, ref templateIndex);
                            break;
                        case DISC_FORMAT.DVDH26:
                            isExist = m_DiscEditorManager.JudgeTemplateIndexThroughGuid(1u, categoryID, templateID, templateGuid, ref templateIndex);
                            break;
                        case DISC_FORMAT.BD:
                            isExist = m_DiscEditorManager.JudgeTemplateIndexThroughGuid(2u, categoryID, templateID, templateGuid, ref templateIndex);
                            break;
                    }
                }
            }
            return isExist;
        }

        private void SetMainUIStateWhenShowModel(bool isBeforShow)
        {
            // Acts only when the main window owns no windows and no ShowMessageBox call is counted
            // as open, so a nested box changes nothing. With the dialog disabled, the main UI is
            // enabled before showing and disabled after. Otherwise drag-and-drop is turned off
            // before showing and back on after.
            if (MainWindow.OwnedWindows.Count < 1 && m_CountOfMessageShowing < 1)
            {
                if (!m_IsEnabeDialog)
                {
                    SetMainUIEnableState(isBeforShow);
                    return;
                }
                SetDragDropEnableState(!isBeforShow);
            }
        }

        public MessageBoxResult ShowMessageBox(string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType)
        {
            // The counter goes up after the pre-show state call and down before the post-show
            // call, so both calls see the outer count and an outermost box changes the state both
            // times.
            Window ownerWindow = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            SetWindowForeground();
            SetMainUIStateWhenShowModel(true);
            m_CountOfMessageShowing++;
            MessageBoxResult result = MessageBox.Show(ownerWindow, messageContent, title, buttonType, imageType);
            m_CountOfMessageShowing--;
            SetMainUIStateWhenShowModel(false);
            return result;
        }

        public MessageBoxResult ShowMessageBox(string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType, MessageBoxResult defaultResult)
        {
            // Uses the same bracketing as the first overload and passes defaultResult through to
            // MessageBox.Show.
            Window ownerWindow = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            SetWindowForeground();
            SetMainUIStateWhenShowModel(true);
            m_CountOfMessageShowing++;
            MessageBoxResult result = MessageBox.Show(ownerWindow, messageContent, title, buttonType, imageType, defaultResult);
            m_CountOfMessageShowing--;
            SetMainUIStateWhenShowModel(false);
            return result;
        }

        public MessageBoxResult ShowMessageBox(Window owner, string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType, MessageBoxResult defaultResult)
        {
            Window ownerWindow = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            SetWindowForeground();
            SetMainUIStateWhenShowModel(true);
            m_CountOfMessageShowing++;
            MessageBoxResult result = MessageBox.Show(ownerWindow, messageContent, title, buttonType, imageType, defaultResult);
            m_CountOfMessageShowing--;
            SetMainUIStateWhenShowModel(false);
            return result;
        }

        public MessageBoxResult ShowMessageBox(Window owner, string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType)
        {
            Window ownerWindow = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            SetWindowForeground();
            SetMainUIStateWhenShowModel(true);
            m_CountOfMessageShowing++;
            MessageBoxResult result = MessageBox.Show(ownerWindow, messageContent, title, buttonType, imageType);
            m_CountOfMessageShowing--;
            SetMainUIStateWhenShowModel(false);
            return result;
        }
    }
}
