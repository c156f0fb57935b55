/*
 * Clears and restores the tree, the preview area and the play menu. Each method runs directly on
 * the UI thread and otherwise re-posts itself to the dispatcher. UpdataForDiscPreView is the
 * refresh entry after disc changes. With no data outside add mode it tears everything down and
 * closes the add-content dialog. Otherwise it rebinds the tree, starts a background loader that
 * shares m_BDJDiscPreviewDutex, and opens the add-content dialog unless content is being added.
 * The disc editor manager setter supports the add-mode check, and the manual-reset handle lets a
 * thread wait for a release.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ASProxy;
using Bravenia.Logic.DiscPreview;
using Temujin.Model;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewPage
    {
        #region Setting_treeview,menuitem_class_resource
        /// <summary>
        /// Lazily attaches a fresh collection as the top item's ItemsSource. Callers off the UI
        /// thread block and receive the item.
        /// </summary>
        public TreeViewItem BDJTreeviewItemSource()
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                // Invoke is synchronous, so the worker receives the same TreeViewItem that the
                // UI-thread call returns.
                return this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new BDJTreeviewItemSourcedelegate(BDJTreeviewItemSource)) as TreeViewItem;
            }

            // An ItemsSource that is already set is kept, so repeated calls do not drop the bound
            // data.
            if (this.trvMovieMenu.ItemsSource == null)
            {
                BDJ_DiscPreviewDataList = new ObservableCollection<DiscPreviewMenuFolder>();
                this.trvMovieMenu.ItemsSource = BDJ_DiscPreviewDataList;
            }

            return this.trvMovieMenu;
        }

        /// <summary>
        /// Empties the shared tree data, detaches the tree and hides it. Calls from other threads
        /// are queued and return before this runs.
        /// </summary>
        public void BDJClearTreeViewResource()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                if(m_DiscPreviewTreeData != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList != null)
                {
                    // The list is cleared in place, so anything else holding this tree object sees
                    // it empty too.
                    m_DiscPreviewTreeData.RootMenu.MenuFolderList.Clear();
                }

                // Detaching ItemsSource lets a later BDJTreeviewItemSource call attach a new
                // collection.
                this.trvMovieMenu.ItemsSource = null;
                this.trvMovieMenu.Visibility = Visibility.Hidden;
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new BDJClearTreeViewResourcedelegate(BDJClearTreeViewResource));
            }
        }

        /// <summary>
        /// Shows the placeholder and messages and hides the preview image.
        /// </summary>
        public void BDJClearDiscAreaResource()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                // These are the same five elements as in BDJDisPlayImageVisibility, each set to
                // the opposite state.
                display1.Background = System.Windows.Media.Brushes.LightGray;
                purupuru_add_sozai_Image.Visibility = Visibility.Visible;
                Message1.Visibility = Visibility.Visible;
                Message2.Visibility = Visibility.Visible;
                currentImage.Visibility = Visibility.Hidden;
            }
            else
            {
                // BeginInvoke returns at once, so a worker thread may continue before the area is
                // cleared.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new BDJClearDiscAreaResourcedelegate(BDJClearDiscAreaResource));
            }
        }

        private void BDJDisPlayImageVisibility()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                display1.Background = System.Windows.Media.Brushes.Transparent;
                purupuru_add_sozai_Image.Visibility = Visibility.Hidden;
                Message1.Visibility = Visibility.Hidden;
                Message2.Visibility = Visibility.Hidden;
                currentImage.Visibility = Visibility.Visible;
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new BDJDisPlayImageVisibilitydelegate(BDJDisPlayImageVisibility));
            }
        }

        public bool BDJSettingInterfaceDiscEditor(Bravenia.Logic.DiscEditor.IDiscEditorManager DiscEditorManager)
        {
            // The argument is stored even when it is null, and the result then reports false.
            this.m_DiscEditorManager = DiscEditorManager;
            if (this.m_DiscEditorManager == null)
            {
                return false;
            }
            return true;
        }

        private bool BDJSettingIsAddMode()
        {
            if (this.m_DiscEditorManager != null)
            {
                // Only ADD_STATE counts as add mode. Any other disc state returns false.
                if (this.m_DiscEditorManager.GetDiscState() == DISC_STATE.ADD_STATE)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// true releases waiters. false blocks the caller until some other call passes true,
        /// because the handle is manual-reset and stays signalled afterwards.
        /// </summary>
        public void BDJSettingWaitWindowSatatus(bool sign)
        {
            if(this.m_CloseWaitWindows == null)
            {
                return;
            }

            if (sign == true)
            {
                this.m_CloseWaitWindows.Set();
                return;
            }
            // On the UI thread this call would stop message processing until another thread passes
            // true.
            this.m_CloseWaitWindows.WaitOne();
        }

        private void BDJClearMenuItemResource()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                if (menuPlaylist.ItemsSource != null)
                {
                    menuPlaylist.ItemsSource = null;
                }
                // Clearing the menu always disables the drop-down button, whatever state it was
                // in.
                this.btnShowSubMenu.IsEnabled = false;
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new BDJClearMenuItemResourcedelegate(BDJClearMenuItemResource));
            }

        }

        public void BDJClearAllResource()
        {
            this.BDJClearTreeViewResource();
            this.BDJClearDiscAreaResource();
            this.BDJClearMenuItemResource();
            // Passing false also disables the main UI's play-preview menu entry.
            this.BDJsettingbtnShowSubMenuIsEnabled(false);

        }

        /// <summary>
        /// Refreshes the preview after disc edits. With no data outside add mode, it tears
        /// everything down and closes the add-content dialog. Otherwise it reloads on a background
        /// thread and opens the add-content dialog unless content is being added.
        /// </summary>
        public void UpdataForDiscPreView(bool existDataTodDiscPreview, string CurPlayName, FileType CurPlayType, bool StartupDiscPreview,bool isAddContent,bool isReadFromProject, bool isToTopMenu)
        {
            if (Dispatcher.CheckAccess())
            {
                if(StartupDiscPreview == false)
                {
                    // With the recorded type cleared, BDJGetCurPlaylistType returns false until a
                    // selectable folder is recorded again.
                    this.m_CurClickTreeItemPlaylistContentType = string.Empty;
                }
               
                bool IsAddMode = BDJSettingIsAddMode();
                // The full teardown happens only when there is no data and content is not being
                // added. An add in progress keeps the existing layout.
                if(existDataTodDiscPreview == false  && IsAddMode == false)
                {
                    if(m_layoutFactory != null)
                    {
                        // Removes the preview layout that BDJSettingSubMenuCollection built.
                        m_layoutFactory.DestoryLayout();
                    }
                    this.BDJClearTreeViewResource();
                    this.BDJClearDiscAreaResource();
                    this.BDJClearMenuItemResource();
                    this.BDJsettingbtnShowSubMenuIsEnabled(false);
                    // The main UI holds its own copy of the play menu items, so that copy is
                    // cleared separately.
                    m_TemujinUI.SetPlayMenuItemsSource(null);
                    CloseDiscDialog();
                    return;
                }

                // Rebinds the tree to the page's collection before the loader fills it.
                trvMovieMenu.ItemsSource = BDJ_DiscPreviewDataList;

                // When this is not the startup preview, the top menu becomes both the selectable
                // and the current folder.
                if (StartupDiscPreview == false && trvMovieMenu.Header != null)
                {
                    this.m_selectableMenuFolderID = (trvMovieMenu.Header as DiscPreviewMenuFolder).MenuFolderID;
                    this.m_currentMenuFolderID = this.m_selectableMenuFolderID;
                }

                BDJLoadDiscPreviewThread tempthread = new BDJLoadDiscPreviewThread(this);
                // The same mutex instance is passed on every refresh, so each loader thread
                // receives the same lock.
                tempthread.SetParamer(CurPlayName, CurPlayType, StartupDiscPreview, m_BDJDiscPreviewDutex, isReadFromProject, isToTopMenu);

                System.Threading.Thread thread = new System.Threading.Thread(tempthread.LoadAndSetData);
                // A background thread does not keep the process alive when the application exits.
                thread.IsBackground = true;
                thread.Start();

                // While content is being added, the loader still runs, but the add-content dialog
                // is not shown.
                if (isAddContent)
                {
                    return;
                }

                ShowDiscDialog();
            }
            else
            {
                // The re-post passes all seven arguments in the delegate's parameter order and
                // returns before the refresh runs.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new RushUpdataForDiscPreView(UpdataForDiscPreView), existDataTodDiscPreview, CurPlayName, CurPlayType, StartupDiscPreview, isAddContent, isReadFromProject, isToTopMenu);
            }
        }
        #endregion
        #region setting_UI_event
        public void BDJClearTreeviewRes()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                // The tree is hidden only when there were folders to clear. An empty or missing
                // collection leaves visibility unchanged.
                if (this.BDJ_DiscPreviewDataList != null && this.BDJ_DiscPreviewDataList.Count > 0)
                {
                    this.BDJ_DiscPreviewDataList.Clear();
                    this.trvMovieMenu.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // Invoke blocks the worker until the clear is done, unlike
                // BDJClearTreeViewResource, which uses BeginInvoke.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new BDJClearTreeviewResdelegate(BDJClearTreeviewRes));
            }
        }

        /// <summary>
        /// Focuses the top item when it is current, otherwise the tree itself.
        /// </summary>
        public void BDJSettingTreeviewFoucs()
        {
            if (Dispatcher.CheckAccess() == true)
            {
                if ((trvMovieMenu.Header as DiscPreviewMenuFolder) == null)
                {
                    return;
                }
                // The top item is focused only when it is the current folder. Otherwise keyboard
                // focus goes to the tree control itself.
                if ((trvMovieMenu.Header as DiscPreviewMenuFolder).MenuFolderID == this.m_currentMenuFolderID)
                {
                    trvMovieMenu.Focus();
                    System.Windows.Input.Keyboard.Focus(trvMovieMenu);
                }
                else
                {
                    System.Windows.Input.Keyboard.Focus(BDJTreeview);
                }
            }
            else 
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new BDJSettingTreeviewFoucsdelegate(BDJSettingTreeviewFoucs));
            }
        }

        public void BDJDisplayTreeview()
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                trvMovieMenu.Visibility = Visibility.Visible;

                // Visibility is set before focusing, so the top item is visible when it receives
                // focus.
                BDJSettingTreeviewFoucs();
                RaiseUpdateTreeEvent();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new BDJDisplayTreeviewdelegate(BDJDisplayTreeview));
            }
        }
        #endregion
    }
}
