/*
 * Loads the disc preview tree into a BDJDiscPreviewPage and then chooses which menu folder the
 * page should show. A caller sets the inputs with SetParamer, where one overload also asks for
 * navigation, and then calls LoadAndSetData. LoadAndSetData holds the shared mutex while it runs
 * one of two paths: the startup path reuses the existing preview list and only refreshes captions,
 * and the other path rebuilds the tree. Both paths end in LoadDataForUpdata, which picks a folder
 * and hands it to ProcessMenuItemMenuFolderListAsync. The second class runs a single tree-item
 * click under a mutex and marks the page busy around it.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Threading;

using Bravenia.Logic.DiscPreview;
using Temujin.Model;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Because this derives from DispatcherObject, its Dispatcher belongs to the thread that
    /// created the instance, and the watcher callback below sends its collection edits to that
    /// thread.
    /// </summary>
    public class BDJLoadDiscPreviewThread:DispatcherObject
    {
        /// <summary>
        /// Set only by the seven-argument SetParamer overload, and never reset. When true,
        /// LoadDataForUpdata takes its navigation branch ahead of every other branch.
        /// </summary>
        private bool bNavigateToDestID = false;
        /// <summary>
        /// Holds int.MinValue until the seven-argument overload stores an id here.
        /// </summary>
        private int m_destID = int.MinValue;
        private BDJWatchDiscPreviewBindData m_BDJWatchDiscPreviewBindData;
        /// <summary>
        /// Gets a fresh collection on each load, which the page fills through a ref parameter.
        /// </summary>
        private ObservableCollection<DiscPreviewMenuFolder> m_ThreadTreeDataCollection;
        private BDJDiscPreviewPage m_discPreviewUI;
        private string m_curPlayName;
        private FileType m_curPlayType;
        /// <summary>
        /// Chooses the load path: true means startup, which refreshes captions only, and false
        /// means a full rebuild.
        /// </summary>
        private bool m_startupDiscPreview = false;
        private bool m_isReadFromProject = false;
        private bool m_isToTopMenu = false;
        /// <summary>
        /// Holds the page's accept result from the latest load attempt.
        /// </summary>
        private bool m_IsAcccept = false;
        /// <summary>
        /// Comes from the caller and is shared with other loaders. When it is null, LoadAndSetData
        /// does nothing at all.
        /// </summary>
        private Mutex m_ThreadMutex;

        public BDJLoadDiscPreviewThread(BDJDiscPreviewPage discPreviewUI)
        {
            this.m_discPreviewUI = discPreviewUI;
        }

        public void SetParamer(string CurPlayName, FileType CurPlayType, bool StartupDiscPreview, Mutex mutex, bool isReadFromProject, bool isToTopMenu)
        {
            this.m_curPlayName = CurPlayName;
            this.m_curPlayType = CurPlayType;
            this.m_startupDiscPreview = StartupDiscPreview;
            this.m_isReadFromProject = isReadFromProject;
            this.m_isToTopMenu = isToTopMenu;
            this.m_ThreadMutex = mutex;
        }

        /// <summary>
        /// Same as the six-argument overload, and also turns on the navigation branch in
        /// LoadDataForUpdata.
        /// </summary>
        public void SetParamer(string CurPlayName, FileType CurPlayType, bool StartupDiscPreview, Mutex mutex, bool isReadFromProject, bool isToTopMenu, int id)
        {
            this.SetParamer(CurPlayName, CurPlayType, StartupDiscPreview, mutex, isReadFromProject, isToTopMenu);
            this.m_destID = id;
            this.bNavigateToDestID = true;
        }

        public void LoadAndSetData()
        {
            // With no mutex, no load runs and the dialog is not closed.
            if (m_ThreadMutex != null)
            {
                // If either load path throws, the dialog is still closed and the mutex released.
                this.m_ThreadMutex.WaitOne();
                try
                {
                    // Startup preview only refreshes captions, while every other call rebuilds the
                    // tree.
                    if (this.m_startupDiscPreview)
                    {
                        this.LoadAndSetDataForNoneChange();
                    }
                    else
                    {
                        this.LoadAndSetDataForChange();
                    }
                }
                finally
                {
                    try
                    {
                        m_discPreviewUI.CloseDiscDialog();
                    }
                    finally
                    {
                        m_ThreadMutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the tree view, then asks the page to rebuild tree data for the current play item.
        /// On rejection, it clears all resources and does nothing else.
        /// </summary>
        public void LoadAndSetDataForChange()
        {
            m_discPreviewUI.BDJClearTreeviewRes();
            m_IsAcccept = m_discPreviewUI.BDJSetDiscPreviewTreeData(m_curPlayName, m_startupDiscPreview, m_curPlayType, m_isReadFromProject, m_isToTopMenu);
            if (m_IsAcccept == true)
            {
                m_ThreadTreeDataCollection = new ObservableCollection<DiscPreviewMenuFolder>();
                // Passed by ref, so the page may replace the collection. This is why the null
                // check follows.
                m_discPreviewUI.BDJBindXmlData_FolderList(ref m_ThreadTreeDataCollection,m_curPlayType);
                ObservableCollection<DiscPreviewMenuFolder> prevCollection = m_discPreviewUI.GetMenuFolderCollection();
                // The watcher runs only when the page already has a collection and the new one is
                // not empty. Otherwise only navigation and display follow.
                if (prevCollection != null)
                {
                    if (m_ThreadTreeDataCollection != null && m_ThreadTreeDataCollection.Count > 0)
                    {
                        // The watcher gets the new items and the page's existing collection. Each
                        // WatchDiscWorking event names the collection to add to and the item to
                        // add.
                        m_BDJWatchDiscPreviewBindData = new BDJWatchDiscPreviewBindData(m_ThreadTreeDataCollection, prevCollection);
                        m_BDJWatchDiscPreviewBindData.WatchDiscWorking += new WatchDiscWorkingEventHandler(m_BDJWatchDiscPreviewBindData_WatchDiscWorking);
                        m_BDJWatchDiscPreviewBindData.Run();
                    }
                }
                LoadDataForUpdata(bNavigateToDestID);
                m_discPreviewUI.BDJDisplayTreeview();
            }
            else
            {
                m_discPreviewUI.BDJClearAllResource();
            }
        }

        /// <summary>
        /// Rebuilds nothing in the page's preview list. A fresh folder list is bound only so its
        /// captions can be copied onto the existing items.
        /// </summary>
        public void LoadAndSetDataForNoneChange()
        {
            m_IsAcccept = m_discPreviewUI.BDJSetDiscPreviewTreeDataForNoneChange();
            if (m_IsAcccept == true)
            {
                m_ThreadTreeDataCollection = new ObservableCollection<DiscPreviewMenuFolder>();

                if (m_discPreviewUI.BDJBindXmlData_FolderListForNoneChange(ref m_ThreadTreeDataCollection) == true)
                {
                    ObservableCollection<DiscPreviewMenuFolder> tmeDataCollection = m_discPreviewUI.GetPreviewDatalist();
                    if (tmeDataCollection != null)
                    {
                        // Only captions change, so the items already in the page's list stay the
                        // same objects.
                        ChangeMenuFolderCaption(tmeDataCollection, m_ThreadTreeDataCollection);
                    }
                    else
                    {
                        // A missing preview list clears resources, yet navigation below still
                        // runs.
                        m_discPreviewUI.BDJClearAllResource();
                    }
                    LoadDataForUpdata(bNavigateToDestID);
                }
                else
                {
                    m_discPreviewUI.BDJClearAllResource();
                }
            }
            else
            {
                m_discPreviewUI.BDJClearAllResource();
            }
        }

        /// <summary>
        /// ObservableCollection edits must happen on the dispatcher thread. Off that thread, the
        /// handler re-posts itself asynchronously at Send priority, so the watcher does not wait
        /// for the add.
        /// </summary>
        private void m_BDJWatchDiscPreviewBindData_WatchDiscWorking(object sender, WatchWorkingEventArgs e)
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                e.OrderCollection.Add(e.MenuFolderItem);
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new WatchDiscWorkingEventHandler(m_BDJWatchDiscPreviewBindData_WatchDiscWorking), sender, e);
            }
        }

        /// <summary>
        /// Walks both trees by index, up to the shorter length, and recurses only where both items
        /// have children. Example: with 3 target items and 2 source items, only indexes 0 and 1 are
        /// updated, and item 2 keeps its caption.
        /// </summary>
        private void ChangeMenuFolderCaption(ObservableCollection<DiscPreviewMenuFolder> targetCollection, ObservableCollection<DiscPreviewMenuFolder> souceCollection)
        {
            for (int nDex = 0; nDex < targetCollection.Count && nDex < souceCollection.Count; nDex++)
            {
                if (targetCollection[nDex].MenuFolderCaption != souceCollection[nDex].MenuFolderCaption)
                {
                    targetCollection[nDex].MenuFolderCaption = souceCollection[nDex].MenuFolderCaption;
                }
                if (targetCollection[nDex].MenuFolderList != null && souceCollection[nDex].MenuFolderList != null)
                {
                    ChangeMenuFolderCaption(targetCollection[nDex].MenuFolderList, souceCollection[nDex].MenuFolderList);
                }
            }
        }

        /// <summary>
        /// Searches the children of the first root folder and all their descendants, but does not
        /// compare the first root folder itself. Any missing level, or any exception, gives false.
        /// </summary>
        private bool IsDestMenuFolderInPlaylistColls(int destMenuFolderID)
        {
            try
            {
                bool bIsIn = false;
                DiscPreviewTreeData discPreViewInfo = this.m_discPreviewUI.BDJGetDiscPreviewData();
                if (discPreViewInfo == null || discPreViewInfo.RootMenu == null || discPreViewInfo.RootMenu.MenuFolderList == null || discPreViewInfo.RootMenu.MenuFolderList.Count == 0 || discPreViewInfo.RootMenu.MenuFolderList[0].MenuFolderList == null)
                    return bIsIn = false;
                foreach (var iter in discPreViewInfo.RootMenu.MenuFolderList[0].MenuFolderList)
                {
                    if (iter.MenuFolderID == destMenuFolderID)
                    {
                        return true;
                    }

                    bIsIn = IsDestMenuFolderInPlaylistColls(destMenuFolderID, iter.MenuFolderList);
                    if (bIsIn == true)
                    {
                        return true;
                    }
                }

                return bIsIn;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Depth-first search that returns at the first matching id. A null list gives false.
        /// </summary>
        private bool IsDestMenuFolderInPlaylistColls(int destMenuFolderID, ObservableCollection<DiscPreviewMenuFolder> menuFolderList)
        {
            if (menuFolderList == null)
                return false;
            foreach (var iter in menuFolderList)
            {
                if(iter.MenuFolderID == destMenuFolderID)
                {
                    return true;
                }
                if (iter.MenuFolderList != null)
                {
                    if (IsDestMenuFolderInPlaylistColls(destMenuFolderID, iter.MenuFolderList))
                    {
                        return true;
                    }
                }
                continue;
            }
            return false;
        }

        /// <summary>
        /// Binds the top menu label, then chooses the folder to process in this order: a navigation
        /// request, a page current-folder id, read-from-project, to-top-menu, an empty play name,
        /// and finally a lookup by play name and type.
        /// </summary>
        public void LoadDataForUpdata(bool bNeedNavigate)
        {
            m_discPreviewUI.BDJBindXmlData_TopMenuLabel();
            if (bNeedNavigate == true)
            {
                DiscPreviewMenuFolder childMenuFolder = new DiscPreviewMenuFolder();
                // The check is made against the page's current folder, not against the stored
                // destination id. If that id is found in the tree, only a placeholder carrying the
                // id is passed on. If not, the first root folder is used.
                if (this.IsDestMenuFolderInPlaylistColls(this.m_discPreviewUI.CurMenuFolder.MenuFolderID) == true)
                {
                    childMenuFolder.MenuFolderID = this.m_discPreviewUI.CurMenuFolder.MenuFolderID;
                }
                else
                {
                    DiscPreviewTreeData discPreViewInfo = this.m_discPreviewUI.BDJGetDiscPreviewData();
                    childMenuFolder = discPreViewInfo.RootMenu.MenuFolderList[0];
                }
                m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(childMenuFolder, m_startupDiscPreview);
            }
            else if (m_discPreviewUI.CurrentMenuFolderID != int.MinValue)
            {
                // If the stored id differs from the current folder object, a placeholder with just
                // the id is sent. Otherwise the folder object itself is processed.
                if (m_discPreviewUI.CurrentMenuFolderID != m_discPreviewUI.CurrentMenuFolder.MenuFolderID)
                {
                    DiscPreviewMenuFolder menuFolderItem = new DiscPreviewMenuFolder();
                    menuFolderItem.MenuFolderID = m_discPreviewUI.CurrentMenuFolderID;

                    m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(menuFolderItem, m_startupDiscPreview);
                }
                else
                {
                    m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(m_discPreviewUI.CurrentMenuFolder, m_startupDiscPreview);
                }
            }
            else if (m_isReadFromProject == true)
            {
                DiscPreviewTreeData discPreViewInfo = this.m_discPreviewUI.BDJGetDiscPreviewData();
                if (discPreViewInfo != null && discPreViewInfo.RootMenu != null)
                {
                    // The first root folder is marked selected before processing. The next two
                    // branches repeat this same step.
                    DiscPreviewMenuFolder curMenuFolder = discPreViewInfo.RootMenu.MenuFolderList[0];
                    if (curMenuFolder != null)
                    {
                        curMenuFolder.SelectFlag = true;
                        m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(curMenuFolder, m_startupDiscPreview);
                    }
                }
            }
            else if (m_isToTopMenu == true)
            {
                DiscPreviewTreeData discPreViewInfo = this.m_discPreviewUI.BDJGetDiscPreviewData();
                if (discPreViewInfo != null && discPreViewInfo.RootMenu != null)
                {
                    DiscPreviewMenuFolder curMenuFolder = discPreViewInfo.RootMenu.MenuFolderList[0];
                    if (curMenuFolder != null)
                    {
                        curMenuFolder.SelectFlag = true;
                        m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(curMenuFolder, m_startupDiscPreview);
                    }
                }
            }
            else if (m_curPlayName == string.Empty)
            {
                DiscPreviewTreeData discPreViewInfo = this.m_discPreviewUI.BDJGetDiscPreviewData();
                if (discPreViewInfo != null && discPreViewInfo.RootMenu != null)
                {
                    DiscPreviewMenuFolder curMenuFolder = discPreViewInfo.RootMenu.MenuFolderList[0];
                    if (curMenuFolder != null)
                    {
                        curMenuFolder.SelectFlag = true;
                        m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(curMenuFolder, m_startupDiscPreview);
                    }
                }
            }
            else
            {
                DiscPreviewMenuFolder curMenuFolder = m_discPreviewUI.CurDiscPreViewMenuFolderList(m_curPlayName, m_curPlayType);
                m_discPreviewUI.ProcessMenuItemMenuFolderListAsync(curMenuFolder, m_startupDiscPreview);
            }
        }

        private delegate void DisPlayCurPlaylistdelegate();
        /// <summary>
        /// Asks the page to process top-menu data only when the play name is empty. Otherwise it
        /// does nothing.
        /// </summary>
        private void DisPlayCurPlaylist()
        {
            if (m_curPlayName == string.Empty)
            {
                m_discPreviewUI.ProcessTopMenuData();
            }
        }
    }

    /// <summary>
    /// Carries one clicked folder, its page and the shared mutex for use by a worker that calls
    /// ThreadRun.
    /// </summary>
    public class BDJThreadBindDataForClickTreeviewItem
    {
        private DiscPreviewMenuFolder m_ThreadBindData;
        private BDJDiscPreviewPage m_DiscPreviewUI;
        private Mutex m_ClickMutex;

        public BDJThreadBindDataForClickTreeviewItem(DiscPreviewMenuFolder temp, BDJDiscPreviewPage main, Mutex mutex)
        {
            this.m_ThreadBindData = temp;
            this.m_DiscPreviewUI = main;
            this.m_ClickMutex = mutex;
        }

        /// <summary>
        /// The busy flag is set before the mutex wait, so the page shows as working while this call
        /// waits behind another load. Acquiring and releasing in one call keeps both on the same
        /// thread, as Mutex requires. Processing always passes false for startup.
        /// </summary>
        public void ThreadRun()
        {
            this.m_DiscPreviewUI.BDJSettingUIWork(true);
            m_ClickMutex.WaitOne();
            this.m_DiscPreviewUI.ProcessMenuItemMenuFolderListAsync(m_ThreadBindData, false);
            this.m_DiscPreviewUI.BDJSettingUIWork(false);
            m_ClickMutex.ReleaseMutex();
        }
    }
}
