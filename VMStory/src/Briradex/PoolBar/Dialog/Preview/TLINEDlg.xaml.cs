/*
 * Dialog that places a material list, a storyboard strip and a preview player side by side and
 * links them, so storyboard clicks seek or play the preview and preview playback highlights the
 * matching storyboard item. Materials dropped on the storyboard are either exchanged directly,
 * when the list already holds them, or imported by background tasks: an AddMaterialTaskCommand
 * reports each material, and OnMaterialAdding queues an AttachImageTaskCommand whose AttachImage
 * callback sets the thumbnail and puts the material into the target slot. ForItem moves every task
 * callback onto the UI thread and restores the slot of its own drop into _templistItem first.
 * Scene adjustment opens a modal material editor, saving the play status and frame before it opens
 * and restoring them when it closes. The frame field m_preFrames is shared by PlayFrame,
 * CurrentFrame and the save/restore logic, and it survives closing so that the next load resumes
 * from it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Media;
using Winform = System.Windows.Forms;
using PbApplication;

using PbCore;
using PbResource;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.PreviewData;
using Poolbar.EngineFacade;
using Poolbar.HelperFacade;
using Poolbar.DataSource.PMBData;
using Briradex.PoolBar.Area.Material;
using Briradex.PoolBar.Area.Preview;
using PbControls;
using PreviewControls;
using System.Windows.Controls.Primitives;
using Briradex.PoolBar;

namespace Briradex.PoolBar.Dialog.Preview
{
    public partial class TLINEDlg : Window, IMessageBoxParent, Winform.IWin32Window, ISyncWindowStateChild
    {
        /// <summary>
        /// Key under which this window is registered with WndWaitHook in the constructor and
        /// unregistered in OnClosed; the preview and storyboard areas get the same key so they can
        /// use the same wait hook.
        /// </summary>
        private const string DTLINE_WINDOW_KEY = "DTlineWindowKey";

        /// <summary>
        /// Becomes true once any added material reports IsMVC. The end-of-batch report shows one
        /// warning and clears it.
        /// </summary>
        private bool m_HasMVC = false;

        /// <summary>
        /// Only stored for the ISyncWindowStateChild interface; this class never reads it itself.
        /// </summary>
        private WindowState m_OwnerLastState;

        /// <summary>
        /// Set only while the scene adjustment editor is open. CloseScenceAdjustDialog can still
        /// read IsScenceMoved from it because Closed fires inside ShowDialog, before the field is
        /// cleared.
        /// </summary>
        private MaterialEditor m_materialEditor;

        /// <summary>
        /// Frame position shared by PlayFrame and CurrentFrame: OnLoaded pushes it into the
        /// preview, OnClosed reads it back, and SavePreviewStatus and RestorePreviewStatus use it
        /// around previews and scene adjustment.
        /// </summary>
        private double m_preFrames;

        /// <summary>
        /// Play status captured by SavePreviewStatus and used by RestorePreviewStatus to decide
        /// whether to play or pause again.
        /// </summary>
        private PlayStatus m_prePlayStatus = PlayStatus.Open;

        /// <summary>
        /// Set true after a storyboard drop or a scene change; nothing in this class resets it to
        /// false.
        /// </summary>
        private bool m_IsClickOK = false;

        /// <summary>
        /// One-shot flag set after a scene change, so that the next PreviewStart event is skipped
        /// instead of changing the storyboard selection.
        /// </summary>
        private bool m_IsTimeLineRelease = false;

        /// <summary>
        /// Chooses in OnClosed between a full preview Release and only releasing the play handle;
        /// it is cleared after one full release.
        /// </summary>
        private bool m_IsRelease = false;

        /// <summary>
        /// Storyboard slot that the current drop targets; each add keeps its own slot and sets this
        /// field on the UI thread just before its callbacks, so AttachImage places the material there.
        /// </summary>
        private StoryBoardListViewItem _templistItem;

        #region "构造函数"
        public TLINEDlg()
        {
            this.InitializeComponent();
            
            this.materialList.IsInTimeLineDialog = true;

            SolidColorBrush dialogBackground = new SolidColorBrush();
            dialogBackground.Color = Color.FromRgb(246, 247, 249);

            this.materialList.MaterialBackground = dialogBackground;
            this.materialList.Background = dialogBackground;

            this.previewArea.SetPreviewUIType(PreviewUIEnum.ChangeContentUI);
            this.materialList.PreviewOpening += OnMaterialPreviewOpening;
            this.materialList.PreviewClosed += OnMaterialPreviewClosed;

            //注册视频条区相关事件
            this.storyBoardArea.ItemMouseRClick += OnStoryBoardItemMouseRClick;
            this.storyBoardArea.ItemDBClick += OnStoryBoardItemDBClick;
            this.storyBoardArea.ItemSelectChanged += OnStoryBoardItemSelectChanged;
            this.storyBoardArea.ItemPreDrop += OnStoryBoardItemPreDrop;
            this.storyBoardArea.ItemDroped += OnStoryBoardItemDropped;
            this.storyBoardArea.ItemPlay += OnStoryBoardItemPlay;
            this.storyBoardArea.ItemScenceAdjust += OnStoryBoardItemScenceAdjust;
            this.storyBoardArea.ScenceAdjustEnable += OnStoryBoardScenceAdjustEnable;
            // Entry point of the import path for materials dropped on the storyboard.
            this.storyBoardArea.MaterialAdded += new EventHandler<AddMaterialEventArgs>(storyBoardArea_MaterialAdded);

            //注册预览窗口相关事件
            this.previewArea.PreviewPlay += OnPreviewPlay;
            this.previewArea.PreviewStart += OnPreviewStart;
            this.previewArea.PreviewEnd += OnPreviewEnd;
            this.previewArea.PreviewError += OnPreviewError;
            this.previewArea.ScenceAdjust += OnPreviewScenceAdjust;

            
            //窗口大小存储、定位
            WindowConfigure.RegisteConfigure(this, new TLineDlgConfigureObject(), true);
            PositonItemContainer.Register(this, ItemLifetime.Session);

            WndWaitHook.RegisteWindow(this, DTLINE_WINDOW_KEY);
            this.previewArea.WinKey = DTLINE_WINDOW_KEY;
            this.storyBoardArea.WinKey = DTLINE_WINDOW_KEY;

            previewArea.PlayerWindowType = PlayerWindType.Option_TimeLineSetPreview;

        }

        void storyBoardArea_MaterialAdded(object sender, AddMaterialEventArgs e)
        {
            // A null or empty material list is ignored, and the target slot is left unchanged.
            if (e.MaterialList == null || ( e.MaterialList != null && e.MaterialList.Count == 0))
            {
                return;
            }
            // The slot is recorded before the lookup, so the exchange below uses this drop's slot
            // as well.
            _templistItem = e.ListItem;

            // Materials already in the list are placed into the slot directly, with no import
            // task.
            IMaterialAdvanceBase existMaterial = this.materialList.FindMaterialItem(e.MaterialList);
            if (existMaterial != null)
            {
                this.storyBoardArea.MaterialOnScenceExchange(existMaterial, _templistItem);
                return;
            }

            // Queued at SystemIdle, so the import starts only after the dispatcher has no
            // higher-priority work left; the closure keeps this call's event args.
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ThreadStart(delegate()
            {
                if (e.MaterialList != null)
                {
                    ForegroundSetter.ActiveForeWindow(Application.Current.MainWindow);
                    // The field is set again here because another drop may have overwritten it
                    // while this work item was waiting.
                    _templistItem = e.ListItem;
                    StartAddMaterial(e.MaterialList);
                }
            }));
        }

        #endregion "构造函数"

        /// <summary>
        /// 将素材添加到素材区用task实现
        /// </summary>

        private void StartAddMaterial(MaterialArrayList m_addFileNames)
        {
            AddMaterialTaskCommand m_addMaterialCommand = new AddMaterialTaskCommand(m_addFileNames);
            // ForItem captures the slot now, so later callbacks from this task target this drop's
            // slot even if _templistItem has changed in the meantime.
            m_addMaterialCommand.TaskWorking += ForItem(_templistItem, new TaskWorkingEventHandler(m_addMaterialCommand_TaskWorking));
            ThreadTaskManager.Instance.AddCommand(m_addMaterialCommand);
        }

        /// <summary>
        /// Wraps a task callback so that it runs on the UI thread through a blocking Invoke at Send
        /// priority, and sets _templistItem to the captured slot just before calling the handler.
        /// Because of this wrapper, the CheckAccess branches in the handlers normally find
        /// themselves already on the UI thread.
        /// </summary>
        private TaskWorkingEventHandler ForItem(StoryBoardListViewItem targetItem, TaskWorkingEventHandler handler)
        {
            return delegate(object s, TaskWorkingEventArgs args)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(delegate()
                {
                    _templistItem = targetItem;
                    handler(s, args);
                }));
            };
        }

        void m_addMaterialCommand_TaskWorking(object sender, TaskWorkingEventArgs e)
        {
            // The cast assumes that only AddMaterialTaskCommand progress reaches this handler.
            AddMaterailTaskWorkingEventArgs ie = (AddMaterailTaskWorkingEventArgs)e;


            // When the material limit is exceeded, a PassedCount of 1 shows the message that
            // includes PBEnvironment.MaterialMax, a count above 1 shows the general message, and a
            // count of 0 or less shows nothing.
            if (ie.IsNumBeyond)
            {
                if (this.Dispatcher.CheckAccess() == false)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(m_addMaterialCommand_TaskWorking), sender, new object[] { e });
                    return;
                }
                if (1 == ie.PassedCount)
                {
                    PbMessageBox.ShowMaterialBeyondWithExporterInfo(PBEnvironment.MaterialMax, this);
                    return;
                }
                else if (1 < ie.PassedCount)
                {
                    PbMessageBox.ShowMaterialBeyondInfo(this);
                    return;
                }
            }
            else
            {
                // A TotalCount of -1 takes the end-of-batch path, which shows any pending MVC
                // warning once and resets the MVC state; any other value is handled as a
                // per-material report.
                if (ie.TotalCount != -1)
                {
                    OnMaterialAdding(sender, ie);
                }
                else
                {
                    if (m_HasMVC)
                    {
                        // BeginInvoke returns at once, so the worker thread waiting in the ForItem
                        // Invoke is released before the warning box appears.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ThreadStart(delegate()
                        {
                            ShowMVCWarning();
                        }));

                        m_HasMVC = false;
                    }
                    PbMaterialMgr.ResetIsMVC();
                }
            }
        }

        /// <summary>
        /// 提示warning信息
        /// </summary>

        private void ShowMVCWarning()
        {
            // The closed state returned through the ref argument is not used afterwards.
            bool m_IsClosed = false;

            PbMessageBox.ShowMVCWaringMessage(Application.Current.MainWindow as IMessageBoxParent, ref m_IsClosed);
        }

        private void OnMaterialAdding(object sender, TaskWorkingEventArgs e)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(OnMaterialAdding), sender, new object[] { e });
                return;
            }

            AddMaterailTaskWorkingEventArgs ie = (AddMaterailTaskWorkingEventArgs)e;
            if (ie.Material != null)
            {
                // Latches the flag: a later material that is not MVC cannot clear it before the
                // end-of-batch report.
                if (!m_HasMVC)
                {
                    m_HasMVC = ie.IsMVC;
                }

                // The PMB date is applied before the material enters the collection, so the
                // collection only ever sees the final date.
                SetDateTimeFromPMB(ie.Material);

                PbMaterialMgr.GetMaterialCollection().Add(ie.Material);
                // The thumbnail comes from a second background task. ForItem captures
                // _templistItem again, which at this point holds the current drop's slot set by
                // the wrapper around this handler.
                AttachImageTaskCommand attachImageTask = new AttachImageTaskCommand();
                attachImageTask.TaskWorking += ForItem(_templistItem, new TaskWorkingEventHandler(AttachImage));
                attachImageTask.AttachImageMaterialList.Add(ie.Material);
                ThreadTaskManager.Instance.AddCommand(attachImageTask);
            }
            else if (ie.Error != null)
            {
                ErrorId errorId = ie.Error.ErrorID;
                switch (errorId)
                {
                    // An already existing material, and any error code not listed here, is skipped
                    // without a message.
                    case ErrorId.PRJ_MAT_AREADY_EXIST: //素材已经存在
                        break;
                    case ErrorId.PRJ_MAT_DURATION_ZERO: //素材区长度为零
                        ErrorCase.ShowErrorMessage(ErrorId.PRJ_MAT_DURATION_ZERO, this);
                        break;
                    case ErrorId.PRJ_MAT_TOO_LONG: //素材长度过长
                        ErrorCase.ShowErrorMessage(ErrorId.PRJ_MAT_TOO_LONG, this);
                        break;
                    case ErrorId.PRJ_MAT_FILE_TYPE_NO_SUPPORT: //素材文件类型不支持
                        ErrorCase.ShowErrorMessage(ErrorId.PRJ_MAT_FILE_TYPE_NO_SUPPORT, this);
                        break;
                    default:
                        break;
                }
            }
        }

        //添加素材的缩略图
        private void AttachImage(object sender, TaskWorkingEventArgs e)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(AttachImage), sender, new object[] { e });
                return;
            }

            AttachImageTaskWorkingEventArgs ie = (AttachImageTaskWorkingEventArgs)e;
            // The thumbnail is set before the exchange, so the storyboard slot receives the
            // material with its image.
            ie.Material.ThumbnailImage = ie.ImageSource;
            this.storyBoardArea.MaterialOnScenceExchange(ie.Material, _templistItem);
        }

        private void SetDateTimeFromPMB(IMaterial material)
        {
            string filename = material.Filename;
            IHelperFacade hf = HelperFacade.CreateInstance();
            IPMBInfo pmb = hf.GetInfoFromPMB(filename);
            // The material's own date is kept unless PMB info exists and has a non-empty DateTime.
            if (pmb != null && !String.IsNullOrEmpty(pmb.DateTime))
            {
                material.DateTime = pmb.DateTime;
            }
        }

        #region "窗口事件"

        protected override void OnStateChanged(EventArgs e)
        {
            // Window states are synced before the base handler runs; restoring or maximizing also
            // activates the window.
            SyncWindowStateMgr.SyncWindowState(this);
            base.OnStateChanged(e);

            if (WindowState == WindowState.Normal
                || WindowState == WindowState.Maximized)
            {
                Activate();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Resumes the preview at the frame saved by the last close or set through PlayFrame.
            this.previewArea.CurrentFrame = m_preFrames;

            //注册视频条区的Drag/Drop件
            this.storyBoardArea.SetOutDragOutControl(this.materialList.ActiveListView);

            this.materialList.SetDefaultItem();

            // The access key on the material label moves focus to the selected item's container;
            // if no container exists for it, nothing happens.
            AccessKeyManager.AddAccessKeyPressedHandler(this.materialLabel, OnlblMaterialAccessKeyPressed);
        }

        private void OnlblMaterialAccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            var lvMaterial = materialList.MaterialList;
            MaterialAdvanceBase selectedMaterial = lvMaterial.SelectedItem as MaterialAdvanceBase;
            if (selectedMaterial != null)
            {
                ListViewItem item = lvMaterial.ItemContainerGenerator.ContainerFromItem(selectedMaterial) as ListViewItem;
                if (item != null)
                {
                    item.IsSelected = true;
                    item.Focus();
                }
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            SourceAdvance source = PbSourceMgr.GetCurrentSource();
            if (source != null)
            {
                // Clears the playing indicator on the current source, if there is one.
                source.IsPlaying = Visibility.Hidden;
            }
            materialList.UnIntialize();
            if (!e.Cancel)
            {
                WindowConfigure.UnRegisteConfigure(this);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            m_preFrames = previewArea.CurrentFrame;

            // A full release happens once when IsRelease is set, after which the flag resets;
            // otherwise only the play handle is released.
            if (m_IsRelease)
            {
                previewArea.Release();
                m_IsRelease = false;
            }
            else
            {
                previewArea.ReleasePlayHandle();
            }

            // Stops thumbnail attaching, empties the play list and unregisters the wait hook key
            // registered in the constructor.
            PbSourceMgr.StopAttachImage();
            PbSourceMgr.GetSourceCollection().ClearPlayList();
            WndWaitHook.UnRegisteWindow(DTLINE_WINDOW_KEY);
            base.OnClosed(e);
        }

        #endregion "窗口事件"

        #region "属性"

        /// <summary>
        /// Shares m_preFrames with CurrentFrame; set it before the window loads to choose the start
        /// frame.
        /// </summary>
        public double PlayFrame
        {
            get { return m_preFrames; }
            set { this.m_preFrames = value; }
        }

        public bool IsClickOK
        {
            get { return m_IsClickOK; }
            set { m_IsClickOK = value; }
        }

        public int MaterialListCount
        {
            get
            {
                return this.materialList.MaterialCollection.Count;
            }
        }
        #endregion "属性"

        #region 素材区域事件

        private void OnMaterialPreviewOpening(object sender, RoutedEventArgs e)
        {
            // Opening and closing a material preview are paired, so the main preview is paused and
            // later resumed where it stopped.
            SavePreviewStatus();
        }

        private void OnMaterialPreviewClosed(object sender, RoutedEventArgs e)
        {
            RestorePreviewStatus();
        }

        #endregion 素材区域事件

        #region 视频条区域事件

        private void OnStoryBoardItemMouseRClick(object sender, StoryBoradAreaEventArgs e)
        {
            if (e != null && e.Range != null)
            {
                // Right-click pauses and then seeks, double-click seeks and then plays, and a
                // selection change only seeks.
                this.previewArea.PausePreview();
                this.previewArea.SetPlayFrame(e.Range);
            }
        }

        private void OnStoryBoardItemDBClick(object sender, StoryBoradAreaEventArgs e)
        {
            if (e != null && e.Range != null)
            {
                this.previewArea.SetPlayFrame(e.Range);
                this.previewArea.PlayPreview();
            }
        }

        private void OnStoryBoardItemSelectChanged(object sender, StoryBoradAreaEventArgs e)
        {
            if (e != null && e.Range != null)
            {
                this.previewArea.SetPlayFrame(e.Range);
            }
        }

        private void OnStoryBoardItemPreDrop(object sender, StoryBoradAreaEventArgs e)
        {
            // Before a storyboard drag, the preview is paused if needed and released. With a play
            // command present, TimeLineRelease is sent and IsNewTimeLineRelease marks that
            // OnStoryBoardItemDropped must send DestoryResource afterwards.
            if (PlayStatus.Pause != this.previewArea.PlayStatus)
            {
                this.previewArea.PausePreview();
            }
            this.previewArea.Release();
            //拖动视频条区的图时释放
            if (this.storyBoardArea.PlayCommand != null)
            {
                this.storyBoardArea.PlayCommand.Id = PreviewCommandID.TimeLineRelease;
                this.storyBoardArea.PlayCommand.raise_OnCommandChange(null);
                this.storyBoardArea.IsNewTimeLineRelease = true;
            }
            
        }

        private void OnStoryBoardItemDropped(object sender, StoryBoradAreaEventArgs e)
        {
            if (e != null && e.Range != null)
            {
                this.previewArea.SetPlayFrame(e.Range);
            }
            this.IsClickOK = true;
            //拖动视频条区的图成功后释放
            if (this.storyBoardArea.IsNewTimeLineRelease == true)
            {
                this.storyBoardArea.IsNewTimeLineRelease = false;
                this.storyBoardArea.PlayCommand.Id = PreviewCommandID.DestoryResource;
                this.storyBoardArea.PlayCommand.raise_OnCommandChange(null);
            }
        }

        private void OnStoryBoardItemPlay(object sender, StoryBoradAreaEventArgs e)
        {
            this.previewArea.PlayPreview();
        }

        private void OnStoryBoardItemScenceAdjust(object sender, StoryBoradAreaEventArgs e)
        {
            this.ShowScenceAdjustDialog();
        }

        private void OnStoryBoardScenceAdjustEnable(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            if (e != null)
            {
                this.previewArea.EnableScenceAdjustBtn(e.NewValue);
            }
        }
        #endregion 视频条区域事件

        #region 预览窗口相关事件

        private void OnPreviewPlay(object sender, PlayEventArgs e)
        {
            if (e != null)
            {
                this.storyBoardArea.SetItemSelected(e.CurrentFrameIndex);
            }
        }

        private void OnPreviewStart(object sender, PlayEventArgs e)
        {
            if (e != null)
            {
                // After a scene change, the first start event is consumed and the storyboard
                // selection is left alone.
                if (m_IsTimeLineRelease == true)
                {
                    m_IsTimeLineRelease = false;
                    return;
                }
                else
                {
                    this.storyBoardArea.SetItemSelected(e.CurrentFrameIndex);
                }
            }
        }

        private void OnPreviewEnd(object sender, PlayEventArgs e)
        {
            // Preview end and error are handled the same way: scrolling is enabled again and
            // ulong.MaxValue is passed instead of a frame index.
            this.storyBoardArea.ActiveListView.IsScrollAvail = true;
            this.storyBoardArea.SetItemSelected(ulong.MaxValue);
        }

        private void OnPreviewError(object sender, PlayEventArgs e)
        {
            this.storyBoardArea.ActiveListView.IsScrollAvail = true;
            this.storyBoardArea.SetItemSelected(ulong.MaxValue);
        }

        private void OnPreviewScenceAdjust(object sender, EventArgs e)
        {
            int index = this.storyBoardArea.GetCurrentSelectIndex();
            // An index of -1 means no storyboard item is selected, so the editor opens on the
            // source that was already current.
            if (index > -1)
            {
                PbSourceMgr.SetCurrentSource(index);
            }

            this.ShowScenceAdjustDialog();
        }

        #endregion 预览窗口相关事件

        private void OnClickOK(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region "ACCESS KEY"
        public static RoutedCommand m_AccessKeyPlay = new RoutedCommand();

        /// <summary>
        /// The play access key toggles only between Play and Pause; any other status is left as is,
        /// and the wait cursor is cleared in every case.
        /// </summary>
        private void OnAccessKeyPlay(object sender, ExecutedRoutedEventArgs e)
        {
            switch (this.previewArea.PlayStatus)
            {
                case PlayStatus.Play:
                    this.previewArea.PausePreview();
                    break;
                case PlayStatus.Pause:
                    this.previewArea.PlayPreview();
                    break;
                default:
                    break;
            }

            //全局的水晶沙漏
            WndWaitHook.GetWaitHook(DTLINE_WINDOW_KEY).ChangeWaitCursor(false);
            
        }
        #endregion "ACCESS KEY"

        #region "场景调整"

        private PlayStatus PreviewStatus 
        { 
            get { return m_prePlayStatus; }
            set { m_prePlayStatus = value; }
        }

        private double CurrentFrame 
        { 
            get { return m_preFrames; }
            set { m_preFrames = value; }
        }

        /// <summary>
        /// Play and Pause keep the current frame and Stop stores 0; for any other status the old
        /// frame stays. The preview is always paused afterwards, so stopping at frame 300 restores
        /// to 0, while pausing at 300 restores to 300.
        /// </summary>
        private void SavePreviewStatus()
        {
            this.PreviewStatus = this.previewArea.PlayStatus;
            switch (this.PreviewStatus)
            {
                case PlayStatus.Play:
                    this.CurrentFrame = this.previewArea.CurrentFrame;
                    break;
                case PlayStatus.Pause:
                    this.CurrentFrame = this.previewArea.CurrentFrame;
                    break;
                case PlayStatus.Stop:
                    this.CurrentFrame = 0;
                    break;
                default:
                    break;
            }

            this.previewArea.PausePreview();
        }

        /// <summary>
        /// Seeks to the saved frame first, then plays again only if the saved status was Play;
        /// Pause re-pauses, and any other status stays at the seek.
        /// </summary>
        private void RestorePreviewStatus()
        {
            this.previewArea.SetPlayFrame(this.CurrentFrame);

            switch (this.PreviewStatus)
            {
                case PlayStatus.Play:
                    this.previewArea.PlayPreview();
                    break;
                case PlayStatus.Pause:
                    this.previewArea.PausePreview();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Does nothing without a current source. Otherwise it turns on the wait cursor, disables
        /// drag and drop and suspends thumbnail attaching (resumed in CloseScenceAdjustDialog),
        /// then opens the editor at the active range's start and blocks in ShowDialog until it
        /// closes.
        /// </summary>
        private void ShowScenceAdjustDialog()
        {
            SourceAdvance currentSource = PbSourceMgr.GetCurrentSource();
            if (currentSource == null)
            {
                return;
            }
            WndWaitHook.GetWaitHook(DTLINE_WINDOW_KEY).ChangeWaitCursor(true);

            this.materialList.CanDragDrop = false;

            PbSourceMgr.SuspendAttachImage();

            m_materialEditor = PreviewControlManager.CreateMaterialEditor(currentSource.ActiveRange.FrameBegin,
                                                                         currentSource.ActiveRange.TimeBegin,
                                                                         null);
            // The editor is owned by the main window, not by this dialog.
            m_materialEditor.Owner = Application.Current.MainWindow;

            this.SavePreviewStatus();

            m_materialEditor.Closed += new EventHandler(CloseScenceAdjustDialog);
            m_materialEditor.ScenceChanged += new EventHandler(OnScenceAdjustChanged);
            m_materialEditor.ShowDialog();

            // Drag and drop is re-enabled here as well, because CloseScenceAdjustDialog returns
            // early without doing it when no current source exists.
            this.materialList.CanDragDrop = true;

            m_materialEditor = null;
        }
        
        private void OnScenceAdjustChanged(object sender, EventArgs e)
        {
            // A scene change releases the preview and arms m_IsTimeLineRelease, so the next start
            // event does not move the selection.
            this.previewArea.Release();
            this.IsClickOK = true;
            m_IsTimeLineRelease = true;
        }

        private void CloseScenceAdjustDialog(object sender, EventArgs e)
        {
            Activate();

            // Thumbnail attaching is resumed before the source check, so it is resumed even when
            // no source is current.
            PbSourceMgr.ResumeAttachImage();

            SourceAdvance currentSource = PbSourceMgr.GetCurrentSource();

            if (currentSource == null)
            {
                return;
            }

            // IsAwaysWait keeps the wait cursor up while the preview is being restored, and it is
            // switched off again right after.
            WndWaitHook.GetWaitHook(DTLINE_WINDOW_KEY).IsAwaysWait = true;
            WndWaitHook.GetWaitHook(DTLINE_WINDOW_KEY).ChangeWaitCursor(true);

            //当视频调整了场景，将时间调到转换素材的中间
            if (this.m_materialEditor.IsScenceMoved)
            {
                // Integer midpoint of the timeline range, for example FrameBegin 100 and
                // FrameDuration 51 give 51 / 2 = 25, then 125.
                UInt64 middle = (currentSource.TimelineRange.FrameDuration / 2) + currentSource.TimelineRange.FrameBegin;
                this.CurrentFrame = middle;
            }

            if (PlayStatus.Pause == this.m_prePlayStatus)
            {
                // When the preview had been paused, the storyboard selection is moved to the
                // current source's index directly.
                this.storyBoardArea.SetItemSelected(PbSourceMgr.GetCurrentSourceIndex());
            }

            RestorePreviewStatus();

            WndWaitHook.GetWaitHook(DTLINE_WINDOW_KEY).IsAwaysWait = false;

            WndWaitHook.GetWaitHook(DTLINE_WINDOW_KEY).ChangeWaitCursor(false);

            this.materialList.CanDragDrop = true;
        }
        #endregion "场景调整"

        #region ISyncWindowStateChild 成员

        public Winform.IWin32Window WinForm
        {
            get { return this; }
        }

        public System.Windows.Window WPFWindow
        {
            get { return this; }
        }

        public IntPtr Handle
        {
            get { return WindowHandleGetter.GetWindowHandle(this); ; }
        }

        public WindowState OwnerCurrentState
        {
            // Owner must be set; with no owner, this getter and ActiveParentWindow throw a
            // NullReferenceException.
            get { return Owner.WindowState; }
            set { Owner.WindowState = value; }
        }

        public WindowState OwnerLastState
        {
            get { return m_OwnerLastState; }
            set { m_OwnerLastState = value; }
        }

        public WindowState ChildState
        {
            get { return WindowState; }
        }

        public void ActiveParentWindow()
        {
            Owner.Activate();
        }

        public void ActiveChild()
        {
            this.Activate();
        }

        #endregion

        /// <summary>
        /// Set by the caller before closing to ask OnClosed for a full preview release instead of
        /// only releasing the play handle.
        /// </summary>
        public bool IsRelease
        {
            get { return m_IsRelease; }
            set { m_IsRelease = value; }
        }
    }
}
