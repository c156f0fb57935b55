/*
 * Coordinates the disc preview tree shown in the editor. It hands menu folder requests to an
 * IDiscPreview, shows server errors through AuthoringServerErrorInfo, pulls playlist data from an
 * IContentsEditor, and decides which tree nodes start expanded. The three InitDiscPreviewData
 * overloads set the shared collaborators; most methods do nothing, report no data or throw while
 * those are null. Fetches disable the main UI's dialog while they run and restore it only if it
 * was enabled before. A named auto-reset event serialises the async node request and the preview
 * readiness check: each waits on it first and sets it again when it ends or fails.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Bravenia.Utility;
using Bravenia.UI;
using Bravenia.UI.Base;
using Bravenia.UI.Base.DiscPreview;
using Bravenia.Logic;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscPreview;
using Bravenia.Model;
using ASProxy;
using Bravenia.UI.ResourceLoad;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace Bravenia.UI.Base.DiscPreviewData
{
    /// <summary>
    /// Used through the static SingLetonDiscPreviewManger field, so the collaborator references
    /// stored by the Init overloads are shared by every caller of that instance.
    /// </summary>
    class DiscPreviewManger
    {
        //Cancel discPreview

        static EventWaitHandle m_cancelEvent = new EventWaitHandle(true, EventResetMode.AutoReset, "ONLINE_DISCPREVIEW_CANCEL");
        private const string ONLINE_DISCPREVIEW_CANCEL = "online_discpreview_cancel";

        /// <summary>
        /// Type strings compared by SetCurrentTreeviewItemTpye against
        /// DiscPreviewMenuFolder.MenuFolderType; "Chapters" has no enum value of its own and maps
        /// to OtherNodeTpye.
        /// </summary>
        private const string TREEITEMTPYE_TOPMENU = "TopMenu";
        private const string TREEITEMTPYE_MENUFOLDERLIST = "PartOfPlayLists";
        private const string TREEITEMTPYE_MENUFOLDERLIST_CHAPTER = "Chapters";
        private const string TREEITEMTPYE_PLAYLIST = "PlayList";
        private const string TREEITEMTPYE_PLAYLISTS = "PlayLists";
        private const string TREEITEMTPYE_ONLINEPLAYLISTS = "OnlinePlayLists";
        private const string TREEITEMTPYE_PARTOFONLINEPLAYLISTS = "PartOfOnlinePlayLists";
        private const string TREEITEMTPYE_ONLINEPLAYLIST = "OnlinePlayList";
        private const string TREEITEMTPYE_ONLINECHAPTERS = "OnlineChapters";
        #region Variable
        /// <summary>
        /// Shared instance; callers must go through it to see the collaborators stored by the Init
        /// overloads.
        /// </summary>
        public static readonly DiscPreviewManger SingLetonDiscPreviewManger = new DiscPreviewManger();
        private IDiscPreview m_DiscPreview = null;
        private TemujinBaseUI m_BraveniaUI = null;
        private IContentsEditor m_ContentsEditor = null;
        #endregion

        /// <summary>
        /// Fetches the child nodes of one menu folder synchronously, always as a BD-ROM disc, and
        /// writes the tree items, image path and parts back through the ref arguments. If no
        /// IDiscPreview has been set, treeviewItemData is left as it was passed in.
        /// </summary>
        public void SetDiscPreviewTreeviewItemData(uint MenuFolderID,
                                                                            Page discPreviewUI,
                                                                            ref ObservableCollection<DiscPreviewSubOption> treeviewItemData,
                                                                            ref string discPreviewImagePath,
                                                                            ref Parts parts)
        {
            uint errCode = 0;
            DiscPreviewErrorType DiscPreviewErrorType = new DiscPreviewErrorType();
            bool MainUIInstanceStatus = true;
            //白画面回避
            if (null != m_BraveniaUI)
            {
                // Remember whether the dialog was enabled, so that it is restored only in that
                // case and a dialog disabled elsewhere stays disabled.
                MainUIInstanceStatus = m_BraveniaUI.IsEnabeDialog;
                m_BraveniaUI.EnableDialog(false);
            }

            if (null != m_DiscPreview)
            {
                treeviewItemData = m_DiscPreview.GetCurrentNodeInfo(MenuFolderID,
                                                                                                        ref discPreviewImagePath,
                                                                                                        ref errCode,
                                                                                                        ref DiscPreviewErrorType,
                                                                                                        ref parts,  DISCTYPE.BD_ROM);
            }
            // The server error dialog appears only when no items came back and the failure was a
            // connection error; other error types, or a non-null result, pass silently.
            if (null == treeviewItemData && DiscPreviewErrorType == DiscPreviewErrorType.ConnectError)
            {
                AuthoringServerErrorInfo authoringServerError = AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();
                // errCode is cast directly to AuthoringServerResult, and the dialog is shown
                // through the page's dispatcher.
                authoringServerError.ApplicationAuthoringServerErrorInfo((AuthoringServerResult)errCode, discPreviewUI.Dispatcher);
            }


            //白画面回避
            if (null != m_BraveniaUI)
            {
                if (MainUIInstanceStatus)
                {
                    m_BraveniaUI.EnableDialog(true);
                }
            }


        }


///FOR AsyncThread LOCK
public static EventWaitHandle PreivewLock
        {
            // Exposes the named auto-reset event. It starts signalled; each WaitOne consumes the
            // signal, so a second waiter blocks until Set is called. Because it is a named system
            // event, the same name in another process refers to the same handle.
            get { return m_cancelEvent; }
        }

        /// <summary>
        /// Starts an asynchronous node request whose results go to previewCallbackRef. It first
        /// blocks on the shared event until an earlier operation sets it. On success the dialog
        /// stays disabled and the event stays reset, so PreivewLock must be set and the dialog
        /// re-enabled afterwards, or the next WaitOne blocks.
        /// </summary>
        public void SetDiscPreviewTreeviewItemDataAsync(uint MenuFolderID, IPreviewCallbackRef previewCallbackRef)
        {
            uint errCode = 0;
            DiscPreviewErrorType DiscPreviewErrorType = new DiscPreviewErrorType();
            //白画面回避
            bool MainUIInstanceStatus = true;
            //Wait for Cancel Action done
            //for IsBusy lock
            m_cancelEvent.WaitOne();
            //白画面回避
            if (null != m_BraveniaUI)
            {
                MainUIInstanceStatus = m_BraveniaUI.IsEnabeDialog;
                m_BraveniaUI.EnableDialog(false);
            }

            try
            {
                // previewCallbackRef must be a BDJDiscPreviewPage; when its ImagePath is
                // non-empty, CancelGetDetailsFileAsyc runs before the new request is issued.
                if(!string.IsNullOrEmpty(((BDJDiscPreviewPage)previewCallbackRef).ImagePath))
                {
                    m_DiscPreview.CancelGetDetailsFileAsyc(ref errCode, ref DiscPreviewErrorType);
                }
                m_DiscPreview.GetCurrentNodeInfoAsync(MenuFolderID, ref errCode, ref DiscPreviewErrorType, previewCallbackRef);
            }
            catch
            {
                // Any exception in the try block, including a failed cast or a null m_DiscPreview,
                // restores the dialog and sets the event before rethrowing, so the lock is not
                // left held.
                if (null != m_BraveniaUI && MainUIInstanceStatus)
                {
                    m_BraveniaUI.EnableDialog(true);
                }
                m_cancelEvent.Set();
                throw;
            }
                
            // Any result other than Success counts as a failure: the error is shown, the dialog is
            // restored and the event is set so the next request is not blocked.
            if (DiscPreviewErrorType != DiscPreviewErrorType.Success)
            {
                AuthoringServerErrorInfo authoringServerError = AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();
                // previewCallbackRef must also be a Page here, so that its Dispatcher can be
                // reached.
                authoringServerError.ApplicationAuthoringServerErrorInfo((AuthoringServerResult)errCode, ((Page)previewCallbackRef).Dispatcher);

                //白画面回避
                if (null != m_BraveniaUI)
                {
                    if (MainUIInstanceStatus)
                    {
                        m_BraveniaUI.EnableDialog(true);
                    }
                }


                //Set Event if Filed controal
                m_cancelEvent.Set();
            }

        }
        /// <summary>
        /// Reads node items from a details file path and writes the image path and parts back
        /// through ref. It never disables the dialog; it re-enables it only if it was disabled on
        /// entry, which is the state a successful async request leaves behind. It does nothing if
        /// no IDiscPreview is set.
        /// </summary>
        public void GetDiscPreviewTreeviewItemData(ref ObservableCollection<DiscPreviewSubOption> treeviewItemData,
                                                                                string discPreviewDetailFile,
                                                                                ref string discPreviewImagePath,
                                                                                ref Parts parts)
        {
            bool MainUIInstanceStatus = true;

            //白画面回避
            if (null != m_BraveniaUI)
            {
                MainUIInstanceStatus = m_BraveniaUI.IsEnabeDialog;
            }

            if (null != m_DiscPreview)
            {
                treeviewItemData = m_DiscPreview.GetCurrentNodeInfoAsync(discPreviewDetailFile,
                                                                                ref discPreviewImagePath,
                                                                                ref parts);

                // MainUIInstanceStatus stays true when no main UI is set, so EnableDialog is only
                // reached with a non-null m_BraveniaUI.
                if (!MainUIInstanceStatus)
                {
                    m_BraveniaUI.EnableDialog(true);
                }
            }

        }


        /// <summary>
        /// Replaces the stored IDiscPreview. After a null is passed, the synchronous fetches skip
        /// their work and the async request throws.
        /// </summary>
        public void InitDiscPreviewData(IDiscPreview DiscPreview)
        {
            if (null != m_DiscPreview)
            {
                m_DiscPreview = null;
            }

            m_DiscPreview = DiscPreview;
        }


        /// <summary>
        /// Stores the main UI whose dialog is disabled during fetches; passing null turns that
        /// handling off.
        /// </summary>
        public void InitDiscPreviewData(TemujinBaseUI BraveniaUI)
        {
            if (null != m_BraveniaUI)
            {
                m_BraveniaUI = null;
            }

            m_BraveniaUI = BraveniaUI;
        }

        /// <summary>
        /// Stores the editor read by SetContentEditPlaylistData; passing null clears it, and that
        /// method then leaves the caller's collection untouched.
        /// </summary>
        public void InitDiscPreviewData(IContentsEditor ContentsEditor)
        {
            if (ContentsEditor != null)
            {
                if (null != m_ContentsEditor)
                {
                    m_ContentsEditor = null;
                }
                m_ContentsEditor = ContentsEditor;
            }
            else
            {
                m_ContentsEditor = null;
            }

        }

        public delegate void SettingDiscPreviewTreeviewItemFocusDelegate(TreeViewItem CurrentItem, Page DiscPreviewUI);
        /// <summary>
        /// Focuses the given tree item on the page's UI thread. When called from another thread, it
        /// re-posts itself through BeginInvoke at Send priority and returns at once, so the focus
        /// happens later and the caller cannot rely on it having taken effect.
        /// </summary>
        public void SettingDiscPreviewTreeviewItemFocus(TreeViewItem CurrentItem, Page DiscPreviewUI)
        {
            bool isUiThread = DiscPreviewUI.CheckAccess();

            if (isUiThread)
            {
                // A null item is ignored.
                if ((null != CurrentItem))
                {
                    CurrentItem.Focus();
                }
            }
            else
            {
                DiscPreviewUI.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                    new SettingDiscPreviewTreeviewItemFocusDelegate(SettingDiscPreviewTreeviewItemFocus),
                    CurrentItem,
                    DiscPreviewUI);
            }
        }

        /// <summary>
        /// Asks the preview to prepare its tree data and returns whether that worked. It holds the
        /// shared event around StartPreviewReady and sets it on both exit paths; the early return
        /// for a missing preview comes before WaitOne, so it needs no Set.
        /// </summary>
        private bool GetDiscPreviewTreeData(Page DiscPreviewUI)
        {

            if (null == m_DiscPreview)
            {
                return false;
            }

            uint errorCode = 0;

            //Wait for Cancel Action done
            //for IsBusy lock
            m_cancelEvent.WaitOne();

            //調査データ作成
            DiscPreviewErrorType result = new DiscPreviewErrorType();


            bool bret = m_DiscPreview.StartPreviewReady(ref errorCode, ref result);

            ////結果判定しエラーダイアログを表示
            if (!bret)
            {
                // Only safety-check and connection failures show the server error dialog; other
                // failures just return false.
                if (result == DiscPreviewErrorType.SafetyCheckError ||
                        result == DiscPreviewErrorType.ConnectError)
                {
                    //Online コンテンツメッセージUIの対応エラーを表示する。(2011/03/30)
                    AuthoringServerErrorInfo authoringServerError = AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();
                    authoringServerError.ApplicationAuthoringServerErrorInfo((AuthoringServerResult)errorCode, DiscPreviewUI.Dispatcher);
                }
                //Operation is Done, release Lock
                m_cancelEvent.Set();
                return false;
            }

            //Operation is Done, release Lock
            m_cancelEvent.Set();
            return true;
        }

        /// <summary>
        /// On success, data is replaced with the preview's tree. On failure, the caller's object is
        /// kept but its root menu folder list is emptied, so nodes from an earlier load do not
        /// remain; a null data, root menu or list is left alone.
        /// </summary>
        private void SetDiscPreviewData(ref DiscPreviewTreeData data, Page DiscPreviewUI)
        {
            if (GetDiscPreviewTreeData(DiscPreviewUI))
            {
                data = m_DiscPreview.GetDiscPreviewTreeData();
            }
            else
            {
                if (null == data)
                {
                    return;
                }
                if (null == data.RootMenu || null == data.RootMenu.MenuFolderList)
                {
                    return;
                }
                data.RootMenu.MenuFolderList.Clear();
            }
        }

        /// <summary>
        /// 調査結果がAvailabilityか判定する。
        /// Availabilityはtrue,未である場合はfalseを戻す
        /// </summary>
        /// <param name="data"></param>
        /// <param name="DiscPreviewUI"></param>
        public bool IsDiscPreviewDataAvailability(ref DiscPreviewTreeData data, Page DiscPreviewUI)
        {
            // After a failed load the folder list has been cleared, so the count check below
            // returns false.
            SetDiscPreviewData(ref data, DiscPreviewUI);

            // Any missing level, or an empty root folder list, counts as unavailable.
            if (null == data
                || null == data.RootMenu
                || null == data.RootMenu.MenuFolderList
                || 0 == data.RootMenu.MenuFolderList.Count)
            {
                return false;
            }

            return true;
        }




        /// <summary>
        /// Refreshes the playlist collection from the contents editor. The caller's existing
        /// collection is cleared in place before the reference is replaced, so anything still bound
        /// to the old object sees it empty. The new value is null when the editor returns no
        /// playlists.
        /// </summary>
        public void SetContentEditPlaylistData(ref ObservableCollection<PlaylistData> playlistdata)
        {
            if (null != m_ContentsEditor)
            {
                if (null != playlistdata)
                {
                    playlistdata.Clear();
                }

                ObservableCollection<PlaylistData> playlist = new ObservableCollection<PlaylistData>();
                m_ContentsEditor.GetPlaylistData(playlist);
                playlistdata = this.DeleteNullPlayList(playlist);

            }
        }


        /// <summary>
        /// plylistがnullならnullを戻す
        /// player listがnullならnullを戻す
        /// </summary>
        /// <param name="playlistdata"></param>
        private ObservableCollection<PlaylistData> DeleteNullPlayList(ObservableCollection<PlaylistData> playlistdata)
        {
            //playlistがnullならnullを戻す
            if (null == playlistdata)
            {
                return null;
            }

            //player listがnullならnullを戻す
            if (playlistdata.Count == 0)
            {
                return null;
            }

            //playlistdataをコピー
            ObservableCollection<PlaylistData> playlist = new ObservableCollection<PlaylistData>();
            int playlistcount = playlistdata.Count;
            for (int i = 0; i < playlistcount; i++)
            {
                if (playlistdata[i].ContentsData.Count != 0 || playlistdata[i].IsAddModel)
                {
                    if (playlistdata[i].Icon != null)
                    {
                        playlist.Add(playlistdata[i]);
                    }
                }
            }

            return playlist;
        }

        /// <summary>
        /// Marks which tree nodes start expanded. In BD Info mode, an empty playlist name opens the
        /// first path down the tree; otherwise the name-taking walk is used. BDJ mode does the
        /// same, except that reading from a project or going to the top menu always opens the first
        /// path. A null collection does nothing.
        /// </summary>
        public void SetTreeviewItemOpenStatus(ObservableCollection<DiscPreviewMenuFolder> topMenuCollection, 
                                                string curPlaylistName,
                                                bool IsBdjMode, 
                                                bool isReadFromProject, 
                                                bool isToTopMenu)
        {
            if (topMenuCollection == null)
            {
                return;
            }

            if (!IsBdjMode)
            {
                // BD Info Mode
                if (string.IsNullOrEmpty(curPlaylistName))
                {
                    SelectPlaylistNameInPlaylistCollection(topMenuCollection);
                }
                else
                {
                    SelectPlaylistNameInPlaylistCollection(topMenuCollection, curPlaylistName);
                }
            }
            else
            {
                // BDJ Mode
                if(isReadFromProject || isToTopMenu)
                {
                    SelectPlaylistNameInPlaylistCollection(topMenuCollection);
                }
                else 
                {
                    if (string.IsNullOrEmpty(curPlaylistName))
                    {
                        SelectPlaylistNameInPlaylistCollection(topMenuCollection);
                    }
                    else
                    {
                        SelectPlaylistNameInPlaylistCollection(topMenuCollection, curPlaylistName);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the tree and opens nodes by type. It returns false for a null or empty collection
        /// and true otherwise. Which nodes open depends only on their type; curPlaylistName is
        /// passed down unchanged at each level. TopMenu and PartOfPlayLists nodes always open and
        /// recurse, PlayList nodes open, and online and other nodes are skipped.
        /// </summary>
        private bool SelectPlaylistNameInPlaylistCollection(ObservableCollection<DiscPreviewMenuFolder> menuFolderCollection, string curPlaylistName)
        {
            if (menuFolderCollection == null ||
                menuFolderCollection.Count == 0)
            {
                return false;
            }

            for (int index = 0; index < menuFolderCollection.Count; index++)
            {
                AuthoringServerXmlFileNodeTpye nodetype = this.SetCurrentTreeviewItemTpye(menuFolderCollection[index].MenuFolderType);
                switch (nodetype)
                {
                    case AuthoringServerXmlFileNodeTpye.PartOfOnlinePlayLists:
                    case AuthoringServerXmlFileNodeTpye.OnlinePlayLists:
                    case AuthoringServerXmlFileNodeTpye.OnlinePlayList:
                    case AuthoringServerXmlFileNodeTpye.OnlineChapters:
                    case AuthoringServerXmlFileNodeTpye.OtherNodeTpye:
                        break;

                    case AuthoringServerXmlFileNodeTpye.TopMenu:
                        menuFolderCollection[index].OpenFlag = true;
                        this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[index].MenuFolderList, curPlaylistName);
                        break;

                    case AuthoringServerXmlFileNodeTpye.PlayLists:
                        // The recursive call returns true whenever the child list is non-empty, so
                        // a PlayLists folder opens exactly when it has children; the first-path
                        // walk then also runs on those children.
                        if (this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[index].MenuFolderList, curPlaylistName))
                        {
                            menuFolderCollection[index].OpenFlag = true;
                        }
                        this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[index].MenuFolderList);
                        break;

                    case AuthoringServerXmlFileNodeTpye.PartOfPlayLists:
                        menuFolderCollection[index].OpenFlag = true;
                        this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[index].MenuFolderList, curPlaylistName);
                        break;

                    case AuthoringServerXmlFileNodeTpye.PlayList:
                        menuFolderCollection[index].OpenFlag = true;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Opens only the first path down the tree: the loop returns at index 1, so only the first
        /// node at each level is examined. Example: TopMenu, then PlayLists, then PartOfPlayLists,
        /// then PlayList opens one node per level and leaves later siblings closed.
        /// </summary>
        private void SelectPlaylistNameInPlaylistCollection(ObservableCollection<DiscPreviewMenuFolder> menuFolderCollection)
        {
            if (menuFolderCollection == null ||
                menuFolderCollection.Count == 0)
            {
                return;
            }

            for (int index = 0; index < menuFolderCollection.Count; index++)
            {
                if (index > 0)
                {
                    return;
                }

                AuthoringServerXmlFileNodeTpye nodetype = this.SetCurrentTreeviewItemTpye(menuFolderCollection[0].MenuFolderType);
                switch (nodetype)
                {
                    case AuthoringServerXmlFileNodeTpye.OnlineChapters:
                    case AuthoringServerXmlFileNodeTpye.OtherNodeTpye:
                        break;

                    case AuthoringServerXmlFileNodeTpye.TopMenu:
                        menuFolderCollection[0].OpenFlag = true;
                        if (null != menuFolderCollection[0].MenuFolderList && 0 != menuFolderCollection[0].MenuFolderList.Count)
                        {
                            this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[0].MenuFolderList);
                        }
                        else if (null != menuFolderCollection[0].OnlinePlayListsList && 0 != menuFolderCollection[0].OnlinePlayListsList.Count)//for Global Menu
                        {
                            this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[0].OnlinePlayListsList);
                        }
                        break;
                    case AuthoringServerXmlFileNodeTpye.PlayLists:
                    case AuthoringServerXmlFileNodeTpye.OnlinePlayLists:
                        // Unlike the other cases, this scans the whole level and opens the first
                        // folder whose child list is non-null, then stops; if no folder has one,
                        // nothing at this level opens.
                        foreach (DiscPreviewMenuFolder menu in menuFolderCollection)//11113 Fix: fix first play list not open at default
                        {
                            if (null != menu.MenuFolderList)
                            {
                                menu.OpenFlag = true;
                                this.SelectPlaylistNameInPlaylistCollection(menu.MenuFolderList);
                                break;
                            }
                        }
                        break;

                    case AuthoringServerXmlFileNodeTpye.PartOfPlayLists:
                    case AuthoringServerXmlFileNodeTpye.PartOfOnlinePlayLists:
                        menuFolderCollection[0].OpenFlag = true;
                        // A null or empty child list makes the recursive call return at once.
                        this.SelectPlaylistNameInPlaylistCollection(menuFolderCollection[0].MenuFolderList);
                        break;

                    case AuthoringServerXmlFileNodeTpye.PlayList:
                    case AuthoringServerXmlFileNodeTpye.OnlinePlayList:
                        menuFolderCollection[0].OpenFlag = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Node kinds the two walks switch on; SetCurrentTreeviewItemTpye maps each folder's type
        /// string to one of these.
        /// </summary>
        private enum AuthoringServerXmlFileNodeTpye
        {
            /// <summary>
            /// Top menu 1
            /// </summary>
            TopMenu = 1,

            /// <summary>
            /// play lists 2
            /// </summary>
            PlayLists = 2,

            /// <summary>
            /// part of playlists  3
            /// </summary>
            PartOfPlayLists = 3,

            /// <summary>
            /// playlist 4
            /// </summary>
            PlayList = 4,

            /// <summary>
            /// Online play lists 5
            /// </summary>
            OnlinePlayLists = 5,

            /// <summary>
            /// Part of OnlinePlayLists 6
            /// </summary>
            PartOfOnlinePlayLists = 6,

            /// <summary>
            /// Online playlist 7
            /// </summary>
            OnlinePlayList = 7,

            /// <summary>
            /// OnlineChaptersNodes 8
            /// </summary>
            OnlineChapters = 8,

            /// <summary>
            /// OtherNodeTpye 9
            /// </summary>
            OtherNodeTpye = 9
        }
        /// <summary>
        /// Maps a folder's type string to its enum value by exact, case-sensitive comparison. Any
        /// unmatched string, and "Chapters", give OtherNodeTpye, which both walks skip. The
        /// argument must not be null, because Equals is called on it.
        /// </summary>
        private DiscPreviewManger.AuthoringServerXmlFileNodeTpye SetCurrentTreeviewItemTpye(string currentTreeviewItemTpye)
        {
            if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_TOPMENU))
            {
                return AuthoringServerXmlFileNodeTpye.TopMenu;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_MENUFOLDERLIST))
            {
                return AuthoringServerXmlFileNodeTpye.PartOfPlayLists;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_MENUFOLDERLIST_CHAPTER))
            {
                return AuthoringServerXmlFileNodeTpye.OtherNodeTpye;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_PLAYLIST))
            {
                return AuthoringServerXmlFileNodeTpye.PlayList;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_PLAYLISTS))
            {
                return AuthoringServerXmlFileNodeTpye.PlayLists;
            }
            //Online
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_ONLINEPLAYLISTS))
            {
                return AuthoringServerXmlFileNodeTpye.OnlinePlayLists;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_PARTOFONLINEPLAYLISTS))
            {
                return AuthoringServerXmlFileNodeTpye.PartOfOnlinePlayLists;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_ONLINEPLAYLIST))
            {
                return AuthoringServerXmlFileNodeTpye.OnlinePlayList;
            }
            else if (currentTreeviewItemTpye.Equals(TREEITEMTPYE_ONLINECHAPTERS))
            {
                return AuthoringServerXmlFileNodeTpye.OnlineChapters;
            }
            else
            {
                return AuthoringServerXmlFileNodeTpye.OtherNodeTpye;
            }
        }

        /// <summary>
        /// Returns the main UI set through InitDiscPreviewData, or null if none has been set.
        /// </summary>
        public TemujinBaseUI MainUIInstance
        {
            get { return m_BraveniaUI; }
        }
    }
}
