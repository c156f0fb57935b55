/*
 * Code-behind for the material window: it wires up the material and project areas, handles
 * dragging files into the material area, and manages closing and keyboard shortcuts. Drag-over
 * builds and classifies a file collector that the next drop reuses, and the drop queues the actual
 * import at idle priority. Closing runs through OnClosing, which cancels when
 * ExecutePelvovanUpdate returns true unless the update manager has ordered a shutdown. OnClosed
 * then detaches handlers, updates the application state and clears the child references.
 * Update-manager callbacks from other threads are re-dispatched to the UI thread before they act.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Briradex.PoolBar;
using PbCore;
using System.Windows.Threading;
using System.Threading;
using Briradex.PoolBar.Area;
using Briradex.PoolBar.Area.Material;
using Briradex.PoolBar.State;
using PbApplication;
using Briradex.PoolBar.Area.BackgroundMusic;

namespace Briradex.PoolBar.Dialog.Material
{
    public partial class MaterialDlg : System.Windows.Window,IMessageBoxParent, System.Windows.Forms.IWin32Window
    {
        #region constant

        /// <summary>
        /// Error code that PbPelvovanUpdateManager_OccurErrored treats as a successful finalize.
        /// </summary>
        const short OPER_SUCCEED = 0;
       

        #endregion

        #region Variable Definition
        /// <summary>
        /// Set on every drag-over while drag-drop is enabled. OnPreivewDrop reads fileCollector
        /// from the latest drag-over instead of building its own, and the queued import sets it
        /// back to null.
        /// </summary>
        private PbCore.DragDropFileCollectorBuilder collectorBuilder;
        private PbCore.IDragDropFileCollector fileCollector;

        /// <summary>
        /// Bound to Escape on the root visual in OnIsShortKeyabledChanged; executing it closes the
        /// window.
        /// </summary>
        RoutedCommand m_Close = new RoutedCommand();

        /// <summary>
        /// True means OnClosing consults ExecutePelvovanUpdate before allowing the close. It is set
        /// false only for a shutdown ordered by the update manager, and the next OnClosing restores
        /// it to true.
        /// </summary>
        bool m_IsExecuteClosing;
        #endregion

        #region Constructing
        public MaterialDlg()
        {
            // Configuration and position registration happen before InitializeComponent. The
            // WindowConfigure registration is undone in OnClosing once a close is not cancelled.
            WindowConfigure.RegisteConfigure(this, new MaterialDlgWindowConfigureObject());
            PositonItemContainer.Register(this, ItemLifetime.Temp);
            
            InitializeComponent();
            
            // The child areas exist only after InitializeComponent, so their settings and
            // subscriptions follow it; OnClosed removes these subscriptions.
            materialArea.IsInTimeLineDialog = false;
            projectArea.OnNewProject += OnNewProject;
            projectArea.OnOpenProject += OnOpenProject;
            WinTitleWithProjectName.SetIsWithProjectName(this,true);
            this.Loaded += new RoutedEventHandler(MaterialDlg_Loaded);
            m_IsExecuteClosing = true;
        }
        #endregion

        #region Property
        public System.Windows.Forms.IWin32Window WinForm
        {
            get
            {
                return this as System.Windows.Forms.IWin32Window;
            }
        }
        public Window WPFWindow
        {
            get
            {
                return this as Window;
            }
        }
        /// <summary>
        /// IWin32Window.Handle is resolved through Hwnd on each access and is not stored.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return this.Hwnd;
            }
        }
        public IntPtr Hwnd
        {
            get
            {
                return WindowHandleGetter.GetWindowHandle(this);
            }
        }

        public MaterialArea MaterialAreaPart
        {
            get
            {
                return materialArea;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Guarded because OnClosed sets materialArea to null, so calls made after closing do
        /// nothing.
        /// </summary>
        public void SetMaterialDragFlag(bool canDrag)
        {
            if (materialArea != null)
            {
                materialArea.CanDragDrop = canDrag;
            }
        }
        #endregion

        #region Data Initialize

        /// <summary>
        /// The short-key bindings go on the root visual of the window's HwndSource, so Escape is
        /// handled wherever focus sits inside the window. If there is no HwndSource or no UIElement
        /// root, no bindings are added.
        /// </summary>
        private void MaterialDlg_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Interop.HwndSource source = (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(this);
            if (source != null && source.RootVisual is UIElement)
            {
                m_rootElement = source.RootVisual as UIElement;
                OnIsShortKeyabledChanged();
            }
        }

        private void OnIsShortKeyabledChanged()
        {
            {
                m_rootElement.CommandBindings.Add(new CommandBinding(m_Close,
                                                                        new ExecutedRoutedEventHandler(OnCloseWithShortKey)));
                m_rootElement.InputBindings.Add(new InputBinding(m_Close,
                                                            new KeyGesture(Key.Escape)));
            }
        }

        private void OnCloseWithShortKey(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        private UIElement m_rootElement;

        #region Event Handler

        #region Window

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {   
            // When the flag is false, the update check is skipped for this one close and the flag
            // is reset, so any later close is checked again.
            if (m_IsExecuteClosing)
            {
                //アップデートの作業中はCloseさせない
                if (ExecutePelvovanUpdate())
                {
                    //close抑止
                    e.Cancel = true;
                }
            }
            else
            {
                m_IsExecuteClosing = true;
            }

            // Unregistering only after base.OnClosing keeps the configuration registered if this
            // code or any Closing handler cancels.
            base.OnClosing(e);

            if (!e.Cancel)
            {
                WindowConfigure.UnRegisteConfigure(this);
            }
        }
        protected override void OnClosed(EventArgs e)
        {
            projectArea.OnNewProject -= OnNewProject;
            projectArea.OnOpenProject -= OnOpenProject;            
            
            materialArea.UnIntialize();

            // Closing while the application moves to template selection, preview or BGM selection
            // leaves that state in place; any other state becomes asClose.
            if (StateManager.CurrentState != AppState.asSelectTemplate && 
                    StateManager.CurrentState != AppState.asPreview && 
                    StateManager.CurrentState != AppState.asSelectBGM)
            {
                StateManager.SetState(AppState.asClose);
            }

            // Releases the content and child areas; from here on materialArea is null, which
            // SetMaterialDragFlag checks for.
            this.Content = null;
            containerGrid.Children.Clear();
            materialArea = null;
            projectArea = null;

            base.OnClosed(e);
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Key states are read from the keyboard, not from e, so Ctrl+A with either Ctrl key
            // selects every material, whichever key raised the event.
            KeyStates keyA = Keyboard.GetKeyStates(Key.A) & KeyStates.Down;
            KeyStates ctrlLeft = Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down;
            KeyStates ctrlRight = Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down;

            if (KeyStates.Down == keyA)
            {
                if (KeyStates.Down == ctrlLeft || KeyStates.Down == ctrlRight)
                {
                    this.materialArea.MaterialList.SelectAll();
                }
            }
        }

        /// <summary>
        /// Below 501 pixels of height, or 750 of width, the scroll viewer shows that scrollbar as
        /// needed; at or above those sizes it is disabled. Example: a height of 500 gives Auto, and
        /// 501 gives Disabled.
        /// </summary>
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.HeightChanged)
            {
                if (e.NewSize.Height < 501)
                {
                    scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                }
                else
                {
                    scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                materialArea.MaxHeight = containerGrid.ActualHeight;
            }

            if (e.WidthChanged)
            {
                if (e.NewSize.Width < 750)
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }
                else
                {
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                // The material area may use the grid's width minus the first column. Example: a
                // grid 900 wide with a first column of 200 leaves 700.
                materialArea.MaxWidth = containerGrid.ActualWidth - containerGrid.ColumnDefinitions[0].Width.Value;
            }
        }
        #endregion

        #region materialArea
        void OnNewProject(object sender, System.EventArgs e)
        {
            // With no materials, drag-drop is turned off while the message box is shown and turned
            // back on afterwards. The null check covers materialArea having been cleared by
            // OnClosed in the meantime.
            if (materialArea.MaterialCollection.Count <= 0)
            {
                materialArea.CanDragDrop = false;
                PbMessageBox.ShowNoMaterialToCreatMovie(this);
                if (materialArea != null)
                {
                    materialArea.CanDragDrop = true;
                }
            }
            else
            {
                // With at least one material, the application moves to template selection, a state
                // OnClosed leaves in place if this window closes.
                StateManager.SetState(AppState.asSelectTemplate);
            }
            WinTitleWithProjectName.SetIsWithProjectName(this, true);
        }

        void OnOpenProject(object sender, System.EventArgs e)
        {
            WinTitleWithProjectName.SetIsWithProjectName(this, true);            
            // Drag-drop is turned off after a project opens; within this window only
            // OnNewProject's no-materials path and SetMaterialDragFlag turn it back on.
            materialArea.CanDragDrop = false;
        }
        #endregion

        #region Drap Drop

        private void OnPreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Returning early leaves Effects and Handled untouched, so the default drag handling
            // applies.
            if (!materialArea.CanDragDrop)
            {
                return;
            }
            collectorBuilder = new PbCore.DragDropFileCollectorBuilder(e.Data);
            fileCollector = collectorBuilder.Build();
            fileCollector.CheckDropFileType();

            // Only material files are accepted, shown as a copy; anything else shows no drop
            // effect. Marking the event handled stops the tunneling preview event from reaching
            // inner elements.
            if (DragDropFileType.Material == fileCollector.DragDropFileType)
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        private void OnPreivewDrop(object sender, DragEventArgs e)
        {
            if (!materialArea.CanDragDrop)
            {
                return;
            }
            // Relies on fileCollector from the preceding drag-over. Non-file drops and
            // non-material types fall through with nothing done.
            if (fileCollector.IsFileDrop)
            {
                if (DragDropFileType.Material == fileCollector.DragDropFileType)
                {
                    MaterialArrayList materials
                        = fileCollector.CollectMaterialFiles();
                    // A null or empty result shows the empty-folder message on the main window and
                    // stops.
                    if (null == materials || (null != materials && materials.Count == 0))
                    {
                        PbMessageBox.ShowDragEmptyFolder(System.Windows.Application.Current.MainWindow as IMessageBoxParent);
                        return;
                    }
                    // The import runs later at SystemIdle priority, after this drop event has
                    // returned. It brings the main window forward, shows the progress for adding
                    // the materials, and clears the collector.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, 
                        new ThreadStart(delegate { 
                            if (null != materials)
                            { 
                                ForegroundSetter.ActiveForeWindow(PbApplication.App.Current.MainWindow);
                                this.materialArea.ShowAddMaterialProgress(materials); 
                            } 
                            this.fileCollector = null; 
                        }));
                }
            }
        }


        #endregion
        #region PbPelvovanUpdateCore
        /// <summary>
        /// Its result decides OnClosing: true cancels the close.
        /// </summary>
        private bool ExecutePelvovanUpdate() 
        {
            bool result = false;
                        
            switch (PbApplication.AppManager.CurrentApp.DownLoadState)
            {
                case DownloadType.UnDownload:
                    break;
                case DownloadType.Stopping:
                    break;
                case DownloadType.Completed:
                    break;
            }

             return result;
        }
        //アップデートメインウィンドウ閉じる
        private void PbPelvovanUpdateManager_OccurErrored(object sender, ErrorEventArgs e)
        {
            // Runs its body only on the UI thread. From another thread it calls itself
            // synchronously through the dispatcher at Send priority with the same arguments, then
            // returns.
            if (this.Dispatcher.CheckAccess())
            {
                switch (e.Command)
                {
                    case PelvovanUpdateCommand.Shutdown:
                        //ここを強制的に通り抜けないと、アプリケーション自身がアップデートに阻害されてシャットダウンをしなくなる
                        m_IsExecuteClosing = false;
                        this.Close();
                        break;
                    // Finalized closes the window only when ErrorCode equals OPER_SUCCEED (0);
                    // other codes and other commands leave it open.
                    case PelvovanUpdateCommand.Finalized:
                        if (e.ErrorCode == OPER_SUCCEED)
                        {
                            //一般的には、PbPelvovanUpdateManagerはシャットダウンされたら、アップデートメインウィンドウは閉じるようになっているので、
                            //シャットダウン要求をPbPelvovanUpdateManagerに送信した結果、終了が成功に終わった
                            this.Close();
                        }
                        break;
                    default:
                        break;
                }
                return;
            }
            else
            {
             //下記でスレッドのハンドル権をもらって…
                this.Dispatcher.Invoke( DispatcherPriority.Send, 
                                        (EventHandler<ErrorEventArgs>)PbPelvovanUpdateManager_OccurErrored, 
                                        sender, 
                                        e );
                return;
            }            
            
        }

        //アップデートメインウィンドウ閉じる
        private void PbPelvovanUpdateManager_Canceled(object sender, DownloadCancelEventArgs e)
        {
            // Uses the same thread marshaling as PbPelvovanUpdateManager_OccurErrored. A cancel
            // always closes the window, still through OnClosing's update check, because the flag
            // is not cleared here.
            if (this.Dispatcher.CheckAccess())
            {
                this.Close();
                return;
            }
            else
            {
            //下記でスレッドのハンドル権をもらって…
                this.Dispatcher.Invoke( DispatcherPriority.Send, 
                                        (EventHandler<DownloadCancelEventArgs>)PbPelvovanUpdateManager_Canceled, 
                                        sender, 
                                        e );
                return;
            }            
        }
       #endregion
        #endregion
    }
}
