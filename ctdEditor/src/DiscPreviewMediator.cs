/*
 * Links the disc preview page to its menu tree and runs the work that loads preview data and
 * responds to tree clicks off the UI thread. DiscPreviewMediator routes each side's update event
 * to the other side's update method. HDMVLoadDiscPreviewThread is configured through SetParamer.
 * When it has a mutex, LoadAndSetData takes it, loads either the unchanged or the changed tree,
 * selects a menu folder, then closes the dialog and releases the mutex.
 * HDMVThreadBindDataForClickTreeviewItem holds a mutex around processing one clicked folder, so
 * when both classes get the same mutex, a click waits for a running load. Results from the
 * background watcher are marshalled onto the dispatcher thread before being added to collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Threading;
using Bravenia.Logic.DiscPreview;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Built through the parameterless constructor, both fields stay null and both binding methods
    /// return without doing anything.
    /// </summary>
    public class DiscPreviewMediator : IDiscPrviewMediator
    {
        private DiscPreviewPage discPrviewPage;
        private DiscPreviewMenuTree discPreviewMenuTree;

        public DiscPreviewMediator() 
        {
            
        }

        public DiscPreviewMediator(DiscPreviewPage previewPage, DiscPreviewMenuTree menuTree)
        {
            this.discPrviewPage = previewPage;
            this.discPreviewMenuTree = menuTree;
        }

        /// <summary>
        /// Each event feeds the other side's update method. Calling this twice subscribes the
        /// handlers twice, because delegate += does not remove duplicates.
        /// </summary>
        public void SetBindings()
        {
            if (discPrviewPage == null || discPreviewMenuTree == null)
            {
                return;
            }
            this.discPrviewPage.PreviewUpdated += new DiscPreviewUpdateEventHandler(discPreviewMenuTree.UpdateDiscPreviewMenuTree);
            this.discPreviewMenuTree.TreeUpdated += new DiscPreviewUpdateEventHandler(discPrviewPage.UpdateDiscPreviewArea);
        }

        public void RemoveBindings()
        {
            if (this.discPrviewPage == null || this.discPreviewMenuTree == null)
            {
                return;
            }
            // Removal works with fresh delegate instances because delegates compare equal when
            // their target and method match.
            this.discPrviewPage.PreviewUpdated -= new DiscPreviewUpdateEventHandler(discPreviewMenuTree.UpdateDiscPreviewMenuTree);
            this.discPreviewMenuTree.TreeUpdated -= new DiscPreviewUpdateEventHandler(discPrviewPage.UpdateDiscPreviewArea);     
        }
    }

    public class HDMVLoadDiscPreviewThread : DispatcherObject
    {
        /// <summary>
        /// int.MinValue means no destination. It is replaced, together with bNavigateToDestID, only
        /// by the five-argument SetParamer.
        /// </summary>
        private int m_destID = int.MinValue;
        private bool bNavigateToDestID = false;

        private HDMVWatchDiscPreviewBindData m_HDMVWatchDiscPreviewBindData;
        private ObservableCollection<DiscPreviewMenuFolder> m_ThreadTreeDataCollection;
        private DiscPreviewPage m_discPreviewUI;
        private String m_curPlayName;
        private FileType m_curPlayType;
        private bool m_startupDiscPreview;
        /// <summary>
        /// Result of the page's tree-data setup call, which decides between loading the folders and
        /// clearing every resource.
        /// </summary>
        private bool m_IsAcccept = false;
        private Mutex m_ThreadMutex;

        public HDMVLoadDiscPreviewThread(DiscPreviewPage discPreviewUI)
        {
            this.m_discPreviewUI = discPreviewUI;
        }

        /// <summary>
        /// Must be called before LoadAndSetData. Without a mutex, LoadAndSetData does nothing.
        /// </summary>
        public void SetParamer(String CurPlayName,
            FileType CurPlayType,
            bool StartupDiscPreview,
            Mutex mutex)
        {
            this.m_curPlayName = CurPlayName;
            this.m_curPlayType = CurPlayType;
            this.m_startupDiscPreview = StartupDiscPreview;
            this.m_ThreadMutex = mutex;
        }

        public void SetParamer(String CurPlayName,
            FileType CurPlayType,
            bool StartupDiscPreview,
            Mutex mutex,
            int destId)
        {
            SetParamer(CurPlayName, CurPlayType, StartupDiscPreview, mutex);
            this.m_destID = destId;
            // Switches HDVMLoadDataForUpdata to its navigation branch for every later load by this
            // object.
            this.bNavigateToDestID = true;
        }

        /// <summary>
        /// The shared mutex serialises loads with clicks on tree items. Without a mutex, nothing is
        /// loaded. If a load throws, the dialog is still closed and the mutex released.
        /// </summary>
        public void LoadAndSetData()
        {
            if (this.m_ThreadMutex != null)
            {
                this.m_ThreadMutex.WaitOne();
                try
                {
                    // At startup, the path that only refreshes captions on the existing tree runs;
                    // otherwise the tree is rebuilt.
                    if (m_startupDiscPreview)
                    {
                        LoadAndSetDataForNoneChange();
                    }
                    else
                    {
                        LoadAndSetDataForChange();
                    }
                }
                finally
                {
                    // The nested finally releases the mutex even if closing the dialog throws. The
                    // release happens here, on the thread that called WaitOne, which a Mutex
                    // requires.
                    try
                    {
                        this.m_discPreviewUI.CloseDiscDialog();
                    }
                    finally
                    {
                        this.m_ThreadMutex.ReleaseMutex();
                    }
                }
            }

        }

        /// <summary>
        /// Clears the tree resources, then sets up tree data; if setup fails, all resources are
        /// cleared. On success it binds the content editor and top menu label, fills a new folder
        /// collection, and, if both that collection and the page's preview list have entries,
        /// starts a watcher that feeds items back through WatchDiscWorking.
        /// </summary>
        public void LoadAndSetDataForChange()
        {
            this.m_discPreviewUI.HDMVClearTreeviewRes();

            this.m_IsAcccept = m_discPreviewUI.HDMVSetDiscPreviewTreeData(m_curPlayName, m_startupDiscPreview);
            if (m_IsAcccept)
            {
                this.m_discPreviewUI.HDMVSettingContentEditor();

                this.m_discPreviewUI.HDMVBindXmlData_TopMenuLabel();

                this.m_ThreadTreeDataCollection = new ObservableCollection<DiscPreviewMenuFolder>();

                // Passed by ref, so the callee may replace or null the collection; that is why it
                // is checked again afterwards.
                this.m_discPreviewUI.HDMVBindXmlData_FolderList(this.m_curPlayName,
                    this.m_curPlayType,
                    ref this.m_ThreadTreeDataCollection,
                    this.m_startupDiscPreview);

                if (this.m_ThreadTreeDataCollection != null &&
                    this.m_ThreadTreeDataCollection.Count > 0)
                {
                    ObservableCollection<DiscPreviewMenuFolder> PreviewFolder = m_discPreviewUI.GetPreviewDatalist();
                    if (PreviewFolder != null &&
                        this.m_ThreadTreeDataCollection != null &&
                        this.m_ThreadTreeDataCollection.Count > 0)
                    {
                        this.m_HDMVWatchDiscPreviewBindData = new HDMVWatchDiscPreviewBindData(this.m_ThreadTreeDataCollection, PreviewFolder);
                        this.m_HDMVWatchDiscPreviewBindData.WatchDiscWorking += new HDMVWatchDiscWorkingEventHandler(m_HDMVWatchDiscPreviewBindData_WatchDiscWorking);
                        this.m_HDMVWatchDiscPreviewBindData.Run();
                    }
                }

                // Runs whether or not the watcher was started.
                HDVMLoadDataForUpdata(bNavigateToDestID);
            }
            else
            {

                this.m_discPreviewUI.HDMVClearAllResource();

            }
        }

        /// <summary>
        /// Any of three failures clears all resources: tree setup, folder binding, or a missing
        /// menu folder collection on the page. On success, captions from the newly bound folders
        /// are copied onto the page's existing collection, so the tree keeps its items and only the
        /// labels change.
        /// </summary>
        public void LoadAndSetDataForNoneChange()
        {
            this.m_IsAcccept = this.m_discPreviewUI.HDMVSetDiscPreviewTreeDataForNoneChange();
            if (m_IsAcccept)
            {
                this.m_ThreadTreeDataCollection = new ObservableCollection<DiscPreviewMenuFolder>();
                if (this.m_discPreviewUI.HDMVBindXmlData_FolderListForNoneChange(ref m_ThreadTreeDataCollection))
                {

                    ObservableCollection<DiscPreviewMenuFolder> temp = this.m_discPreviewUI.GetMenuFolderCollection();

                    if (temp != null)
                    {
                        ChangeMenuFolderCaption(temp, this.m_ThreadTreeDataCollection);

                        HDVMLoadDataForUpdata(bNavigateToDestID);
                    }
                    else
                    {
                        this.m_discPreviewUI.HDMVClearAllResource();
                    }
                }
                else
                {
                    this.m_discPreviewUI.HDMVClearAllResource();
                }
            }
            else
            {
                this.m_discPreviewUI.HDMVClearAllResource();
            }
        }

        /// <summary>
        /// Chooses the folder to show, in priority order: the page's current folder ID when
        /// navigating; then CurrentMenuFolderID if it is not int.MinValue; then, for an empty play
        /// name, the first root folder, or its first child when that folder is not a select table,
        /// marking it selected and recording its ID; otherwise the page's current folder.
        /// Exceptions are swallowed.
        /// </summary>
        private void HDVMLoadDataForUpdata(bool bNavigate)
        {
            try
            {
                if (bNavigate)
                {
                    DiscPreviewMenuFolder tempMenuFolder = new DiscPreviewMenuFolder();
                    // The stub folder carries only the ID; ProcessMenuItemMenuFolderList receives
                    // nothing else.
                    tempMenuFolder.MenuFolderID = m_discPreviewUI.CurMenuFolder.MenuFolderID;

                    m_discPreviewUI.ProcessMenuItemMenuFolderList(tempMenuFolder, m_startupDiscPreview);

                    
                }
                else
                {
                    if (m_discPreviewUI.CurrentMenuFolderID != int.MinValue)
                    {
                        DiscPreviewMenuFolder BindData = new DiscPreviewMenuFolder();
                        BindData.MenuFolderID = m_discPreviewUI.CurrentMenuFolderID;
                        m_discPreviewUI.ProcessMenuItemMenuFolderList(BindData, m_startupDiscPreview);
                    }
                    else if (m_curPlayName == string.Empty)
                    {
                        DiscPreviewTreeData treeData = m_discPreviewUI.HDMVGetDiscPreviewData();
                        if (treeData != null && treeData.RootMenu != null)
                        {
                            DiscPreviewMenuFolder tempMenuFolder = new DiscPreviewMenuFolder();
                            if (treeData.RootMenu.MenuFolderList[0].SelectTable)
                            {
                                tempMenuFolder = treeData.RootMenu.MenuFolderList[0];
                            }
                            else
                            {
                                tempMenuFolder = treeData.RootMenu.MenuFolderList[0].MenuFolderList[0];
                            }
                            if (tempMenuFolder != null)
                            {
                                tempMenuFolder.SelectFlag = true;
                                m_discPreviewUI.CurrentMenuFolderID = tempMenuFolder.MenuFolderID;
                                m_discPreviewUI.SelectableMenuFolderID = tempMenuFolder.MenuFolderID;
                                
                                m_discPreviewUI.ProcessMenuItemMenuFolderList(tempMenuFolder, m_startupDiscPreview);
                            }
                        }
                    }
                    else
                    {
                        m_discPreviewUI.ProcessMenuItemMenuFolderList(m_discPreviewUI.GetCurMenuFolder(), m_startupDiscPreview);
                    }
                }
            }
            catch
            {
                ;
            }
        }

        void m_HDMVWatchDiscPreviewBindData_WatchDiscWorking(object sender, HDMVWatchWorkingEventArgs e)
        {
            // Runs the add directly when already on the dispatcher thread this object was created
            // on. Otherwise it re-posts itself at Send priority and returns, so the collection is
            // only changed on that thread.
            if (Dispatcher.CheckAccess())
            {
                e.OrderCollection.Add(e.MenuFolderItem); 
            }
            else
            {
                Dispatcher.BeginInvoke(
                    DispatcherPriority.Send,
                    new HDMVWatchDiscWorkingEventHandler(m_HDMVWatchDiscPreviewBindData_WatchDiscWorking),
                     sender,
                    new object[] { e });
                return;
            }
        }

        /// <summary>
        /// Walks both trees in parallel by position, up to the shorter length at each level, and
        /// copies only captions. For example, a target of 3 items and a source of 2 updates the
        /// first two and leaves the third alone.
        /// </summary>
        private void ChangeMenuFolderCaption( ObservableCollection<DiscPreviewMenuFolder> targetCollection,  ObservableCollection<DiscPreviewMenuFolder> souceCollection)
        {
            for (int i = 0; i < targetCollection.Count && i < souceCollection.Count; i++)
            {
                if (targetCollection[i].MenuFolderCaption != souceCollection[i].MenuFolderCaption)
                {
                    targetCollection[i].MenuFolderCaption = souceCollection[i].MenuFolderCaption;
                }
                if (targetCollection[i].MenuFolderList != null &&
                souceCollection[i].MenuFolderList != null)
                {
                    ChangeMenuFolderCaption(targetCollection[i].MenuFolderList, souceCollection[i].MenuFolderList);
                }
            }
        }
    }

    public class HDMVThreadBindDataForClickTreeviewItem
    {
        private DiscPreviewMenuFolder m_ThreadBindData;
        private DiscPreviewPage m_DiscPreviewUI;
        private Mutex m_ClickMutex;

        public HDMVThreadBindDataForClickTreeviewItem(DiscPreviewMenuFolder temp, DiscPreviewPage main, Mutex mutex)
        {
            this.m_ThreadBindData = temp;
            this.m_DiscPreviewUI = main;
            this.m_ClickMutex = mutex;
        }

        public void ThreadRun()
        {
            // The UI is marked busy before waiting on the mutex, so the busy state shows while a
            // load is still holding it. It is cleared before the mutex is released.
            this.m_DiscPreviewUI.HDMVSettingUIWork(true);
            this.m_ClickMutex.WaitOne();
            this.m_DiscPreviewUI.ProcessMenuItemMenuFolderList(m_ThreadBindData, false);
            this.m_DiscPreviewUI.HDMVSettingCurData(m_ThreadBindData);

            this.m_DiscPreviewUI.HDMVSettingUIWork(false);
            this.m_ClickMutex.ReleaseMutex();
        }
    }
}
