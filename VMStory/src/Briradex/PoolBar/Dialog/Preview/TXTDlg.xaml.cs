/*
 * A WPF dialog for editing the style of the subtitle or comment text attached to storyboard
 * sources while they are previewed. It ties three child controls together: storyBoardArea lists
 * the sources, previewArea plays them, and expander edits font settings. When a source is
 * selected, its title's values are copied into this window's IFontSetData properties, and expander
 * reads them through SetData(this). Edits flow back into the source title either field by field
 * through FontInfomationChange or all at once in SaveChange, and then go to
 * PbSourceMgr.UpdateSameComment. Each title change is wrapped in
 * TextEditDisableBegin/TextEditDisableEnd commands. On close the titles are saved after OK with
 * changes, or undone together with the template snapshot taken in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PbControls;
using PbCore;
using PreviewControls;
using Briradex.PoolBar.Area.Preview;
using Briradex.PoolBar.Dialog.Preview.TXTDialog;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;
using Briradex.PoolBar.Dialog;

namespace Briradex.PoolBar.Dialog.Preview
{
    /// <summary>
    /// TXTDlg.xaml 的交互逻辑
    /// </summary>
    public partial class TXTDlg : Window, IFontSetData, IMessageBoxParent, System.Windows.Forms.IWin32Window, ISyncWindowStateChild
    {
        /// <summary>
        /// Key the wait hook is registered under. OnLoaded gives the same key to previewArea and
        /// storyBoardArea, and OntxtDlg_Closed unregisters by it, so all three look up one shared
        /// hook.
        /// </summary>
        private const string WAITHOOK_KEY = "Poolbar_Comment_Input";
        /// <summary>
        /// Size that SetDataEmpty puts in UserFontSize when the selected source has no title.
        /// </summary>
        private const int DEFAULT_FONT_SIZE = 12;

        /// <summary>
        /// Set on the UI thread just before the background GetComments thread starts; that thread
        /// reads it to choose between comment and date-time import.
        /// </summary>
        TXTDialog.PMBType pmbType;

        #region Ctor

        /// <summary>
        /// The closed flag is cleared and the template titles are cloned before the UI is built, so
        /// a later cancel can restore them. Events are wired only after InitializeComponent,
        /// because the child controls exist only from then on.
        /// </summary>
        public TXTDlg()
        {
            m_font = string.Empty;
            // -1 means no source has been loaded yet; SetFontAreaData sets the real index.
            m_CurSourceIndex = -1;
            PbSourceMgr.IsClosedTxtDlg = false;
            // The clone is filled by ref here and handed back to PbTemplateMgr.UndoTitleCollection
            // when the dialog closes without OK after changes.
            PbTemplateMgr.CloneTitleCollection(ref m_CloneTitleCollection);
            InitializeComponent();

            RegisterEvents();
            // The hook returned here is passed to expander and used for the wait cursor during
            // bulk font changes.
            m_WaitHook = WndWaitHook.RegisteWindow(this, WAITHOOK_KEY);
            expander.SetWndWaitHook(m_WaitHook);

            WindowConfigure.RegisteConfigure(this, new DtxtWindowConfigureObject(), true);
            PositonItemContainer.Register(this, ItemLifetime.Persistence);
            // Marks the embedded player as the comment player.
            previewArea.PlayerWindowType = PbCore.PlayerWindType.Comment;

        }

        #endregion



        #region IFontSetData 成员

        private string m_font;
        /// <summary>
        /// The IFontSetData properties are plain backing fields that act as a staging buffer
        /// between the current source title and expander. SetFontData, SetDataEmpty and
        /// OnAllReseted fill them. Expander reads and writes them. SaveChange, CopyTo and
        /// expander_FontInfomationChange copy them back into titles.
        /// </summary>
        public string Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        private bool m_IsBlod;
        public bool IsBlod
        {
            get
            {
                return m_IsBlod;
            }
            set
            {
                m_IsBlod = value;
            }
        }

        private bool m_IsItalic;
        public bool IsItalic
        {
            get
            {
                return m_IsItalic;
            }
            set
            {
                m_IsItalic = value;
            }
        }

        private bool m_IsOverFontSize;
        public bool IsOverFontSize
        {
            get
            {
                return m_IsOverFontSize;
            }
            set
            {
                m_IsOverFontSize = value;
            }
        }

        /// <summary>
        /// Colors here are held in ARGB order while titles store ABGR. Every read from a title goes
        /// through ColorEntry.ABGRtoARGB, and every write goes through ARGBtoABGR.
        /// </summary>
        private ulong m_FontColor;
        public ulong FontColor
        {
            get
            {
                return m_FontColor;
            }
            set
            {
                m_FontColor = value;
            }
        }

        private ulong m_BorderColor;
        public ulong BorderColor
        {
            get
            {
                return m_BorderColor;
            }
            set
            {
                m_BorderColor = value;
            }
        }

        private ulong m_ShadowColor;
        public ulong ShadowColor
        {
            get
            {
                return m_ShadowColor;
            }
            set
            {
                m_ShadowColor = value;
            }
        }

        /// <summary>
        /// Held as double, but titles store TextSize as ulong. Writes cast with (ulong), which
        /// drops the fraction, so 12.7 is stored as 12.
        /// </summary>
        private double m_userFontSize;
        public double UserFontSize
        {
            get
            {
                return m_userFontSize;
            }
            set
            {
                m_userFontSize = value;
            }
        }

        /// <summary>
        /// The handle is looked up on every read, not cached.
        /// </summary>
        public IntPtr Hwnd
        {
            get
            {
                return WindowHandleGetter.GetWindowHandle(this);
            }
        }

        /// <summary>
        /// Lets the WPF window act as a System.Windows.Forms.IWin32Window owner; it returns the
        /// same handle as Hwnd.
        /// </summary>
        public IntPtr Handle
        {
            get { return Hwnd; }
        }

        #endregion

        #region ISyncWindowState members

        /// <summary>
        /// Stored for SyncWindowStateMgr; this class only keeps the value and never reads it
        /// itself.
        /// </summary>
        WindowState m_OwnerLastState;
        public System.Windows.Forms.IWin32Window WinForm
        {
            get { return this; }
        }

        public Window WPFWindow
        {
            get { return this; }
        }

        /// <summary>
        /// Reads and writes go straight to Owner, so these members rely on the caller setting Owner
        /// before window-state syncing starts.
        /// </summary>
        public WindowState OwnerCurrentState
        {
            get
            {
                return Owner.WindowState;
            }
            set
            {
                Owner.WindowState = value;
            }
        }

        public WindowState OwnerLastState
        {
            get
            {
                return m_OwnerLastState;
            }
            set
            {
                m_OwnerLastState = value;
            }
        }

        public WindowState ChildState
        {
            get
            {
                return WindowState;
            }
        }

        public void ActiveParentWindow()
        {
            Owner.Activate();
        }

        public void ActiveChild()
        {
            Activate();
        }
        #endregion


        #region Event Handlers

        /// <summary>
        /// Restores the frame kept in m_CurrentFrame (from the previous Closed handler or the
        /// CurrentFrame setter). It also switches the preview to comment-edit UI and links expander
        /// to the storyboard and the shared wait-hook key.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            //初始化
            previewArea.CurrentFrame = m_CurrentFrame;
            previewArea.SetPreviewUIType(PreviewUIEnum.CommentEditUI);
            expander.CommonUseDlgOwner = this;
            expander.SetRelatingStoryBorad(storyBoardArea);
            previewArea.WinKey = WAITHOOK_KEY;
            storyBoardArea.WinKey = WAITHOOK_KEY;
            helpButton.TabIndex = 4;
        }

        /// <summary>
        /// Editability is decided first. The font data is then reloaded with m_IsUpdateFontInfo
        /// cleared, so values pushed into expander during loading are not written back into the
        /// title by expander_FontInfomationChange.
        /// </summary>
        private void OnMeterialListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetFontAreaEnable();
            m_IsUpdateFontInfo = false;
            SetFontAreaData();
            m_IsUpdateFontInfo = true;
        }

        /// <summary>
        /// Editing can change only while playback is not PLAYING; during play this method leaves
        /// expander unchanged. For editable sources, PMB input is enabled only when the current
        /// source is not itself of type PMB.
        /// </summary>
        void SetFontAreaEnable()
        {
            //暂停时，才可编辑.
            if (PlayStatus.PLAYING != previewArea.PlayStatus)
            {
                if (storyBoardArea.IsCurrentSourceCanEdit)
                {
                    expander.SetEnableEdit(true);
                    if (SourceType.PMB != PbSourceMgr.GetCurrentSource().Type)
                    {
                        expander.SetEnableOfPMBInput(true);
                    }
                    else
                    {
                        expander.SetEnableOfPMBInput(false);
                    }
                }
                else
                {
                    expander.SetEnableEdit(false);
                }
            }
        }

        #region PMB Bit
        /// <summary>
        /// Shows the modal D_TXTBDlg. After OK with AppScope, import runs for all sources on a
        /// worker thread, but only if the facade reports that the previous retrieval finished;
        /// otherwise nothing is imported. Without AppScope, only the current source is imported
        /// synchronously. In both cases m_IsPMBInputChanged is set, so closing without OK undoes
        /// it.
        /// </summary>
        void previewArea_PMBInputter(object sender, EventArgs e)
        {
            bool bUpdate = false;

            TXTDialog.D_TXTBDlg pmbDlg = new D_TXTBDlg();
            pmbDlg.Owner = this;
            pmbDlg.ShowDialog();
            if (pmbDlg.IsClickOK)
            {
                m_IsPMBInputChanged = true;
                if (pmbDlg.AppScope)
                {
                    if (PbFacadeManager.CreateFacade().IsGetCommentsFinished())
                    {
                        // Any exception from creating or starting the thread is discarded, and the
                        // comments stay as they were.
                        try
                        {
                            pmbType = pmbDlg.InputterPMBType;
                            // A background thread does not keep the process alive. OnClosing also
                            // asks the facade to cancel retrieval.
                            Thread t = new Thread(GetComments); t.IsBackground = true;
                            t.Start();
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    if (null != storyBoardArea.TextPlayCommand)
                    {
                        storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableBegin;
                        storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
                    }

                    // Only Comment and Datetime import anything; other types leave bUpdate false,
                    // and no refresh follows.
                    switch (pmbDlg.InputterPMBType)
                    {
                        case PMBType.Comment:
                            bUpdate = true;
                            PbSourceMgr.GetCurrentCommentFromPMB();
                            break;
                        case PMBType.Datetime:
                            bUpdate = true;
                            PbSourceMgr.GetCurrentDateTimeFromPMB();
                            break;
                        default: break;
                    }

                    if (null != storyBoardArea.TextPlayCommand)
                    {
                        storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableEnd;
                        storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
                    }

                    if (bUpdate)
                    {
                        storyBoardArea.RefreshCurrentCommentInfo();
                    }
                }

                // Seeks the preview back to the current source's range so the imported text shows.
                // This is skipped while no source has been loaded.
                if (null != m_CurSource)
                {
                    OnStoryBoardItemMouseClick(sender, new StoryBoradAreaEventArgs(m_CurSource.TimelineRange));
                }
            } 
        }

        /// <summary>
        /// Runs on the worker thread started by previewArea_PMBInputter. It imports for the whole
        /// collection according to pmbType, then refreshes every comment through RefreshComments.
        /// </summary>
        private void GetComments()
        {
            if (TXTDialog.PMBType.Comment == pmbType)
            {
                PbSourceMgr.GetCommentFromPMB();
            }
            else
            {
                PbSourceMgr.GetDateTimeFromPMB();
            }

            if (null != storyBoardArea.TextPlayCommand)
            {
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableBegin;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
            }

            RefreshComments();

            if (null != storyBoardArea.TextPlayCommand)
            {
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableEnd;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
            }
        }

        public delegate void RefreshCommentsEventHandler();
        /// <summary>
        /// When called off the UI thread, it calls itself again through Dispatcher.Invoke at Send
        /// priority. Invoke blocks the caller until the refresh has run, so the TextEditDisableEnd
        /// that follows in GetComments comes after the refresh.
        /// </summary>
        private void RefreshComments()
        {
            if (this.Dispatcher.CheckAccess())
            {
                storyBoardArea.RefreshALLCommentInfo();
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new RefreshCommentsEventHandler(RefreshComments));
            }
        }
        #endregion

        /// <summary>
        /// The closed flag and retrieval cancel are set before base.OnClosing raises Closing. The
        /// configuration is unregistered only when no handler cancelled the close; a cancelled
        /// close keeps the window registered.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            PbSourceMgr.IsClosedTxtDlg = true;
            PbFacadeManager.CreateFacade().CancelGetComments(true);
            base.OnClosing(e);
            if (!e.Cancel)
            {
                WindowConfigure.UnRegisteConfigure(this);
            }
        }

        /// <summary>
        /// Teardown order: disable text-edit commands, hide the playing marker, keep the preview
        /// frame for the next OnLoaded, release the player, clear play lists, commit or roll back
        /// titles, re-enable commands, then drop the hook and handlers.
        /// </summary>
        private void OntxtDlg_Closed(object sender, EventArgs e)
        {
            //故事板上字幕设置为不可用
            if (null != storyBoardArea.TextPlayCommand)
            {
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableBegin;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
            }

            SourceAdvance cSource = PbSourceMgr.GetCurrentSource();
            if(null != cSource)
            {
                cSource.IsPlaying = Visibility.Hidden;
            }
            m_CurrentFrame = previewArea.CurrentFrame;

            // A full Release happens only when IsRelease was set, and the flag is reset. A caller
            // that wants a full release must set it again before each close.
            if (m_IsRelease)
            {
                previewArea.Release();
                m_IsRelease = false;
            }
            else
            {
                previewArea.ReleasePlayHandle();
            }

            PbSourceMgr.StopAttachImage();

            //清除所有片段的预览信息
            PbSourceMgr.GetSourceCollection().ClearPlayList();
           
            // Rollback runs only if something changed through PMB import, the font area or the
            // storyboard. OK with no changes leaves m_IsClickOK false, and there is nothing to
            // undo.
            if (!m_IsClickOK)
            {
                if (m_IsPMBInputChanged || m_IsFontSetAreaChanged || storyBoardArea.IsCommentOrTitleChange)
                {
                    UndoTitleCollection();

                    //Template
                    PbTemplateMgr.UndoTitleCollection(m_CloneTitleCollection);
                }
            }
            else
            {
                SaveTitleCollection();
            }

            if (null != storyBoardArea.TextPlayCommand)
            {
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableEnd;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
            }
            WndWaitHook.UnRegisteWindow(WAITHOOK_KEY);

            UnregisterEvents();
        }

        /// <summary>
        /// Delegates the source-side rollback to PbSourceMgr; the template rollback is done
        /// separately by the caller.
        /// </summary>
        private void UndoTitleCollection()
        {
            PbSourceMgr.UndoTitleCollection();
            
        }

        /// <summary>
        /// Commits the source titles through PbSourceMgr when the dialog closed via OK with
        /// changes.
        /// </summary>
        private void SaveTitleCollection()
        {
            PbSourceMgr.SaveTitleCollection();
        }

        void Onexpander_FontAreaLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// SaveChange runs first, so a pending expander edit is written and sets
        /// m_IsFontSetAreaChanged before the check. Only then do m_IsClickOK and the project's
        /// changed mark depend on it.
        /// </summary>
        void OnOK(object sender, RoutedEventArgs e)
        {
            SaveChange();
            if (m_IsPMBInputChanged || m_IsFontSetAreaChanged || storyBoardArea.IsCommentOrTitleChange)
            {
                m_IsClickOK = true;
                PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));
            }

            Close();
        }

        /// <summary>
        /// Pending edits are still written by SaveChange. Because m_IsClickOK stays false and
        /// SaveChange sets m_IsFontSetAreaChanged, the Closed handler then undoes them along with
        /// any other changes.
        /// </summary>
        void OnCancel(object sender, RoutedEventArgs e)
        {
            SaveChange();
            Close();
        }

        /// <summary>
        /// The owner is synced before the base handler runs. Restoring to Normal or Maximized also
        /// brings this dialog to the front.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            SyncWindowStateMgr.SyncWindowState(this);
            base.OnStateChanged(e);
            if (WindowState == WindowState.Normal || WindowState == WindowState.Maximized)
            {
                Activate();
            }
        }

        /// <summary>
        /// Toggles PLAYING and PAUSE like the play button, enabling editing only when it pauses.
        /// Any other status leaves playback untouched, but comment editing is still exited and the
        /// wait cursor cleared.
        /// </summary>
        private void OnAccessKeyPlay(object sender, RoutedEventArgs e)
        {
            //act the same as play button
            switch (previewArea.PlayStatus)
            {
                case PlayStatus.PLAYING:
                    previewArea. PausePreview();
                    expander.SetEnableEdit(true);
                    break;
                case PlayStatus.PAUSE:
                    previewArea.PlayPreview();
                    expander.SetEnableEdit(false);
                    break;
            }

            storyBoardArea.ExitCommentEditState();
            WndWaitHook.GetWaitHook(WAITHOOK_KEY).ChangeWaitCursor(false);
        }

        /// <summary>
        /// Forwards the access key to expander so it toggles bold the same way as its own control.
        /// </summary>
        private void OnAccessKeyBlodCheck(object sender, RoutedEventArgs e)
        {
            expander.OnAccessKeyBlodCheck(sender, e);
        }

        private void OnAccessKeyItalicCheck(object sender, RoutedEventArgs e)
        {
            expander.OnAccessKeyItalicCheck(sender, e);
        }

        /// <summary>
        /// Ignores events with no args or no range.
        /// </summary>
        private void OnStoryBoardItemMouseClick(object sender, StoryBoradAreaEventArgs e)
        {
            if (null != e && null != e.Range)
            {
                UpdatePreviewArea(e.Range);
            }
        }

        /// <summary>
        /// While playing, it pauses, seeks and resumes so the new frame takes effect during play.
        /// Otherwise it only seeks and keeps the current paused or stopped state.
        /// </summary>
        private void UpdatePreviewArea(IRange range)
        {
            if (PlayStatus.PLAYING == previewArea.PlayStatus)
            {
                previewArea.PausePreview();
                previewArea.SetPlayFrame(range);
                previewArea.PlayPreview();
            }
            else
            {
                previewArea.SetPlayFrame(range);
            }
        }

        /// <summary>
        /// Pauses before seeking whatever the state was. The editability recheck that follows then
        /// passes its not-playing test.
        /// </summary>
        private void OnStoryBoardItemMouseRClick(object sender, StoryBoradAreaEventArgs e)
        {
            if (null == e || null == e.Range)
            {
                return;
            }

            //点击右键弹出菜单暂停时，需设置预览播放的帧数。
            previewArea.PausePreview();
            previewArea.SetPlayFrame(e.Range);

            SetFontAreaEnable();
        }

        /// <summary>
        /// Unlike a single click, a double-click always starts playback from the item and disables
        /// editing.
        /// </summary>
        private void OnstoryBoardArea_SourceDoubleClicked(object sender, StoryBoradAreaEventArgs e)
        {
            if (null != e && null != e.Range)
            {
                //预览区准备播放
                if (PlayStatus.PLAYING == previewArea.PlayStatus)
                {
                    previewArea.PausePreview();
                    previewArea.SetPlayFrame(e.Range);
                    previewArea.PlayPreview();
                }
                else
                {
                    previewArea.SetPlayFrame(e.Range);
                    previewArea.PlayPreview();
                }
                //设置字幕编辑区不可用
                expander.SetEnableEdit(false);
            }
        }

        /// <summary>
        /// The flag set here makes txtDlg_PreviewMouseLeftButtonDown exit edit mode when the user
        /// clicks outside the storyboard.
        /// </summary>
        private void OnCommentEditState(object sender, StoryBoradAreaEventArgs e)
        {
            if (null != e && null != e.Range)
            {
                m_IsCommentEditState = true;
                previewArea.PausePreview();
                previewArea.SetPlayFrame(e.Range);

                SetFontAreaEnable();
            }
        }

        #region Preview Area's Event

        /// <summary>
        /// Keeps the storyboard selection in step with the frame being played.
        /// </summary>
        private void OnPreviewPlay(object sender, PlayEventArgs e)
        {
            if (null == e)
            {
                return;
            }

            storyBoardArea.SetItemSelected(e.CurrentFrameIndex);
        }

        /// <summary>
        /// Same selection sync as OnPreviewPlay, plus an editability recheck.
        /// </summary>
        private void OnPreviewStart(object sender, PlayEventArgs e)
        {
            if (null == e)
            {
                return;
            }

            storyBoardArea.SetItemSelected(e.CurrentFrameIndex);

            SetFontAreaEnable();
        }

        /// <summary>
        /// At the end of play, list scrolling is re-enabled and item 0 selected. Editability is
        /// then recomputed now that playback has stopped.
        /// </summary>
        private void OnPreviewEnd(object sender, PlayEventArgs e)
        {
            storyBoardArea.ActiveListView.IsScrollAvail = true;
            storyBoardArea.SetItemSelected(0);

            SetFontAreaEnable();
        }

        /// <summary>
        /// Re-enables scrolling like OnPreviewEnd, but passes UInt64.MaxValue to SetItemSelected
        /// instead of 0.
        /// </summary>
        private void OnPreviewError(object sender, PlayEventArgs e)
        {
            storyBoardArea.ActiveListView.IsScrollAvail = true;
            storyBoardArea.SetItemSelected(UInt64.MaxValue);
        }
        #endregion

        #region Font Setting Area's Event
        /// <summary>
        /// Applies the staged font values to many titles at once. TitleOnly affects PMB sources,
        /// CommentOnly affects BTVSTUDIO sources, and TitleComment affects every source; sources
        /// without a title are skipped. Which fields are copied depends on the flags in e.NewValue,
        /// checked in CopyTo. The wait cursor stays on for the whole loop.
        /// </summary>
        private void Onexpander_CommonUseChanged(object sender, CommonFontUseChangedEventArgs e)
        {
            m_WaitHook.ChangeWaitCursor(true);
            if (null != storyBoardArea.TextPlayCommand)
            {
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableBegin;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
            }

            SourceAdvanceCollection srcCollection = PbSourceMgr.GetSourceCollection();

            for (int i = 0; i < srcCollection.Count; i++)
            {
                switch (e.ApplyType)
                {
                    case FontApplyType.TitleOnly:
                        if (SourceType.PMB == srcCollection[i].Type && null != srcCollection[i].Title)
                        {
                            CopyTo(srcCollection[i].Title, e.NewValue);
                        }
                        break;
                    case FontApplyType.CommentOnly:
                        if (SourceType.BTVSTUDIO == srcCollection[i].Type && null != srcCollection[i].Title)
                        {
                            CopyTo(srcCollection[i].Title, e.NewValue);
                        }
                        break;
                    case FontApplyType.TitleComment:
                        if (null != srcCollection[i].Title)
                        {
                            CopyTo(srcCollection[i].Title, e.NewValue);
                        }
                        break;

                }
            }

            if (null != storyBoardArea.TextPlayCommand)
            {
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableEnd;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
            }
            m_WaitHook.ChangeWaitCursor(false);
        }

        /// <summary>
        /// Loads the title's Default* values into the staging properties with m_IsUpdateFontInfo
        /// cleared, so expander.Refresh does not push each field back one by one. SaveChange then
        /// writes them, but only if expander reports a change. Finally the preview is seeked again.
        /// </summary>
        private void OnAllReseted(object sender, RoutedEventArgs e)
        {
            if (null != m_CurSource && null != m_CurSource.Title)
            {
                // The comment is cloned only for sources that have a video file name.
                if (!string.IsNullOrEmpty(m_CurSource.VedioFile))
                {
                    //此处再次检查当前的片段与存储的片段信息是否一致
                    PbSourceMgr.CloneComment(m_CurSourceIndex);
                }

                //暂时让字幕修改信息无效
                if (null != storyBoardArea.TextPlayCommand)
                {
                    storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableBegin;
                    storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
                }
                m_IsUpdateFontInfo = false;
                ITitle title = m_CurSource.Title;
                Font = FontComboBox.CheckFontInList(title.DefaultFont);
                IsBlod = title.TitleEx.DefaultIsBold;
                IsItalic = title.TitleEx.DefaultIsItalic;
                IsOverFontSize = title.TitleEx.DefaultIsOver;
                UserFontSize = title.TitleEx.DefaultTextSize;
                FontColor = ColorEntry.ABGRtoARGB(title.TitleEx.DefaultTextColor);
                ShadowColor = ColorEntry.ABGRtoARGB(title.TitleEx.DefaultShadowColor);
                expander.Refresh();
                m_IsUpdateFontInfo = true;
                SaveChange();
                if (null != storyBoardArea.TextPlayCommand)
                {
                    storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableEnd;
                    storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);
                }

                OnStoryBoardItemMouseClick(sender, new StoryBoradAreaEventArgs(m_CurSource.TimelineRange));
            }
        }

        /// <summary>
        /// Copies only the fields whose flag is in setting, checking each through
        /// expander.HasInEnum. For each color, the title's current color is read into a scratch
        /// ColorEntry, and the new color is written only when that current color IsEnable, so a
        /// disabled color stays disabled.
        /// </summary>
        private void CopyTo(ITitle title, CommonUseEnum setting)
        {
            // One scratch entry serves all three color checks; each check reassigns ARGB first, so
            // nothing carries over between them.
            ColorEntry color = ColorEntry.Empty;
            if (expander.HasInEnum(setting, CommonUseEnum.FontName))
            {
                title.Font = FontComboBox.CheckFontInList(Font);
            }
            if (expander.HasInEnum(setting, CommonUseEnum.IsBlod))
            {
                title.TitleEx.IsBold = IsBlod;
            }
            if (expander.HasInEnum(setting, CommonUseEnum.IsItalic))
            {
                title.TitleEx.IsItalic = IsItalic;
            }
            if (expander.HasInEnum(setting, CommonUseEnum.FontSize))
            {
                title.TitleEx.TextSize = (ulong)UserFontSize;
            }
            if (expander.HasInEnum(setting, CommonUseEnum.IsOverFontSize))
            {
                title.TitleEx.IsOver = IsOverFontSize;
            }
            if (expander.HasInEnum(setting, CommonUseEnum.FontColor))
            {
                color.ARGB = ColorEntry.ABGRtoARGB(title.TitleEx.TextColor);
                if (color.IsEnable)
                {
                    title.TitleEx.TextColor = ColorEntry.ARGBtoABGR(FontColor);
                }
            }
            if (expander.HasInEnum(setting, CommonUseEnum.BorderColor))
            {
                color.ARGB = ColorEntry.ABGRtoARGB(title.TitleEx.EdgeColor);
                if (color.IsEnable)
                {
                    title.TitleEx.EdgeColor = ColorEntry.ARGBtoABGR(BorderColor);
                }
            }
            if (expander.HasInEnum(setting, CommonUseEnum.ShadowColor))
            {
                color.ARGB = ColorEntry.ABGRtoARGB(title.TitleEx.ShadowColor);
                if (color.IsEnable)
                {
                    title.TitleEx.ShadowColor = ColorEntry.ARGBtoABGR(ShadowColor);
                }
            }
        }
        #endregion //end Font Setting Area's Event

        /// <summary>
        /// Loads the current source and its index, fills the staging properties from its title or
        /// from defaults, and clears expander.IsFontSetChanged before SetData so loading is not
        /// counted as a user edit. With no current source, nothing changes and m_CurSource keeps
        /// its previous value.
        /// </summary>
        private void SetFontAreaData()
        {
            SourceAdvance cSrcAdv = PbSourceMgr.GetCurrentSource();
            if (null != cSrcAdv)
            {
                m_CurSource = cSrcAdv.Source;
                m_CurSourceIndex = PbSourceMgr.GetCurrentSourceIndex();

                if (null != m_CurSource.Title)
                {
                    //更新界面
                    SetFontData(m_CurSource.Title);
                    expander.IsFontSetChanged = false;//字体设置有变化时才更新Source，在此处先行赋值为FALSE.
                    expander.SetSourceType = cSrcAdv.Type;
                    expander.SetData(this);//contains Initialend
                    expander.InitializeFontData();
                }
                else
                {
                    SetDataEmpty();
                    expander.IsFontSetChanged = false;//字体设置有变化时才更新Source，在此处先行赋值为FALSE.
                    expander.SetSourceType = cSrcAdv.Type;
                    expander.SetData(this);//contains Initialend
                    expander.InitializeFontData();
                }
            }
        }
        /// <summary>
        /// Source字幕信息用户界面配置刷新
        /// </summary>
        private void SaveChange()
        {
            // Writes every staged field into the title, but only when expander reports a change.
            // It marks m_IsFontSetAreaChanged for the close logic, then passes
            // FontInfoType.Background to UpdateSameComment. It is called from OnOK, OnCancel and
            // OnAllReseted.
            if (null != m_CurSource && null != m_CurSource.Title)
            {
                if (expander.IsFontSetChanged)
                {
                    m_CurSource.Title.Font = FontComboBox.CheckFontInList(Font);
                    m_CurSource.Title.TitleEx.IsBold = IsBlod;
                    m_CurSource.Title.TitleEx.IsItalic = IsItalic;
                    m_CurSource.Title.TitleEx.TextSize = (ulong)UserFontSize;
                    m_CurSource.Title.TitleEx.IsOver = IsOverFontSize;
                    m_CurSource.Title.TitleEx.TextColor = ColorEntry.ARGBtoABGR(FontColor);
                    m_CurSource.Title.TitleEx.EdgeColor = ColorEntry.ARGBtoABGR(BorderColor);
                    m_CurSource.Title.TitleEx.ShadowColor = ColorEntry.ARGBtoABGR(ShadowColor);

                    if (!m_IsFontSetAreaChanged)
                    {
                        m_IsFontSetAreaChanged = true;
                    }

                    PbSourceMgr.UpdateSameComment(m_CurSourceIndex, FontInfoType.Background);
                }
            }
        }

        /// <summary>
        /// Copies the title's font name (checked against the font list), style, size and colors
        /// into the staging properties, converting colors from ABGR to ARGB.
        /// </summary>
        private void SetFontData(ITitle title)
        {
            if (null == Title)
            {
                return;
            }
            Font = FontComboBox.CheckFontInList(title.Font);
            IsBlod = title.TitleEx.IsBold;
            IsItalic = title.TitleEx.IsItalic;
            UserFontSize = title.TitleEx.TextSize;
            IsOverFontSize = title.TitleEx.IsOver;
            FontColor = ColorEntry.ABGRtoARGB(title.TitleEx.TextColor);
            BorderColor = ColorEntry.ABGRtoARGB(title.TitleEx.EdgeColor);
            ShadowColor = ColorEntry.ABGRtoARGB(title.TitleEx.ShadowColor);
        }

        /// <summary>
        /// Defaults for a source without a title: the default font name, empty colors, no styles
        /// and DEFAULT_FONT_SIZE.
        /// </summary>
        private void SetDataEmpty()
        {
            Font = FontComboBox.GetDefaultFontName();
            FontColor = ColorEntry.Empty.ARGB;
            IsBlod = false;
            IsItalic = false;
            IsOverFontSize = false ;
            UserFontSize = DEFAULT_FONT_SIZE;
            BorderColor = ColorEntry.Empty.ARGB;
            ShadowColor = ColorEntry.Empty.ARGB;
        }
        #endregion

        /// <summary>
        /// Called once from the constructor; UnregisterEvents in the Closed handler is its
        /// counterpart.
        /// </summary>
        private void RegisterEvents()
        {
            expander.FontAreaLostFocus += new RoutedEventHandler(Onexpander_FontAreaLostFocus);
            expander.CommonFontUseChanged += new CommonFontUseChangedEventHandler(Onexpander_CommonUseChanged);
            //字体变换事件处理
            expander.FontInfomationChange += new FontInfoChangedEventHandler(expander_FontInfomationChange);
            storyBoardArea.PreviewItemClick += new StoryBoardAreaEventHandler(OnStoryBoardItemMouseClick);
            //storyBoardArea右键单击事件
            storyBoardArea.ItemMouseRClick += new StoryBoardAreaEventHandler(OnStoryBoardItemMouseRClick);
            storyBoardArea.SourceDoubleClicked += new StoryBoardAreaEventHandler(OnstoryBoardArea_SourceDoubleClicked);
            storyBoardArea.CommentEditState += new StoryBoardAreaEventHandler(OnCommentEditState);
            storyBoardArea.ExitCommentEdit += new RoutedEventHandler(storyBoardArea_ExitCommentEdit);
            storyBoardArea.MeterialListSelectionChanged += new SelectionChangedEventHandler(OnMeterialListSelectionChanged);
            storyBoardArea.ContextMenuPlayClick += new RoutedEventHandler(storyBoardArea_ContextMenuPlayClick);
            storyBoardArea.SourceItemIsNull += new EventHandler(storyBoardArea_SourceItemIsNull);           
            previewArea.PreviewPlay += new PreviewEventHandler(OnPreviewPlay);
            previewArea.PreviewStart += new PreviewEventHandler(OnPreviewStart);
            previewArea.PreviewEnd += new PreviewEventHandler(OnPreviewEnd);
            previewArea.PreviewError += new PreviewEventHandler(OnPreviewError);

            expander.PMBInputter += new EventHandler(previewArea_PMBInputter);
            previewArea.ClickToPlay += new EventHandler(previewArea_ClickToPlay);
            previewArea.ClickToPause += new EventHandler(previewArea_ClickToPause);
        }

        /// <summary>
        /// Live per-field edit. It is ignored while m_IsUpdateFontInfo is false (during
        /// programmatic loads) or when there is no titled source. Only the changed field is
        /// written. For example, a size change from 12 to 18 captures fsize=12, stores 18, and,
        /// when the source has a video file, calls SetOriginalTextSize(index, 12).
        /// </summary>
        void expander_FontInfomationChange(object sender, FontInfoChangedEventArgs e)
        {
            if (m_IsUpdateFontInfo && null != m_CurSource && null != m_CurSource.Title)
            {
                bool isOG = false;
                // Read before the switch so it still holds the size from before the edit.
                ulong fsize = m_CurSource.Title.TitleEx.TextSize;
                switch (e.Type)
                {
                    case FontInfoType.FontName:
                        m_CurSource.Title.Font = FontComboBox.CheckFontInList(Font);
                        break;
                    case FontInfoType.Blod:
                        m_CurSource.Title.TitleEx.IsBold = IsBlod;
                        break;
                    case FontInfoType.Italic:
                        m_CurSource.Title.TitleEx.IsItalic = IsItalic;
                        break;
                    case FontInfoType.FontSize:
                        isOG = true;
                        m_CurSource.Title.TitleEx.TextSize = (ulong)UserFontSize;
                        break;
                    case FontInfoType.FontColor:
                        m_CurSource.Title.TitleEx.TextColor = ColorEntry.ARGBtoABGR(FontColor);
                        break;
                    case FontInfoType.ShadowColor:
                        m_CurSource.Title.TitleEx.ShadowColor = ColorEntry.ARGBtoABGR(ShadowColor);
                        break;
                    default:
                        break;
                }

                //暂时让字幕修改信息无效
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableBegin;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);

                
                if (!string.IsNullOrEmpty(m_CurSource.VedioFile))
                {
                    //此处再次检查当前的片段与存储的片段信息是否一致
                    PbSourceMgr.CloneComment(m_CurSourceIndex);
                }

                // Spreads this field change to the comments that PbSourceMgr treats as the same.
                PbSourceMgr.UpdateSameComment(m_CurSourceIndex, e.Type);
                if (isOG  && !string.IsNullOrEmpty(m_CurSource.VedioFile))
                {
                    PbSourceMgr.SetOriginalTextSize(m_CurSourceIndex, fsize);
                }

                //恢复字幕信息修改有效
                storyBoardArea.TextPlayCommand.Id = Poolbar.DataSource.PreviewData.PreviewCommandID.TextEditDisableEnd;
                storyBoardArea.TextPlayCommand.raise_OnCommandChange(null);

                // Re-seeks the preview to show the change while keeping the current play state.
                UpdatePreviewArea(m_CurSource.TimelineRange);
            }
        }

        /// <summary>
        /// Nothing is selected, so nothing can be edited.
        /// </summary>
        private void storyBoardArea_SourceItemIsNull(object sender, EventArgs e)
        {
            expander.SetEnableEdit(false);
        }

        /// <summary>
        /// Pausing from the preview control re-runs the editability check, which now passes.
        /// </summary>
        void previewArea_ClickToPause(object sender, EventArgs e)
        {
            SetFontAreaEnable();
        }

        void previewArea_ClickToPlay(object sender, EventArgs e)
        {
            expander.SetEnableEdit(false);
        }

        /// <summary>
        /// Leaves comment edit mode. If the click that ended it landed on the font area, focus
        /// moves to expander. The preview then re-seeks to the current source.
        /// </summary>
        void storyBoardArea_ExitCommentEdit(object sender, RoutedEventArgs e)
        {
            m_IsCommentEditState = false;
            if (m_IsFontSetAreaClick)
            {
                m_IsFontSetAreaClick = false;
                expander.Focus();
            }

            if (null != m_CurSource)
            {
                OnStoryBoardItemMouseClick(sender, new StoryBoradAreaEventArgs(m_CurSource.TimelineRange));
            }
        }

        void storyBoardArea_ContextMenuPlayClick(object sender, RoutedEventArgs e)
        {
            previewArea.PlayPreview();
            expander.SetEnableEdit(false);
        }

        /// <summary>
        /// A tunneling handler on the whole window, so it runs before child controls handle the
        /// click. In comment edit mode, any click whose e.Source is not the TxtStoryBoardArea exits
        /// edit mode. A click on FontSettingArea is also recorded so storyBoardArea_ExitCommentEdit
        /// can focus expander.
        /// </summary>
        private void txtDlg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //編輯註釋狀態，進行註釋以外的other區域鼠標操作需要退出註釋編輯狀態
            if (m_IsCommentEditState)
            {
                //判断是否点击了storyboard，如果是，不退出编辑状态
                TxtStoryBoardArea txtStroryboard = e.Source as TxtStoryBoardArea;

                //判断是否点击了字幕设置区区域
                FontSettingArea fontSetting = e.Source as FontSettingArea;
                if (null != fontSetting)
                {
                    m_IsFontSetAreaClick = true;
                }

                if (null == txtStroryboard )
                {
                    storyBoardArea.ExitCommentEditState();
                }
            }
        }

        /// <summary>
        /// Each -= builds a new delegate for the same method on this instance; such delegates
        /// compare equal, so this removes the handler added in RegisterEvents.
        /// </summary>
        private void UnregisterEvents()
        {
            expander.FontAreaLostFocus -= new RoutedEventHandler(Onexpander_FontAreaLostFocus);
            expander.CommonFontUseChanged -= new CommonFontUseChangedEventHandler(Onexpander_CommonUseChanged);
            expander.FontInfomationChange -= new FontInfoChangedEventHandler(expander_FontInfomationChange);
            storyBoardArea.PreviewItemClick -= new StoryBoardAreaEventHandler(OnStoryBoardItemMouseClick);
            storyBoardArea.SourceDoubleClicked -= new StoryBoardAreaEventHandler(OnstoryBoardArea_SourceDoubleClicked);
            storyBoardArea.CommentEditState -= new StoryBoardAreaEventHandler(OnCommentEditState);
            storyBoardArea.ExitCommentEdit -= new RoutedEventHandler(storyBoardArea_ExitCommentEdit);
            storyBoardArea.MeterialListSelectionChanged -= new SelectionChangedEventHandler(OnMeterialListSelectionChanged);
            storyBoardArea.ContextMenuPlayClick -= new RoutedEventHandler(storyBoardArea_ContextMenuPlayClick);

            previewArea.PreviewPlay -= new PreviewEventHandler(OnPreviewPlay);
            previewArea.PreviewStart -= new PreviewEventHandler(OnPreviewStart);
            previewArea.PreviewEnd -= new PreviewEventHandler(OnPreviewEnd);
            previewArea.PreviewError -= new PreviewEventHandler(OnPreviewError);
            expander.PMBInputter -= new EventHandler(previewArea_PMBInputter);
        }

        #region IsRelease
        /// <summary>
        /// 编辑区是否显示状态
        /// </summary>
        private bool m_IsRelease;
        /// <summary>
        /// When true, the Closed handler fully releases previewArea and resets this to false.
        /// Otherwise it only releases the play handle.
        /// </summary>
        public bool IsRelease
        {
            get
            {
                return m_IsRelease;
            }
            set
            {
                m_IsRelease = value;
            }
        }
        #endregion IsRelease

        #region FreezeFrame
        private double m_CurrentFrame;
        /// <summary>
        /// The Closed handler saves the preview frame here and OnLoaded restores it, so reopening
        /// the same instance resumes at that frame.
        /// </summary>
        public double CurrentFrame
        {
            get
            {
                return m_CurrentFrame;
            }
            set
            {
                m_CurrentFrame = value;
            }
        }
        #endregion

        #region IsClickOK
        /// <summary>
        /// True only after OK was pressed with changes present.
        /// </summary>
        public bool IsClickOK
        {
            get
            {
                return m_IsClickOK;
            }
        }
        #endregion IsClickOK

        #region Variable
        /// <summary>
        /// Set by OnCommentEditState and cleared by storyBoardArea_ExitCommentEdit.
        /// </summary>
        private bool m_IsCommentEditState;
        /// <summary>
        /// 标识是否是注释编辑区，注释状态下，进行区域点击需要做状态切换。
        /// </summary>
        private bool m_IsFontSetAreaClick;
        /// <summary>
        /// Decides between commit and rollback in OntxtDlg_Closed.
        /// </summary>
        private bool m_IsClickOK;
        /// <summary>
        /// Set after any confirmed PMB input dialog, even if the import did not run.
        /// </summary>
        private bool m_IsPMBInputChanged;
        private bool m_IsFontSetAreaChanged;

        /// <summary>
        /// 控制是否可更新字体信息标记
        /// </summary>
        private bool m_IsUpdateFontInfo;

        /// <summary>
        /// Template title snapshot taken in the constructor, restored on a rollback close.
        /// </summary>
        private List<ITitle> m_CloneTitleCollection;
        private IWndWaitHook m_WaitHook;

        /// <summary>
        /// Null until SetFontAreaData first finds a current source; the handlers that use it check
        /// for null first.
        /// </summary>
        private ISource m_CurSource;
        private int m_CurSourceIndex;
        #endregion
        #region Access Key Handlers
        /// <summary>
        /// Static, so one command object is shared by every TXTDlg instance.
        /// </summary>
        public static RoutedCommand m_AccessKeyPlay = new RoutedCommand();
        public static RoutedCommand m_AccessKeyBlodCheck = new RoutedCommand();
        public static RoutedCommand m_AccessKeyItalicCheck = new RoutedCommand();
        #endregion
    }
}
