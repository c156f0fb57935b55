/*
 * Runs the WPF material tray, which shows still pictures and animations in a list that
 * PbMaterialMgr keeps sorted and bound. It takes files dropped onto the list, filters them and
 * adds them through a modal progress window. It expands animations into thumbnails and collapses
 * them again, one at a time, for the selection or for the whole tray. It serves a context menu and
 * keyboard shortcuts for preview, rotate, delete and the expand interval. Menu and shortcut
 * availability come from one shared selection check, and CanDragDrop is switched off around each
 * modal dialog. Expand-change messages from MessagerManager refresh the Extend All and Close All
 * menu items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Windows.Themes;
using PbControls;
using PbCore;
using Poolbar.EngineFacade;
using Poolbar.DataSource.ProjectData;
using PbAreas;
using MaterialSortMode = PbCore.MaterialSortMode;
using PreviewControls;


namespace Briradex.PoolBar.Area.Material
{
    #region IMaterialTrayUI
    /// <summary>
    /// This class is for expanding video, adding files to material tray
    /// from clicking material list or dropping them onto material list
    /// </summary>
    public partial class MaterialArea : IMaterialTrayUI, INotifyPropertyChanged, IMaterialExpandChangedMessager, IMaterialSelectChangeMessager
    {
        #region DependencyProperty

        /// <summary>
        /// Default is 0, and the ItemsCount wrapper below is the only place this class touches the
        /// value.
        /// </summary>
        public static readonly DependencyProperty ItemsCountProperty =
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(MaterialArea),
            new UIPropertyMetadata(0));

        #endregion
        #region Constants
        /// <summary>
        /// The interval handlers multiply a count by ONE_THOUSAND before passing it to
        /// SetExtendInternal, so the one-minute item sends SIXTY * ONE_THOUSAND = 60000 and the
        /// five-minute item sends 300000.
        /// </summary>
        private const int ONE = 1;
        private const int FIVE = 5;
        private const int TEN = 10;
        private const int SIXTY = 60;
        private const int THREE_HUNDRED = 300;
        private const int ONE_THOUSAND = 1000;
        #endregion
        #region Fields
        // Only for material display
        private MaterialAdvanceCollection materialAdvanceCollection;

        // Instance member for supporting material drag from windows explorer
        private IDragDropFileCollector fileCollector = null;

        // Instance member for supporting material drag from windows explorer
        private DragDropFileCollectorBuilder collectorBuilder = null;

        // Use to indicate the current state, whether in time line dialog
        private bool isInTimeLineDialog = false;

        // Context menu for Item
        private MaterialSingleContextMenu materialItemMenu;

        /// <summary>
        /// Preview window
        /// </summary>
        private MaterialPreview previewWindow;
        /// <summary>
        /// Single callbacks that PreviewMaterial invokes before the preview dialog opens and after
        /// it closes; when a field is null, nothing is invoked at that point.
        /// </summary>
        RoutedEventHandler previewOpening;
        RoutedEventHandler previewClosed;

        // Selection Adorner, only for CTRL + click or CTRL + shift + click, not for drag
        private ListViewAdorner adorner;

        // ItemsTemplate for inner ItemsControl, such as StillPicture,Animation
        private static DataTemplate stillPictureTemplate;
        /// <summary>
        /// These template and style fields are static, so every instance shares them. Each
        /// constructor overwrites them through InitializeResources, and Dispose on any instance
        /// sets them back to null for all readers of the static properties.
        /// </summary>
        private static DataTemplate animationTemplate;
        private static DataTemplate animationExtendTemplate;

        // ItemsContainerStyle for inner ItemsControl, such as StillPicture,Animation
        private static Style stillPictureStyle;
        private static Style animationHeaderStyle;
        private static Style animationExpandedStyle;

        // The background template for ListBoxItem, which is a thumbnail
        private static ControlTemplate pictureTemplate;
        private static ControlTemplate pictureTurnedTemplate;
        /// <summary>
        /// Static commands, so all instances share the same command objects. The bindings that tie
        /// them to keys and handlers are added per root element by registshortkey.
        /// </summary>
        private static RoutedCommand m_previewRoutedCommand = new RoutedCommand();
        private static RoutedCommand m_lRotateRoutedCommand = new RoutedCommand();
        private static RoutedCommand m_rRotateRoutedCommand = new RoutedCommand();
        private static RoutedCommand m_deleteRoutedCommand = new RoutedCommand();

        /// <summary>
        /// Set in MaterialArea_Loaded from the hosting window's root visual and null until then;
        /// registshortkey adds bindings to it, so shortcuts can only be registered after that
        /// point.
        /// </summary>
        private UIElement m_rootElement;

        /// <summary>
        /// Backing value for CanDragDrop, which starts as true. Writes should go through the
        /// property so that AllowDrop on the list and the tray stays in step.
        /// </summary>
        private bool canDragDrop = true;

        /// <summary>
        /// Non-null only while ExcuteAddMaterial has its progress dialog open. While it is set,
        /// further file lists are handed to that window instead of opening a new one.
        /// </summary>
        private AddMaterialProgress m_ProgressWin;

        /// <summary>
        /// Built lazily by the Messagers property.
        /// </summary>
        private Collection<MessagerType> messagers;

        #endregion


        #region PropertyChangedEventHandler
        //每次属性发生改变，要求涉及UI控件刷新界面时就使用该方法，格式照搬即可
        PropertyChangedEventHandler dd;
        #endregion


        /// <summary>
        /// The order of steps matters here. InitializeComponent must run first because
        /// InitializeResources reads the XAML Resources, and the handlers attach to MaterialList,
        /// which XAML creates. Sorting happens before BindingItemsControl so that the bound view
        /// starts in RecorderTicks descending order.
        /// </summary>
        public MaterialArea()
        {
            InitializeComponent();

            // register con extend interval change event
            PbMaterialMgr.RegisteExtendIntervalChanged(OnExtendIntervalChanged);           

            // notify analyse chart area
            MessagerManager.RegisteMessager(this);

            // Fills the shared static templates and styles from this instance's resource
            // dictionary.
            this.InitializeResources();

            // Item context menu
            this.materialItemMenu = new MaterialSingleContextMenu();
            // The menu is created before this call because RegisterItemMenuEventHandler subscribes
            // to the menu's events.
            this.RegisterItemMenuEventHandler();

            // Setting menu event handler
            MaterialList.ContainerItemMouseDoubleClicked +=
                new ContainerItemMouseDoubleClickEventHandler(this.MaterialList_ContainerItemMouseDoubleClicked);

            // Add event handler for the material items
            MaterialList.ContainerItemLoaded +=
                new RoutedEventHandler(this.MaterialList_ContainerItemLoaded);

            // This should be done before every material display
            PbMaterialMgr.SortMaterial("RecorderTicks", this.ActiveListView.Items, MaterialSortMode.DESC);

            // Bind list view to material manager
            PbMaterialMgr.BindingItemsControl(this.ActiveListView);

            // Shortcut registration needs the HwndSource root visual, which is only available once
            // the control is loaded.
            this.Loaded += new RoutedEventHandler(MaterialArea_Loaded);
        }

        /// <summary>
        /// Recomputes Extend All and Close All enablement from the collection's current counts.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            CheckMenu();
        }

        /// <summary>
        /// HwndSource.FromVisual returns null when the control is not hosted in a window; in that
        /// case m_rootElement stays null and no shortcuts are registered.
        /// </summary>
        void MaterialArea_Loaded(object sender, RoutedEventArgs e)
        {
            var wndHost = (HwndSource.FromVisual(this) as HwndSource);
            if (wndHost != null)
            {
                if (wndHost.RootVisual as UIElement != null)
                {
                    m_rootElement = wndHost.RootVisual as UIElement;
                    this.OnIsShortKeyabledChanged();
                }
            }
        }

        /// <summary>
        /// Return is marked handled and sent to OnPreview with a null sender. A preview opens only
        /// when exactly one item is selected. Every other key goes only through the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Return)
            {
                e.Handled = true;
                this.OnPreview(null, e);
                return;
            }
        }

        /// <summary>
        /// Always adds the command binding, then up to two gestures: key1 without modifiers and
        /// key2 with modifierkey, each skipped when it is Key.None. For example, the delete
        /// registration passes Delete and None, so only the plain Delete key is bound.
        /// </summary>
        void registshortkey(RoutedCommand routedcommand, ExecutedRoutedEventHandler handler, Key key1, Key key2, ModifierKeys modifierkey)
        {
            m_rootElement.CommandBindings.Add(new CommandBinding(routedcommand, handler));
            if (key1 != Key.None)
            {
                m_rootElement.InputBindings.Add(new InputBinding(routedcommand, new KeyGesture(key1)));
            }
            if (key2 != Key.None)
            {
                m_rootElement.InputBindings.Add(new InputBinding(routedcommand, new KeyGesture(key2, modifierkey)));
            }
        }

  

        /// <summary>
        /// Binds Ctrl+R to OnRRotate, Ctrl+L to OnLRotate and Delete to OnDelete on the window
        /// root. Preview is not bound here; Return reaches it through OnKeyDown.
        /// </summary>
        private void OnIsShortKeyabledChanged()
        {
         

            registshortkey(m_rRotateRoutedCommand, OnRRotate, Key.None, Key.R, ModifierKeys.Control);
            registshortkey(m_lRotateRoutedCommand, OnLRotate, Key.None, Key.L, ModifierKeys.Control);
            registshortkey(m_deleteRoutedCommand, OnDelete, Key.Delete, Key.None, ModifierKeys.None);
            
        }

        /// <summary>
        /// Each shortcut handler fills a new MenuStatusArgs through the same check the context menu
        /// uses. A shortcut therefore acts only when the matching menu entry would be enabled,
        /// because that check only ever sets flags to true.
        /// </summary>
        private void OnPreview(object sender, RoutedEventArgs e)
        {
            MenuStatusArgs args = new MenuStatusArgs();
            CheckMenuStatusAccordingItem(this, args);
            if (args.PreviewEnable)
            {             
                MenuPreview_Click(sender, e);
            }
        }

        /// <summary>
        /// Gated on RotateEnable, which is true when any selected item is a still picture; the
        /// action is MenuRotate90_Click.
        /// </summary>
        private void OnLRotate(object sender, RoutedEventArgs e)
        {
            MenuStatusArgs args = new MenuStatusArgs();
            CheckMenuStatusAccordingItem(this, args);
            if (args.RotateEnable)
            {
                MenuRotate90_Click(sender, e);
            }

        }

        /// <summary>
        /// Also gated on RotateEnable, not RotateMinusEnable (both are set together); the action is
        /// MenuRotateMinus90_Click.
        /// </summary>
        private void OnRRotate(object sender, RoutedEventArgs e)
        {
            MenuStatusArgs args = new MenuStatusArgs();
            CheckMenuStatusAccordingItem(this, args);
            if (args.RotateEnable)
            {               
                MenuRotateMinus90_Click(sender, e);
            }

        }

        /// <summary>
        /// Gated on DeleteMaterialEnable, so a selection made only of EXTEND_ON animations is not
        /// deleted.
        /// </summary>
        private void OnDelete(object sender, RoutedEventArgs e)
        {
            MenuStatusArgs args = new MenuStatusArgs();
            CheckMenuStatusAccordingItem(this, args);
            if (args.DeleteMaterialEnable)
            {                
                this.MenuDelete_Click(sender, e);
            }
        }

        // Initialize the resource, such as templates and styles
        private void InitializeResources()
        {
            // The ResourceDictionary indexer yields null for a missing key, and "as" yields null
            // for a wrong type, so either case leaves the static field null without an error.
            stillPictureTemplate =
                Resources["StillPictureTemplate"] as DataTemplate;
            animationTemplate =
                Resources["AnimationTemplate"] as DataTemplate;
            animationExtendTemplate =
                Resources["AnimationExtendTemplate"] as DataTemplate;

            stillPictureStyle =
                Resources["StillPictureStyle"] as Style;
            animationHeaderStyle =
                Resources["AnimationHeaderStyle"] as Style;
            animationExpandedStyle =
                Resources["AnimationExpandedStyle"] as Style;

            pictureTemplate =
                Resources["PictureBackground"] as ControlTemplate;
            pictureTurnedTemplate =
                Resources["PictureTurnedBackground"] as ControlTemplate;      
            
        }


        #region Public fields
        /// <summary>
        /// Null whenever no add-material run is in progress.
        /// </summary>
        public AddMaterialProgress ProgressWin
        {
            get { return this.m_ProgressWin; }
        }
        /// <summary>
        /// Current values of the material collection, for material display 
        /// using in Material area
        /// </summary>
        public MaterialAdvanceCollection MaterialCollection
        {
            // Fetched from PbMaterialMgr on first use and cached. A null result is not cached, so
            // the manager is asked again on the next read.
            get
            {
                if (materialAdvanceCollection == null)
                {
                    materialAdvanceCollection = PbMaterialMgr.GetMaterialCollection(); ;
                }
                return materialAdvanceCollection;
            }
        }

        /// <summary>
        /// Readonly property, Templates that used in shell, provide
        /// material type identifier
        /// </summary>
        public static DataTemplate StillPictureTemplate
        {
            // These static getters return whatever the latest InitializeResources loaded. They are
            // null before any instance is constructed and after any instance is disposed.
            get
            {
                return stillPictureTemplate;
            }
        }
       
        public static DataTemplate AnimationTemplate
        {
            get
            {
                return animationTemplate;
            }
        }

        public static DataTemplate AnimationExtendTemplate
        {
            get
            {
                return animationExtendTemplate;
            }
        }

        /// <summary>
        /// Readonly property, styles that used in shell, provide
        /// layOut identifier
        /// </summary>
        public static Style StillPictureStyle
        {
            get
            {
                return stillPictureStyle;
            }
        }

        public static Style AnimationHeaderStyle
        {
            get
            {
                return animationHeaderStyle;
            }
        }

        public static Style AnimationExpandedStyle
        {
            get
            {
                return animationExpandedStyle;
            }
        }

        /// <summary>
        /// Material active window name
        /// </summary>
        public MaterialListView ActiveListView
        {
            // Returns the XAML MaterialList itself, so ActiveListView and MaterialList refer to
            // the same control.
            get
            {
                return MaterialList;
            }
        }

        /// <summary>
        /// The setter also writes AllowDrop on the list and the tray. PreviewMaterial,
        /// ExcuteAddMaterial and SiftFilePath set this to false around their modal windows so that
        /// drops are refused while those windows are open.
        /// </summary>
        public bool CanDragDrop
        {
            get
            {
                return this.canDragDrop;
            }
            set
            {
                this.canDragDrop = value;
                this.MaterialList.AllowDrop = value;
                this.Tray.AllowDrop = value;
            }
        }

        /// <summary>
        /// Plain CLR wrapper over ItemsCountProperty.
        /// </summary>
        public int ItemsCount
        {
            get { return (int)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }

        /// <summary>
        /// For current state whether is in the time line dialog
        /// </summary>
        public bool IsInTimeLineDialog
        {
            // Always raises PropertyChanged, even when the value does not change.
            get
            {
                return isInTimeLineDialog;
            }

            set
            {
                isInTimeLineDialog = value;

                OnPropertyChanged("IsInTimeLineDialog");

                #region adaption for time line dialog
                // True shows the expand and close menu, allows drag-out and sets TabIndex 21;
                // false hides the menu, forbids drag-out and sets TabIndex 1. OnDrag_MouseMove
                // only starts drags when this flag is true.
                if (isInTimeLineDialog)
                {
                    // Expand and Close context menu for time line dialog
                    this.extandAndCloseContenxtMenu.Visibility = Visibility.Visible;

                    // allow drag drop out
                    this.MaterialList.AllowDragOut = true;
                    this.MaterialList.TabIndex = 21;
                }
                else
                {
                    // Hide expand menu for time area
                    this.extandAndCloseContenxtMenu.Visibility = Visibility.Hidden;

                    // deny drag drop out
                    this.MaterialList.AllowDragOut = false;
                    this.MaterialList.TabIndex = 1;
                }

                // The shared item context menu gets the same flag.
                materialItemMenu.IsInTimeLineDialog = value;
                #endregion
            }
        }

        /// <summary>
        /// These are properties, not events, so assigning one replaces the previous handler instead
        /// of adding to it.
        /// </summary>
        public RoutedEventHandler PreviewOpening
        {
            get
            {
                return this.previewOpening;
            }
            set
            {
                this.previewOpening = value;
            }
        }

        public RoutedEventHandler PreviewClosed
        {
            get
            {
                return this.previewClosed;
            }
            set
            {
                this.previewClosed = value;
            }
        }

        /// <summary>
        /// Write-only; the value is passed straight to the list's Background.
        /// </summary>
        public System.Windows.Media.Brush MaterialBackground
        {
            set
            {
                this.MaterialList.Background = value;
            }
        }

        /// <summary>
        /// Message types this area listens to
        /// </summary>
        public Collection<MessagerType> Messagers
        {
            // Built once on first read with the two message types MATERIAL_EXPAND_CHANGED and
            // MATERIAL_SELECT_CHANGE; later reads return the same collection.
            get
            {
                if (this.messagers == null)
                {
                    this.messagers = new Collection<MessagerType>();
                    this.messagers.Add(MessagerType.MATERIAL_EXPAND_CHANGED);
                    this.messagers.Add(MessagerType.MATERIAL_SELECT_CHANGE);
                }
                return this.messagers;
            }
        }
        #endregion

        #region Event handler for valid click and drag in material area

        /// <summary>
        /// Prepare the drag item.
        /// Store the select item for drag operation.
        /// </summary>
        private void OnDrag_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only when all of these hold: inside the timeline dialog, context menu
            // not shown, left button down, pointer not on a scrollbar part (ScrollChrome or
            // Thumb), exactly one item selected, that item clicked, and no rubber-band selection
            // running.
            if (this.isInTimeLineDialog                           &&
                !this.materialItemMenu.MenuShown                  &&
                e.LeftButton == MouseButtonState.Pressed          &&
                !(e.OriginalSource is ScrollChrome)               &&
                !(e.OriginalSource is Thumb)                      &&
                this.MaterialList.SelectedItems != null           &&
                this.MaterialList.SelectedItems.Count == 1        &&
                this.MaterialList.IsItemClicked                   &&
                !this.adorner.IsDragSelecting
                )
            {
                this.ActiveListView.PrepareDragItem = true;

                IMaterialAdvanceBase dragItem = this.MaterialList.SelectedItem as IMaterialAdvanceBase;

                // IsItemClicked is cleared before the blocking DoDragDrop so that later mouse
                // moves from the same press do not start a second drag.
                this.MaterialList.IsItemClicked = false;

                // Any exception from the drag operation is swallowed, and the drag simply ends.
                try
                {
                    DragDrop.DoDragDrop(this.MaterialList, dragItem, DragDropEffects.All);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Event handler for material tray drag over and drop
        // Drag material from active list view to tray, allow move operation
        private void OnMaterialListDragOver(object sender, DragEventArgs e)
        {                   
            // When drops are off, this returns without setting Effects or Handled.
            if(!CanDragDrop)
            {
                return;
            }

            // A new collector is built on every DragOver from the current data. The last one is
            // kept in the field, and OnMaterialListDrop reads it.
            this.collectorBuilder = new DragDropFileCollectorBuilder(e.Data);
            this.fileCollector = this.collectorBuilder.Build();

            // Material data that is not a file drop is treated as an internal move and gets the
            // drag-item visual. Everything else is checked as files, and only the
            // PICTURE_ANIMATION type is accepted as Copy.
            if (!this.fileCollector.IsFileDrop && this.fileCollector.CheckDragDataIsMaterial())
            {
                this.ActiveListView.PrepareDragItem = true;
                e.Effects = DragDropEffects.Move;
                this.ActiveListView.PrepareDragItemBrushForItem();
                this.ActiveListView.UpdateDragItemLocation(null);
            }
            else
            {
                this.ActiveListView.PrepareDragItem = false;

                this.fileCollector.CheckDropFileType();

                // Verify whether the drag operation is valid.
                // It should be type copy and only in case CanDragDrop is true.
                if (this.CanDragDrop &&
                    DragDropFileType.PICTURE_ANIMATION == this.fileCollector.DragDropFileType)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }

            e.Handled = true;
        }

        // Drag material from windows to Material tray, allow drop operation,
        // it should be type copy
        private void OnMaterialListDrop(object sender, DragEventArgs e)
        {

            #region Verify CanDragDrop is valid
            // Nothing happens while drops are off, which matches the AllowDrop state set by
            // CanDragDrop.
            if(!CanDragDrop)
            {               
                return;
            }
            #endregion

            // Uses the collector left by the last DragOver. Only file drops of type
            // PICTURE_ANIMATION go on, so an internal material move does nothing here.
            if (this.fileCollector != null && this.fileCollector.IsFileDrop &&
                DragDropFileType.PICTURE_ANIMATION == this.fileCollector.DragDropFileType)
            {
                MaterialArrayList files = fileCollector.CollectMaterialFiles();

                // Both a null list and an empty list show the empty-folder message. In that case
                // the collector field is left as it is.
                if (files == null ||
                    (files != null && files.Count == 0))
                {

                    PbMessageBox.ShowDragEmptyFolder(Application.Current.MainWindow as IMessageBoxParent);
                    return;
                }

                // The add is queued at SystemIdle priority, so this drop handler returns before
                // the modal progress dialog opens.
                this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                            new ThreadStart(delegate
                            {

                                if (files != null)
                                {
                                    // ForegroundSetter.ActiveForeWindow is called on the main
                                    // window before the progress dialog is shown.
                                    PbCore.ForegroundSetter.ActiveForeWindow(Application.Current.MainWindow);
                                    this.ShowAddMaterialProgress(files);
                                }
                                // The stored collector is cleared only after the queued add has
                                // run.
                                this.fileCollector =  null;
                            }));
            }
        }

        /// <summary>
        /// Subscribed only while ExcuteAddMaterial's progress dialog is open. It re-enables drops
        /// and calls ActiveForeWindow on the main window.
        /// </summary>
        void Progress_ErrorExisted(object sender, EventArgs e)
        {
            PbCore.ForegroundSetter.ActiveForeWindow(Application.Current.MainWindow);
            this.CanDragDrop = true;
        }
        #endregion

        #region Methods for extend mode change and animation extend and close

        /// <summary>
        /// When the interval changes, every expanded EXTEND_OFF animation is closed with
        /// e.OldExtendMsec. The same items then go to ExtendMore, which expands them with the
        /// current PBEnvironment.AnimationExtendInterval. For example, items expanded at 5000 are
        /// closed at 5000 and reopened at the new interval.
        /// </summary>
        private void OnExtendIntervalChanged(ExtendIntervalChangedEventArgs e)
        {
            ArrayList expandedItems = new ArrayList();

            for (int i = 0; i < MaterialList.Items.Count; i++)
            {
                IAnimation animation = MaterialList.Items[i] as IAnimation;

                // Close the animation item whose extended type is 
                // extended off and is expanded
                if (animation != null &&
                    animation.AnimationExtendType == AnimationExtendType.EXTEND_OFF &&
                    animation.IsExtend)
                {
                    // Release the preview thumbnail and stop thread
                    PbMaterialMgr.CloseOneAnimation(animation, e.OldExtendMsec); 
                    // Remenber expanded item
                    expandedItems.Add(animation);
                }
            }

            // Expand animation
            if (expandedItems.Count > 0)
            {
                this.ExtendMore(expandedItems);
            }
        }

        /// <summary>
        /// Extend and close single animation item when
        /// click on the extend button 
        /// </summary>
        public void OnExtendOne(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the item, which is wrapped in a one-element list. The
            // EXTEND status expands it, and any other status closes it.
            ChangeButtonBase button = sender as ChangeButtonBase;
            if (button != null)
            {
                ArrayList items = new ArrayList();
                items.Add(button.Tag);

                if (button.ChangeStatus == ChangeStatus.EXTEND)
                {
                    this.ExtendMore(items);
                }
                else                 
                {
                    this.CloseMore(items);
                }
            }
        }

        /// <summary>
        /// Parameters may contain the animation item, note that you
        /// should judge whether it's animation and extend off type
        /// </summary>
        /// <param name="Items">Collection of items to be expanded</param>
        public void ExtendMore(IList Items)
        {
            // Makes sure the not-found error is shown at most once per call, while every item
            // whose file is missing is still removed.
            bool isExist = false;

            for (int i = 0; i < Items.Count; i++)
            {
                IAnimation animation = Items[i] as IAnimation;

                if (animation != null                                    &&
                    animation.AnimationExtendType == AnimationExtendType.EXTEND_OFF    &&
                    !animation.IsExtend
                    )
                {                    
                    // Checks the header's file on disk. If it is missing, the animation is removed
                    // from the tray instead of expanded.
                    if (!File.Exists(animation.Header.Filename))
                    {
                        if (!isExist)
                        {                          
                            //this error message box should not be handled by notification engine
                            ErrorId errid = ErrorId.ID_SRC_NOT_FOUND;
                            ErrorCase.ShowErrorMessage(errid);
                            
                            isExist = true;
                        }
                        PbMaterialMgr.RemoveMaterial(animation.Header);
                    }
                    else if (PbMaterialMgr.IsBeyondThumbnailMax(animation))
                    {
                        PbMessageBox.ShowThumbnailMaxInfo(Application.Current.MainWindow as IMessageBoxParent);
                        break;
                    }
                    else
                    {
                        PbMaterialMgr.ExtendOneAnimation(animation, PBEnvironment.AnimationExtendInterval);
                    }
                }
            }

            // Notify engine that the material has changed
            MessagerManager.MaterialExpandChanged(this, MaterialExpandChangedType.EXPAND);
        }

        /// <summary>
        /// Non-animation items are ignored. An expanded EXTEND_OFF animation is closed directly.
        /// For an EXTEND_ON item the close is applied to its Header, so selecting any such item
        /// collapses the animation it belongs to.
        /// </summary>
        public void CloseMore(IList Items)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                IAnimation animation = Items[i] as IAnimation;
                // If the type is animation,
                // just close it
                if (animation != null)
                {
                    if (animation.AnimationExtendType == AnimationExtendType.EXTEND_OFF &&
                        animation.IsExtend)
                    {
                        PbMaterialMgr.CloseOneAnimation(animation, PBEnvironment.AnimationExtendInterval);
                    }
                    // If the type is extend on type,
                    // close its header animation
                    else if (AnimationExtendType.EXTEND_ON ==
                        animation.AnimationExtendType && animation.Header.IsExtend)
                    {
                        PbMaterialMgr.CloseOneAnimation(animation.Header, PBEnvironment.AnimationExtendInterval);
                    }
                }
            }

            // Notify engine that the material has changed
            MessagerManager.MaterialExpandChanged(this, MaterialExpandChangedType.CLOSE);
        }

        /// <summary>
        /// Extend all items in material tray
        /// </summary>
        private void OnExtendAll(object sender, RoutedEventArgs e)
        {
            // Copies all items into a separate list, so ExtendMore walks a snapshot and not the
            // live Items. ExtendMore skips anything that is not an unexpanded EXTEND_OFF
            // animation.
            ArrayList expandedItems = new ArrayList();
            for (int i = 0; i < MaterialList.Items.Count; i++)
            {
                expandedItems.Add(MaterialList.Items[i]);
            }

            this.ExtendMore(expandedItems);
        }

        public void OnCloseAll(object sender, RoutedEventArgs e)
        {
            // Uses a snapshot of all items, as OnExtendAll does. CloseMore ignores items that are
            // neither expanded EXTEND_OFF animations nor EXTEND_ON items with an expanded header.
            ArrayList closedItems = new ArrayList();
            for (int i = 0; i < MaterialList.Items.Count; i++)
            {
                closedItems.Add(MaterialList.Items[i]);
            }

            this.CloseMore(closedItems);
        }
        #endregion


        #region Event handler for preview
        private void MaterialList_ContainerItemMouseDoubleClicked(object sender, ContainerItemMouseDoubleClickEventArgs e)
        {
            // The hard cast requires the source item to be an ActiveListItem. Its DataItem is
            // previewed, and PreviewMaterial does nothing visible when DataItem is not a material.
            IMaterialAdvanceBase material = ((ActiveListItem)e.SourceItem).DataItem as IMaterialAdvanceBase;
            PreviewMaterial(material);         
        }
        #endregion

        #region Event handler for material context menu

        private void MaterialList_ContainerItemLoaded(object sender, RoutedEventArgs e)
        {
            // Every loaded container gets the same shared menu instance and a DecideMenu handler.
            MaterialListViewItem item = sender as MaterialListViewItem;

            // Add context menu and event handler 
            if (item != null)
            {
                item.ContextMenu = this.materialItemMenu as MaterialSingleContextMenu;
                item.ContextMenuOpening +=
                    new ContextMenuEventHandler(this.DecideMenu);
            }
        }

        /// <summary>
        /// Marking the opening as handled stops the menu from appearing when nothing is selected.
        /// </summary>
        private void DecideMenu(object sender, ContextMenuEventArgs e)
        {
            // If no selected item, no context menu
            if (this.MaterialList.SelectedItems.Count <= 0)
            {
                e.Handled = true;
            }
           
        }

        /// <summary>
        /// Each menu event maps to one handler here. CheckMenuStatus lets the menu ask
        /// CheckMenuStatusAccordingItem which entries to enable.
        /// </summary>
        private void RegisterItemMenuEventHandler()
        {
            //control the singleitemmenu
            this.materialItemMenu.Preview += new RoutedEventHandler(MenuPreview_Click);
            this.materialItemMenu.ExtendMore += new RoutedEventHandler(MenuExtendMore_Click);
            this.materialItemMenu.CloseMore += new RoutedEventHandler(MenuCloseMore_Click);
            this.materialItemMenu.OneSecond += new RoutedEventHandler(OneSec_Click);
            this.materialItemMenu.FiveSecond += new RoutedEventHandler(FiveSec_Click);
            this.materialItemMenu.TenSecond += new RoutedEventHandler(TenSec_Click);
            this.materialItemMenu.OneMinute += new RoutedEventHandler(OneMin_Click);
            this.materialItemMenu.FiveMinute += new RoutedEventHandler(FiveMin_Click);
            this.materialItemMenu.Rotate90 += new RoutedEventHandler(MenuRotate90_Click);
            this.materialItemMenu.RotateMinus90 += new RoutedEventHandler(MenuRotateMinus90_Click);
            this.materialItemMenu.DeleteMaterial += new RoutedEventHandler(MenuDelete_Click);
            this.materialItemMenu.CheckMenuStatus += new RoutedEventHandler(CheckMenuStatusAccordingItem);
        }

        /// <summary>
        /// Mirrors the registration. Removal works because delegates for the same target and method
        /// compare equal.
        /// </summary>
        private void UnregisterItemMenuEventHandler()
        {
            //control the singleitemmenu
            this.materialItemMenu.Preview -= new RoutedEventHandler(MenuPreview_Click);
            this.materialItemMenu.ExtendMore -= new RoutedEventHandler(MenuExtendMore_Click);
            this.materialItemMenu.CloseMore -= new RoutedEventHandler(MenuCloseMore_Click);
            this.materialItemMenu.OneSecond -= new RoutedEventHandler(OneSec_Click);
            this.materialItemMenu.FiveSecond -= new RoutedEventHandler(FiveSec_Click);
            this.materialItemMenu.TenSecond -= new RoutedEventHandler(TenSec_Click);
            this.materialItemMenu.OneMinute -= new RoutedEventHandler(OneMin_Click);
            this.materialItemMenu.FiveMinute -= new RoutedEventHandler(FiveMin_Click);
            this.materialItemMenu.Rotate90 -= new RoutedEventHandler(MenuRotate90_Click);
            this.materialItemMenu.RotateMinus90 -= new RoutedEventHandler(MenuRotateMinus90_Click);
            this.materialItemMenu.DeleteMaterial -= new RoutedEventHandler(MenuDelete_Click);
            this.materialItemMenu.CheckMenuStatus -= new RoutedEventHandler(CheckMenuStatusAccordingItem);
        }
        #endregion

        #region Handle events for material context menu
        /// <summary>
        /// SelectedItem is the first selected item, so with several items selected the first one is
        /// previewed.
        /// </summary>
        private void MenuPreview_Click(object sender, RoutedEventArgs e)
        {
            // Note that, only one item can be previewed at one time
            IMaterialAdvanceBase material = this.MaterialList.SelectedItem as IMaterialAdvanceBase;
            PreviewMaterial(material);
        }

        /// <summary>
        /// Drops are disabled for the whole call and re-enabled at the end, even when material is
        /// null and no window opens. Animations open at their StartPoint and still pictures at 0,
        /// and SetCurrentPlayMaterial always runs before the window is created.
        /// </summary>
        private void PreviewMaterial(IMaterialAdvanceBase material)
        {
            this.CanDragDrop = false;

            if (material != null)
            {
                //tell core where to stop
                if (material is IAnimation)
                {
                    //set current play material by this thumbnail
                    PbMaterialMgr.SetCurrentPlayMaterial(material);
                    this.previewWindow =
                        PreviewControlManager.CreateMaterialPreview(((IAnimation)material).StartPoint);
                }
                else
                {
                    PbMaterialMgr.SetCurrentPlayMaterial(material);
                    //if selected an still picture ,stop point is set to 0
                    this.previewWindow = PreviewControlManager.CreateMaterialPreview(0);
                }
                previewWindow.Owner = Application.Current.MainWindow;
                if (this.PreviewOpening != null)
                {
                    this.PreviewOpening(this, new RoutedEventArgs());
                }

                // ShowDialog blocks until the preview closes, so the lines after it run on close.
                this.previewWindow.ShowDialog();


                // Notify engine that the material has selected changed
                if (this.previewWindow != null)
                {
                    // Locate select item into visible view port
                    // Note that the selected item is from container not from MaterialList
                    ListViewItem item = this.ActiveListView.ItemContainerGenerator.ContainerFromItem(this.previewWindow.Material) as System.Windows.Controls.ListViewItem;
                    if (null != item)
                    {
                        item.IsSelected = true;
                        item.Focus();
                        this.ActiveListView.ScrollIntoView(item);
                    }

                    this.previewWindow = null;
                    //wpf的object会被自动销毁,所以不需要管可以自动销毁
               }

                // Invoked after the selection is restored, and only when a material was previewed.
                if (this.PreviewClosed != null)
                {
                    this.PreviewClosed(this, new RoutedEventArgs());
                }

            }
            this.CanDragDrop = true;
        }

        /// <summary>
        /// ExtendMore already sends EXPAND, so this adds a second message of type ONE_ITEM_EXPAND,
        /// with the menu as sender.
        /// </summary>
        private void MenuExtendMore_Click(object sender, RoutedEventArgs e)
        {
            ExtendMore(this.ActiveListView.SelectedItems);

            MessagerManager.MaterialExpandChanged(sender, MaterialExpandChangedType.ONE_ITEM_EXPAND);
        }

        private void MenuCloseMore_Click(object sender, RoutedEventArgs e)
        {
            // CloseMore sends CLOSE first, and then this sends ONE_ITEM_EXPAND, the same type the
            // extend menu uses.
            CloseMore(this.ActiveListView.SelectedItems);

            MessagerManager.MaterialExpandChanged(sender, MaterialExpandChangedType.ONE_ITEM_EXPAND);
        }

        // Set extend interval from 1 sec to 5 mins
        private void OneSec_Click(object sender, RoutedEventArgs e)
        {
            // 1 * 1000 = 1000 is passed on. The other handlers send 5000, 10000, 60000 and 300000.
            PbMaterialMgr.SetExtendInternal(ONE * ONE_THOUSAND);
        }
        private void FiveSec_Click(object sender, RoutedEventArgs e)
        {
            PbMaterialMgr.SetExtendInternal(FIVE * ONE_THOUSAND);
        }
        private void TenSec_Click(object sender, RoutedEventArgs e)
        {
            PbMaterialMgr.SetExtendInternal(TEN * ONE_THOUSAND);
        }
        private void OneMin_Click(object sender, RoutedEventArgs e)
        {
            PbMaterialMgr.SetExtendInternal(SIXTY * ONE_THOUSAND);
        }
        private void FiveMin_Click(object sender, RoutedEventArgs e)
        {
            PbMaterialMgr.SetExtendInternal(THREE_HUNDRED * ONE_THOUSAND);
        }

        // Rotate 90 degree
        private void MenuRotate90_Click(object sender, RoutedEventArgs e)
        {
            // Only still pictures are passed to TurnLeft; animations in the selection are skipped.
            for (int i = 0; i < MaterialList.SelectedItems.Count; i++)
            {
                IStillPicture av = MaterialList.SelectedItems[i] as IStillPicture;
                if (av != null)
                {
                    PbMaterialMgr.TurnLeft(av);
                }
            }
            // The project is marked changed whenever anything is selected, even if no still
            // picture was among the items.
            if (MaterialList.SelectedItems.Count > 0)
            {
                //rotate makes project changed
                PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));
            }
        }

        // Rotate minus 90 degree
        private void MenuRotateMinus90_Click(object sender, RoutedEventArgs e)
        {
            // Only still pictures are passed to TrunRight; animations are skipped.
            for (int i = 0; i < MaterialList.SelectedItems.Count; i++)
            {
                IStillPicture av = MaterialList.SelectedItems[i] as IStillPicture;
                if (av != null)
                {
                    PbMaterialMgr.TrunRight(av);
                }
            }
            // As with the other rotation, any non-empty selection marks the project changed.
            if (MaterialList.SelectedItems.Count > 0)
            {
                //rotate makes project changed
                PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));
            }
        }

        // Delete material, remove it from material tray
        private void MenuDelete_Click(object sender, RoutedEventArgs e)
        {
            // If no item selected, exit
            if (  0 < MaterialList.SelectedItems.Count)
            {
                // If item is in timeline, forbid deleting
                Collection<object> removedItems = new Collection<object>();
                // Items to remove are collected first, so removal does not happen while
                // SelectedItems is being walked. EXTEND_ON animations are left out.
                for (int i = 0; i < MaterialList.SelectedItems.Count; i ++)
                {
                    IAnimation anim = MaterialList.SelectedItems[i] as IAnimation;
                    if (anim == null
                        || AnimationExtendType.EXTEND_ON != anim.AnimationExtendType)
                    {
                        removedItems.Add(MaterialList.SelectedItems[i]);
                    }
                }

                foreach (object obj in removedItems)
                {
                    MaterialAdvanceBase material = obj as MaterialAdvanceBase;
                    PbMaterialMgr.RemoveMaterial(material);
                }

                // The delete message and the project-changed flag are sent only when at least one
                // item was removed.
                if (removedItems != null && removedItems.Count > 0)
                {
                    MessagerManager.MaterialExpandChanged(this, PbAreas.MaterialExpandChangedType.DELETE);

                    // Notify engine that project has been changed
                    PbProjectMgr.SetProjectChanged(PbCore.WindowHandleGetter.GetWindowHandle(Application.Current.MainWindow));
                }
            }
        }
        #endregion

        #region Decide menu state according to the menu item
        /// <summary>
        /// Only a MenuStatusArgs argument is acted on, and flags are only ever set to true.
        /// Example: one still picture plus one unexpanded EXTEND_OFF animation gives Preview false
        /// (two items), Rotate true, ExtendMore true, CloseMore false (the first animation is not
        /// expanded) and Delete true.
        /// </summary>
        private void CheckMenuStatusAccordingItem(object sender, RoutedEventArgs e)
        {
            MenuStatusArgs menuStatus = e as MenuStatusArgs; 

            if (menuStatus != null)
            {
                #region Decide status according item
                // If only one item is selected
                if (this.MaterialList.SelectedItems.Count == 1)
                {
                    menuStatus.PreviewEnable = true;
                }

                // If is image
                if (this.HasImageItemSelected())
                {
                    menuStatus.RotateEnable = true;
                    menuStatus.RotateMinusEnable = true;
                }

                // If is video
                // Whether has video non-expanded
                if (this.HasUnExpandedVideo())
                {
                    menuStatus.ExtendMoreMenuEnable = true;
                }
                // Whether has video expanded
                if (this.HasExpandedVideo())
                {
                    menuStatus.CloseMoreMenuEnable = true;
                }

                // Whether hasunexpanded video
                if (this.HasUnExpandedVideo())
                {
                    menuStatus.MenuExtendShowEnable = true;
                }

                // If has image or unextended video 
                if (this.DeleteMenuEnable())
                {
                    menuStatus.DeleteMaterialEnable = true;
                }
                #endregion
            }
        }
        /// <summary>
        /// Verify whether animation whose extend type is extend off
        /// but is not expanded
        /// </summary>
        /// <returns>Result</returns>
        private bool HasUnExpandedVideo()
        {
            // True as soon as any selected EXTEND_OFF animation is not expanded; still pictures
            // and EXTEND_ON items never count.
            bool result = false;

            // If item not expanded, turn on the extend menu,
            // If item expanded menu is not changed because it is false by
            // default
            for (int i = 0; i < this.MaterialList.SelectedItems.Count; i++)
            {
                IAnimation av = this.MaterialList.SelectedItems[i] as IAnimation;
                if (av != null 
                    && !av.IsExtend 
                    && av.AnimationExtendType == AnimationExtendType.EXTEND_OFF)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        private bool HasExpandedVideo()
        {
            // Only the first selected animation is examined. For a selection of an unexpanded
            // animation followed by an expanded one, the loop breaks on the first and returns
            // false.
            bool result = false;

            // The first selected animation decides
            // whether this menu item is enabled
            for (int i = 0; i < this.MaterialList.SelectedItems.Count; i++)
            {
                IAnimation av = this.MaterialList.SelectedItems[i] as IAnimation;
                if (av != null)
                {
                    if (
                        av.AnimationExtendType == AnimationExtendType.EXTEND_ON
                        || (av.AnimationExtendType == AnimationExtendType.EXTEND_OFF
                        && av.IsExtend
                        )
                       )
                    {
                        result = true;
                    }
                    break;
                }
            }

            return result;
        }

        private bool HasImageItemSelected()
        {
            // True when any selected item is a still picture.
            bool result = false;

            for (int i = 0; i < this.MaterialList.SelectedItems.Count; i++)
            {
                IStillPicture av = this.MaterialList.SelectedItems[i] as IStillPicture;
                if (av != null)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Judge whether delete menu item is enabled
        /// If item is un-expanded anim or still picture, delete enabled,
        /// Else not enabled
        /// </summary>
        /// <returns>Status of delete menu item</returns>
        private bool DeleteMenuEnable()
        {
            // True for any selected still picture, and for any EXTEND_OFF animation whether or not
            // it is expanded. Only a selection of EXTEND_ON animations or other types gives false.
            bool result = false;

            for (int i = 0; i < this.MaterialList.SelectedItems.Count; i++)
            {
                IMaterialAdvanceBase item = 
                    this.MaterialList.SelectedItems[i] as IMaterialAdvanceBase;

                if (item is IStillPicture)
                {
                    result = true;
                    break;
                }
                // If animation has not expanded
                // Not in timeline
                IAnimation anim = item as IAnimation;
                if (anim != null
                    && anim.AnimationExtendType == AnimationExtendType.EXTEND_OFF
                )
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
        #endregion




        #region Private Methods
        /// <summary>
        /// filter wrong path and repeated path
        /// </summary>
        /// <param name="files">file path</param>
        /// <returns></returns>
        private MaterialArrayList SiftFilePath(MaterialArrayList files)
        {
            // Keeps each path that is not yet in the collection. Paths repeated inside files
            // itself are all kept. For example, three paths with one already in the tray return
            // two paths and show one message.
            bool isExist = false;

            MaterialArrayList realFiles = new MaterialArrayList();
            foreach (string file in files)
            {
                if (!MaterialCollection.CheckMaterialExist(file))
                {
                    realFiles.Add(file);
                }
                else
                {
                    isExist = true;
                }
            }

            // The message is shown at most once, and only while drops are enabled. Drops are off
            // while it is shown.
            if (isExist && CanDragDrop)
            {
                this.CanDragDrop = false;

                PbMessageBox.ShowAllMaterialInTrayInfo(Application.Current.MainWindow as IMessageBoxParent);

                this.CanDragDrop = true;
            }

            return realFiles;
        }

        /// <summary>
        /// Extend All needs at least one unexpanded animation: AnimationCount 3 with
        /// ExpandAnimationCount 1 enables it, and 3 with 3 disables it. Close All needs at least
        /// one expanded animation.
        /// </summary>
        private void CheckMenu()
        {
            //The menu item extend all
            if (MaterialCollection.AnimationCount > 0
                &&
                MaterialCollection.AnimationCount > MaterialCollection.ExpandAnimationCount)
            {
                this.menuExtendAll.IsEnabled = true;
            }
            else
            {
                this.menuExtendAll.IsEnabled = false;
            }

            //The menu item close all
            if (MaterialCollection.ExpandAnimationCount > 0)
            {
                this.menuCloseAll.IsEnabled = true;
            }
            else
            {
                this.menuCloseAll.IsEnabled = false;
            }
        }

        private void ExcuteAddMaterial(MaterialArrayList fileNames, bool isExchange)
        {
            #region filter wrong path and repeated path
            MaterialArrayList realFiles = SiftFilePath(fileNames);

            // When nothing is left after filtering, the method returns without a progress window
            // or a notification.
            if (realFiles.Count <= 0)
            {
                return;
            }

            #endregion
            
            // A call made while the progress dialog is open, for example a drop from inside its
            // modal loop, passes the list to that window's AddMaterial and returns.
            if (this.m_ProgressWin != null)
            {
                this.m_ProgressWin.AddMaterial(fileNames);
                return;
            }

            // The main window's handle is passed to the progress window, which is owned by and
            // centred on the main window.
            WindowInteropHelper intPtr = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow);
            this.m_ProgressWin = new AddMaterialProgress(realFiles, intPtr.Handle, this);
            this.m_ProgressWin.ErrorExisted += new OnErrorExit(this.Progress_ErrorExisted);
            this.m_ProgressWin.Owner = Application.Current.MainWindow;
            this.m_ProgressWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until adding finishes, and drops stay disabled until then.
            this.CanDragDrop = false;
            this.m_ProgressWin.ShowDialog();
            this.CanDragDrop = true;

            // The error handler is detached once the dialog has closed.
            this.m_ProgressWin.ErrorExisted -= new OnErrorExit(this.Progress_ErrorExisted);

            //when the project change and to add marerial from pli error
            //so in the method of the change menu, then it will call the ExcuteAddMaterial, but at PbProjectMgr
            //not worked over, the new material will lost
            if (!PbProjectMgr.IsExecuteQuitCommand)
            {
                // SetFirstItemSelected runs directly on the UI thread and through
                // Dispatcher.Invoke at Send priority from any other thread.
                if (this.Dispatcher.CheckAccess())
                {
                    SetFirstItemSelected(null, null);
                }
                else
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler(this.SetFirstItemSelected));
                }
            }

            // The window is disposed and the field cleared, so the next add creates a new window.
            this.m_ProgressWin.Dispose();
            this.m_ProgressWin.Owner = null;
            this.m_ProgressWin = null;

            // The INIT message is sent after every add that reached the progress window.
            MessagerManager.MaterialExpandChanged(this, MaterialExpandChangedType.INIT);
        }

        /// <summary>
        /// Goes through path filtering and the modal progress window, with isExchange always set to
        /// false.
        /// </summary>
        public void ShowAddMaterialProgress(MaterialArrayList fileNames)
        {
            this.ExcuteAddMaterial(fileNames, false);
        }

        /// <summary>
        /// Set the first item to be selected only if 
        /// no item is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetFirstItemSelected(object sender, EventArgs args)
        {
            // Selects and focuses index 0 only when the list has items and nothing is selected.
            if (this.MaterialList.Items != null
            && this.MaterialList.Items.Count > 0
           && this.MaterialList.SelectedItems.Count == 0)
            {
                this.MaterialList.SelectedIndex = 0;
                //ensure to get thumbnail of the first item
                ListViewItem container =
                    this.ActiveListView.ItemContainerGenerator.ContainerFromItem(this.MaterialList.Items[0]) as System.Windows.Controls.ListViewItem;
                // ContainerFromItem returns null when item 0 has not been generated yet, so the
                // container is used only when it exists.
                if (container != null)
                {
                    container.IsSelected = true;
                    //focus the mouse to 1st item
                    container.Focus();
                }
            }

            //ensure to get thumbnail for the first item
            Poolbar.EngineFacade.EngineFacade facade = PbFacadeManager.CreateFacade();
            // Runs whatever the selection state: every still picture in the collection with no
            // ImageSource gets an ObtainImage request, not only the first item.
            foreach (IMaterialAdvanceBase item in MaterialCollection)
            {
                if (item.ImageSource == null)
                {
                    IStillPicture tmp = item as IStillPicture;
                    if (tmp != null)
                    {
                        facade.ObtainImage(tmp.Material, 0);
                    }
                }
            }
        }

        public void SetDefaultItem()
        {
            // Same first-item selection as SetFirstItemSelected, without focusing and without
            // requesting thumbnails.
            if (this.MaterialList.Items != null
            && this.MaterialList.Items.Count > 0
            && this.MaterialList.SelectedItems.Count == 0)
            {
                //select the 1st item
                this.MaterialList.SelectedIndex = 0;
                ListViewItem container =
                 this.ActiveListView.ItemContainerGenerator.ContainerFromItem(this.MaterialList.Items[0]) as System.Windows.Controls.ListViewItem;
                //highlight
                if (container != null)
                {
                    container.IsSelected = true;
                }
            }
        }
        #endregion

        #region Event handler for adorner
        /// Handlers for the adorner actions
        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            // Acts only when the sender is a Panel. It records the start point relative to that
            // panel for rubber-band selection, gives the adorner the list's inner scroll, and
            // focuses the panel.
            Panel itemsPanel = null;
            if (sender is Panel)
            {
                itemsPanel = sender as Panel;
                this.adorner.SetStartPoint(e.GetPosition(itemsPanel));
                this.adorner.SetScrollBar(this.MaterialList.InnerScroll); // Get scroll bar of material list
                itemsPanel.Focus();
            }
        }

        private void OnItemContainerLoaded(object sender, EventArgs e)
        {
            // Creates a new adorner each time a panel loads, replacing the field. Without an
            // adorner layer the adorner exists but is never added, and its rectangle starts
            // hidden.
            System.Windows.Controls.Panel panel = sender as Panel;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(panel);

            adorner = new ListViewAdorner(panel);
            adorner.IsHitTestVisible = true;
            if (layer != null)
            {
                layer.Add(adorner);
            }
            this.adorner.Rectangle.Visibility = Visibility.Hidden;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The adorner captures the mouse, so selection tracking continues when the pointer
            // leaves the panel.
            this.adorner.CaptureMouse();
            this.adorner.StartSelection();
        }

        /// <summary>
        /// Leaving the tray or dropping onto it releases the list's drag visual.
        /// </summary>
        private void OnDragLeaveTray(object sender, DragEventArgs e)
        {
            this.MaterialList.ReleaseDragItem();
        }

        private void OnDropTray(object sender, DragEventArgs e)
        {
            this.MaterialList.ReleaseDragItem();
        }
        #endregion 

        #region coontact singleton
        /// <summary>
        /// Undoes the constructor's manager, messager, menu and list subscriptions, then calls
        /// Dispose.
        /// </summary>
        public void UnIntialize()
        {
            PbMaterialMgr.UnRegisteExtendIntervalChanged(OnExtendIntervalChanged);

            MessagerManager.UnRegisteMessager(this);

            UnregisterItemMenuEventHandler();

            // Setting menu event handler
            MaterialList.ContainerItemMouseDoubleClicked -=
                this.MaterialList_ContainerItemMouseDoubleClicked;

            // Add event handler for the material items
            MaterialList.ContainerItemLoaded -=
                this.MaterialList_ContainerItemLoaded;

            Dispose();
        }
        #endregion

        #region IMaterialSelectChangeMessager

        public IMaterialAdvanceBase FindMaterialItem(MaterialArrayList materialList)
        {
            // Only the first entry of materialList is used, and it is looked up as a string path
            // in the collection.
            IMaterialAdvanceBase rtnVal = MaterialCollection.FindMaterial(materialList[0] as string);
            return rtnVal;           
        }

        public void OnMaterialSelectedChanged()
        {
        }

        #endregion
        #region INotifyPropertyChanged 成员
        //每次属性发生改变，要求涉及UI控件刷新界面时就使用该方法，格式照搬即可
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized add and remove lock on this instance while the delegate in dd is
            // combined or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.dd += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.dd -= value;
            }
        }
        //每次属性发生改变，要求涉及UI控件刷新界面时就使用该方法，格式照搬即可
        private void OnPropertyChanged(string propertyName)
        {
            // Raises the event for the given name when dd has at least one subscriber.
            if (this.dd != null)
            {
                dd(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IMaterialExpandChangedMessager

        /// <summary>
        /// Expand changes refresh the Extend All and Close All enablement.
        /// </summary>
        public void OnMaterialExpandChanged(object sender, MessageEventArgs e)
        {
            CheckMenu();
        }

        #endregion


        #region IMaterialChangedMessager

        /// <summary>
        /// Material changes trigger the same menu refresh.
        /// </summary>
        public void OnMaterialChanged(object sender, MessageEventArgs e)
        {
            CheckMenu();
        }

        #endregion

        #region IDisposable 成员

        public void Dispose()
        {
            // The manager is unbound from the list before ItemsSource is cleared. Clearing the
            // static fields affects every instance that reads the shared templates and styles.
            PbMaterialMgr.BindingItemsControl(null);
            this.MaterialList.ItemsSource = null;

            stillPictureTemplate = null;
            animationTemplate = null;
            animationExtendTemplate = null;

            stillPictureStyle = null;
            animationHeaderStyle = null;
            animationExpandedStyle = null;

            pictureTemplate = null;
            pictureTurnedTemplate = null;            
        }
        #endregion
    }
    #endregion

}
