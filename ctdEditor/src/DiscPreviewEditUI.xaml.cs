/*
 * Hosts an editable disc preview: a preview page and a menu tree, each shown in its own navigation
 * area and linked by a mediator built in the constructor. Most ITemujinDiscPreview calls are
 * forwarded to the page behind a null guard. Initialize must run before the window closes or the
 * font button is clicked, because both use the base UI it stores. The window also cycles Tab focus
 * between the tree, OK and Help, and passes clicks outside an active title edit to its processor
 * before moving focus to the preview area.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Bravenia.Logic.TemujinApp;
using Bravenia.UI.Base.PreviewInlineEdit;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
namespace Bravenia.UI.Base
{
    public partial class DiscPreviewEditUI : Window, ITemujinDiscPreview, IDiscPreviewNavigate
    {
        /// <summary>
        /// Resource key for the window title; OnLoaded keeps the existing title when the lookup
        /// gives null or an empty string.
        /// </summary>
        private const string D_EDIT_STR_1 = "D_EDIT_STR_1";


        private StringLoader strLoader = new StringLoader();
        /// <summary>
        /// Read through IsStartByEditUI when the constructor creates the page; field initializers
        /// run before the constructor body, so the page always receives true.
        /// </summary>
        private bool m_isStartByEditUI = true;

        private TitleEditCommandProcesser       m_titleEditCommandProcesser;            // This field is used within drive preview dialog.
        private DiscTitleEditCommandProcesser   m_discTitleEditCommandProcesser;        // This field is used within drive preview dialog.

        /// <summary>
        /// The page and tree must exist before the mediator, which takes both; the
        /// EnableDialogChanged subscription made here is removed in OnClosed.
        /// </summary>
        public DiscPreviewEditUI()
        {
            InitializeComponent();

            discPreviewPage = new DiscPreviewPage(IsStartByEditUI);
            discPreviewMenuTree = new DiscPreviewMenuTree();
            discPreviewMediator = new DiscPreviewMediator(discPreviewPage, discPreviewMenuTree);
            TemujinBaseUI.GetMainUI().EnableDialogChanged +=
                new EnableDialogChangedEventHandler(EnableDialog);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Position handling is keyed by project and screen; OnClosing saves under the same
            // keys, so the two calls must stay in step.
            WindowPositionManager.SourceInitialized(this, PelvovanProject.CTDE,
                                                    TemujinModule.Screen_Preview, 
                                                    WindowStartupLocation.CenterOwner);
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// While the main UI disables dialogs, the StopMouseEventRectangle overlay is made visible
        /// and the wait cursor is set; enabling collapses the overlay and restores the arrow
        /// cursor.
        /// </summary>
        private void EnableDialog(object obj, bool isDialogEnable)
        {
            if (isDialogEnable == true)
            {
                StopMouseEventRectangle.Visibility = Visibility.Collapsed;
                Cursor = Cursors.Arrow;
            }
            else
            {
                StopMouseEventRectangle.Visibility = Visibility.Visible;
                Cursor = Cursors.Wait;
            }
        }

        /// <summary>
        /// Bindings are set before the page is made editable, refreshed with Update(true) and shown
        /// in its frame, and before the tree is shown.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            string titleStr = strLoader.GetString(D_EDIT_STR_1);
            if (string.IsNullOrEmpty(titleStr) == false)
            {
                Title = titleStr;
            }

            if (discPreviewMediator != null)
            {
                discPreviewMediator.SetBindings();
            }
            discPreviewPage.Editable = true;
            discPreviewPage.Update(true);
            discPreviewArea.Navigate(discPreviewPage);
            discPreviewMenuTreeArea.Navigate(discPreviewMenuTree);
        }
    

        /// <summary>
        /// Reads give null and writes are dropped while there is no page.
        /// </summary>
        public Logic.DiscPreview.DiscPreviewMenuFolder CurMenuFolder
        {
            get
            {
                if (discPreviewPage == null)
                {
                    return null;
                }
                return discPreviewPage.CurMenuFolder;
            }
            set
            {
                if (discPreviewPage == null)
                {
                    return;
                }
                discPreviewPage.CurMenuFolder = value;
            }
        }

        /// <summary>
        /// m_TemujinBaseUI is set only by Initialize, so closing the window before Initialize has
        /// run throws here. The closing arguments are visible through mye only while focus moves to
        /// the preview area, and are reset to null right after.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_TemujinBaseUI.mye = e ;
            discPreviewArea.Focus();
            m_TemujinBaseUI.mye = null;


            // The position is saved and the mediator's bindings are removed, undoing what
            // OnSourceInitialized and OnLoaded set up.
            WindowPositionManager.Save(this, PelvovanProject.CTDE,
                                       TemujinModule.Screen_Preview);

            if (discPreviewMediator != null)
            {
                discPreviewMediator.RemoveBindings();
            }
        }

        #region - ITemujinDiscPreview -


        
        private TemujinApp                 m_TemujinApp = null;
        private TemujinBaseUI              m_TemujinBaseUI = null;
        private DiscPreviewPage            discPreviewPage = null;
        private DiscPreviewMenuTree        discPreviewMenuTree = null;
        private IDiscPrviewMediator        discPreviewMediator = null;

        /// <summary>
        /// Returns false without storing anything if there is no page; otherwise stores the app and
        /// base UI and returns the page's own result.
        /// </summary>
        public bool Initialize(TemujinApp temujinApp, TemujinBaseUI baseUI)
        {
            if (discPreviewPage == null)
            {
                return false;
            }
            m_TemujinApp = temujinApp;
            m_TemujinBaseUI = baseUI;


            return discPreviewPage.Initialize(temujinApp, baseUI);                
        }
        #endregion

        /// <summary>
        /// Handlers are attached to the page directly, with no null guard; the constructor always
        /// assigns the page.
        /// </summary>
        public event NavigateEventHandler Navigated
        {
            add
            {
                discPreviewPage.Navigated += value;
            }
            remove
            {
                discPreviewPage.Navigated -= value;
            }
        }

        public void SetEditState(bool bEdit)
        {
            if (discPreviewPage == null)
            {
                return;
            }
            discPreviewPage.SetEditState(bEdit);
        }

        public void ShowDiscDialog()
        {
            if (discPreviewPage == null)
            {
                return;
            }
            discPreviewPage.ShowDiscDialog();
        }

        public void CloseDiscDialog()
        {
            if (discPreviewPage == null)
            {
                return;
            }
            discPreviewPage.CloseDiscDialog();
        }

        public void SetDragDropState(bool bEnable)
        {
            if (discPreviewPage == null)
            {
                return;
            }
            discPreviewPage.SetDragDropState(false);
        }

        public void DestroyLayout(PreviewAreaBkType bkType)
        {
            if (discPreviewPage == null)
            {
                return;
            }
            discPreviewPage.DestroyLayout(bkType);
        }

        public bool Update(DiscPreviewUpdateInfo info)
        {
            if (discPreviewPage == null)
            {
                return false;
            }
            return discPreviewPage.Update(info);
        }

        public void NavigateToTopMenu()
        {
        }

        public void Dispose()
        {
        }

        #region -  Command Process -

        /// <summary>
        /// Close runs OnClosing and then OnClosed.
        /// </summary>
        private void OnClickedOK(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// OnMouseLeftButtonDown and FontSelect_Click pass clicks to these processors while they
        /// are set, and OnKeyDown leaves Tab to the default handling while either is set.
        /// </summary>
        internal TitleEditCommandProcesser TitleEditCommandProcesser
        {
            get { return m_titleEditCommandProcesser;  }
            set { m_titleEditCommandProcesser = value; }
        }

        internal DiscTitleEditCommandProcesser DiscTitleEditCommandProcesser
        {
            get { return m_discTitleEditCommandProcesser; }
            set { m_discTitleEditCommandProcesser = value; }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // For each processor that is set, a click outside its owner takes e.Handled from the
            // processor and calls m_layoutTextBox_ManageTextEvent. When both are set, the second
            // processor's IsHandled is what remains in e.Handled.
            if (m_titleEditCommandProcesser != null && 
                !ContentEditBase.GetEditBase().IsMouseOverItem(    // This condition is moved from TitleEditCommandProcesser.OnMousLeftButtonDown.
                m_titleEditCommandProcesser.Owner))
            {
                e.Handled = m_titleEditCommandProcesser.IsHandled;
                m_titleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
            }

            if (m_discTitleEditCommandProcesser != null &&
                !ContentEditBase.GetEditBase().IsMouseOverItem(    
                m_discTitleEditCommandProcesser.Owner))
            {
                e.Handled = m_discTitleEditCommandProcesser.IsHandled;
                m_discTitleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
            }

            UIElement element = e.OriginalSource as UIElement;
            if(element == null)
            {
                return;
            }

            // A click inside a TextBox keeps focus where it is; any other click moves focus to the
            // preview area.
            TextBox textbox = VisualTreeAssistor.FindVisualParentByType<TextBox>(element);  

            // Move focus if event happens out of range.
            if (discPreviewArea != null && textbox == null)
            {
                discPreviewArea.Focus();
            }

        }

        private bool IsStartByEditUI
        {
            get{ return m_isStartByEditUI;}
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // Keeps this window's state in line with the other windows handled by
            // SyncWindowStateMgr before the base handling runs.
            SyncWindowStateMgr.SyncWindowState(this);
            base.OnStateChanged(e);
        }

        // Shift-Tab key handling for DiscPreviewEditUI.
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Custom Tab cycling runs only when no title edit processor is set and the tree has a
            // focus item; otherwise the key stays unhandled. The forward order is tree item, OK,
            // Help; Shift reverses it to tree item, Help, OK. Example: with OK focused, Tab moves
            // to Help and Shift+Tab moves to the tree item.
            switch (e.Key)
            {
                case Key.Tab:
                    DiscPreviewEditUI dpeUI = sender as DiscPreviewEditUI;
                    if (dpeUI == null)
                    {
                        return;
                    }

                    if (dpeUI.DiscTitleEditCommandProcesser == null && dpeUI.TitleEditCommandProcesser == null)
                    {
                        TreeViewItem item       = discPreviewMenuTree.FocusItem;
                        TreeViewItem itemParent = discPreviewMenuTree.FocusParentItem;
                        if (item == null)
                        {
                            return;
                        }

                        // This is normal Tab key operation to move focus.
                        // The order of focusing in this dialog is MenuTree(to be tagged) -> OK(btnOK) -> Help(helpBtn) -> MenuTree(logo or A-1 in normal case).
                        if (!btnOK.IsFocused && !helpBtn.IsFocused && !item.IsFocused)
                        {
                            // When focus is on none of the three, the focus item gets it whether
                            // or not Shift is down, and its parent is expanded first.
                            if (itemParent != null)
                            {
                                itemParent.IsExpanded = true;
                            }
                            item.Focus();
                        }
                            // The case that Shift key is pressed too.
                        else if ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0 ||
                                 (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) > 0)
                        {
                            if (item.IsFocused)
                            {
                                helpBtn.Focus();
                            }
                            else if (helpBtn.IsFocused)
                            {
                                btnOK.Focus();
                            }
                            else if (btnOK.IsFocused)
                            {
                                item.Focus();
                            }
                        }
                            // Normal Tab key operation except start item.
                        else
                        {
                            if (item.IsFocused)     
                            {
                                btnOK.Focus();
                            }
                            else if (btnOK.IsFocused)
                            {
                                helpBtn.Focus();
                            }
                            else if (helpBtn.IsFocused)
                            {
                                item.Focus();
                            }
                        }

                        // Marking the key handled stops the default Tab traversal from moving
                        // focus a second time.
                        e.Handled = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Pending title edits are ended the same way as for an outside click. The preview area is
        /// then focused before the slide show settings dialog opens through the base UI, which
        /// needs Initialize to have run.
        /// </summary>
        private void FontSelect_Click(object sender, RoutedEventArgs e)
        {
            // This condition is moved from TitleEditCommandProcesser.OnMousLeftButtonDown.
            if (m_titleEditCommandProcesser != null)
            {
                e.Handled = m_titleEditCommandProcesser.IsHandled;
                m_titleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
            }

            if (m_discTitleEditCommandProcesser != null)
            {
                e.Handled = m_discTitleEditCommandProcesser.IsHandled;
                m_discTitleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
            }

            // Focus to DiscPreview to valid KeyUp event in DiscPreview(page) layer.
            if (discPreviewArea != null)
            {
                discPreviewArea.Focus();
            }

            // Show SlideShow Setting dialog
            m_TemujinBaseUI.ShowSliderShowSettingUIByEdit();
        }
        #endregion

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Removing a newly created delegate works because delegates with the same target and
            // method compare equal; once it is removed, the main UI's event no longer holds a
            // reference to this closed window.
            TemujinBaseUI.GetMainUI().EnableDialogChanged -=
                new EnableDialogChangedEventHandler(EnableDialog);
        }
    }
}
