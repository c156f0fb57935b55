/*
 * Handles user interaction on the BD-J disc preview page: hover and click on tree items, the
 * playlist pull-down menu, top-menu selection, the Return key, the add-content dialog, and the
 * callbacks of asynchronous preview authoring. A tree click is deferred through a timer
 * (StartClickTimer, then m_clicTimer_Elapsed, then ResponseClickItem). That path either toggles a
 * non-selectable item or records the selection and starts a background thread to bind the folder's
 * data. Folder data comes from DiscPreviewManger.SingLetonDiscPreviewManger, either synchronously
 * or through this page's PreviewProgress callback, and both paths end in
 * BDJSettingSubMenuCollection, which rebuilds the pull-down, restores focus and creates the
 * preview layout. The methods share m_DiscPreviewTreeData, m_currentMenuFolderID,
 * m_selectableMenuFolderID, m_currentMenuFolder and m_isUpdate, and those that touch controls move
 * themselves onto the Dispatcher thread when called from another thread.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Bravenia.Logic.DiscPreview;
using PlayContents = Bravenia.Logic.DiscPreview.PlayContents;
using Image = System.Windows.Controls.Image;
using Bravenia.UI.ResourceLoad;
using System.Windows.Media.Imaging;
using System.Windows;
using Bravenia.UI.Play;
using System.Collections;
using Bravenia.Utility;
using System.Timers;
using System.Windows.Input;
using System.Threading;
using ASProxy;
using Temujin.Model;
using System.Collections.ObjectModel;
using Bravenia.UI.Base.DiscPreviewData;
using Bravenia.UI.Base.PreviewInlineEdit;
using ResourceLoad;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewPage
    {
        #region menuPlaylist_Subcontent_item_click
        /// <summary>
        /// Runs a command picked from the playlist pull-down. The trimmed CommandType decides the
        /// action: the help types open a help page, the normal-order type starts online playback
        /// and the untaken-album type calls OnlineUntakenOnlineAlbum. Any other command has its
        /// PlayContentsList flattened into one list of content definitions, which then opens the
        /// movie player, or the slide show editor for the image type.
        /// </summary>
        private void OnBDJSubMenuPlayList(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // A MenuItem that has children only opens its submenu, so no command runs for it.
            if (item.Items.Count > 0)
            {
                return;
            }
            DiscPreviewCommand playListCommand = new DiscPreviewCommand();
            // The child items are generated from a CommandList (see BDJSettingMenuItemCollection),
            // so WPF sets each generated MenuItem's Header to its DiscPreviewCommand.
            playListCommand = item.Header as DiscPreviewCommand;
            // Each check compares the trimmed type against one of the page's type constants and
            // returns on a match, so the order of these checks decides which handler runs when a
            // command could match more than one.
            if (playListCommand.CommandType.ToString().Trim() == DISCPREVIEW_COMMANDTPYE_ORDERBYNEWCOMMENT)
            {
                BDJHelp(HELP_MAIN_ID_PLAY_ONLINEALBUM_NEWCOMMENT);
                return;
            }
            if (playListCommand.CommandType.ToString().Trim() == DISCPREVIEW_COMMANDTPYE_ORDERBYUPLOAD)
            {
                BDJHelp(HELP_MAIN_ID_PLAY_ONLINEALBUM_UPLOAD);
                return;
            }
            if (playListCommand.CommandType.ToString().Trim() == DISCPREVIEW_COMMANDTPYE_ORDERBYNORMAL)
            {
                // Online playback reads only the first PlayContents entry; see BDJOnlinePlay.
                BDJOnlinePlay(playListCommand);
                return;
            }
            if (DISCPREVIEW_COMMANDTPYE_UNTAKENONLINEALBUM == playListCommand.CommandType.ToString().Trim())
            {
                OnlineUntakenOnlineAlbum();
                return;
            }
            if (playListCommand.CommandType.ToString().Trim() == DISCPREVIEW_COMMANDTPYE_SYS)
            {
                BDJHelp(HELP_MAIN_ID_PLAY_MIX);
                return;
            }
            if (playListCommand.CommandType.ToString().Trim() == DISCPREVIEW_COMMANDTPYE_DIS)
            {
                BDJHelp(HELP_MAIN_ID_PLAY_RADOM);
                return;
            }
            if (playListCommand == null)
            {
                return;
            }
            // Past this point the command needs at least one PlayContents entry; an empty list
            // plays nothing.
            if (playListCommand.PlayContentsList == null)
            {
                return;
            }
            if (playListCommand.PlayContentsList.Count == 0)
            {
                return;
            }

            ArrayList tmpAry = new ArrayList();
            ArrayList aryCommand = new ArrayList();

            // Besides building the lists, BDJSettingPlayList sets m_contentStartIndex, which
            // BDJCallPlaylist passes to the movie player as its start position.
            tmpAry = BDJSettingPlayList(playListCommand.PlayContentsList);

            // BDJSettingPlayList returns one inner ArrayList per PlayContents entry, and these
            // loops join them in order into one flat list. Example: inner lists of 2 and 3 items
            // give aryCommand 5 items, first list first.
            for (int i = 0; i < tmpAry.Count; i++)
            {
                for (int j = 0; j < (tmpAry[i] as ArrayList).Count; j++)
                {
                    aryCommand.Add((tmpAry[i] as ArrayList)[j]);
                }
            }

            // Every type except the image type goes to the movie player with the flat list. The
            // image type goes to the slide show editor with a three-part parameter built below.
            if (playListCommand.CommandType.ToString().Trim() != DISCPREVIEW_COMMANDTPYE_IMAGE)
            {
                if (aryCommand == null || aryCommand.Count == 0)
                {
                    return;
                }
                BDJCallPlaylist(TemujinChildrenUIType.PlayMovieUI, aryCommand);
            }
            else
            {
                if (aryCommand == null || aryCommand.Count == 0)
                {
                    return;
                }
                // An image command without slide show settings is dropped, because the editor
                // parameter needs its play time and shuffle flag.
                if (playListCommand.SliderShowInfo == null)
                {
                    return;
                }
                // The parameter passed to SliderShowEditUI is laid out as follows: [0] the flat
                // content list, [1] a list with the play time first and then one trimmed path per
                // background audio, [2] the shuffle flag. Example: PlayTime 5 with two audio files
                // gives arySliderInfo = [5, pathA, pathB].
                ArrayList aryMix = new ArrayList();
                ArrayList arySliderInfo = new ArrayList();
                aryMix.Add(aryCommand);
                arySliderInfo.Add(playListCommand.SliderShowInfo.PlayTime);
                if (playListCommand.SliderShowInfo.AudioList != null && playListCommand.SliderShowInfo.AudioList.Count != 0)
                {
                    foreach (DiscPreviewAudio bgMusicCommand in playListCommand.SliderShowInfo.AudioList)
                    {
                        arySliderInfo.Add(bgMusicCommand.ContentPath.ToString().Trim());
                    }
                }
               
                aryMix.Add(arySliderInfo);
                aryMix.Add(playListCommand.SliderShowInfo.isUseShuffle);

                BDJCallPlaylist(TemujinChildrenUIType.SliderShowEditUI, aryMix);
            }
        }

        /// <summary>
        /// Starts an online slide show from the first PlayContents entry. It takes the ContentDef
        /// at StartPoint, and if that is a PartsContenDefOnlineStill it copies the index, playlist
        /// ID and service ID into a new OnlineSource. It then switches to OnlineSlideShowUI with a
        /// two-element list: the OnlineSource and either a SliderShowInfo or null. When the first
        /// entry's Count is 0, the album is handled as untaken instead.
        /// </summary>
        private void BDJOnlinePlay(DiscPreviewCommand onlinePlayCommand)
        {
            if (onlinePlayCommand.PlayContentsList != null && onlinePlayCommand.PlayContentsList.Count != 0)
            {
                if (onlinePlayCommand.PlayContentsList[0].Count != 0)
                {
                    if (onlinePlayCommand.PlayContentsList[0].ContentDef != null && onlinePlayCommand.PlayContentsList[0].ContentDef.Count != 0)
                    {
                        int currentIndex = onlinePlayCommand.PlayContentsList[0].StartPoint;
                        // StartPoint is used only when it is below ContentDef.Count. Example:
                        // StartPoint 3 with 3 definitions starts nothing.
                        if (currentIndex < onlinePlayCommand.PlayContentsList[0].ContentDef.Count)
                        {
                            PartsContenDefOnlineStill onlineStill = onlinePlayCommand.PlayContentsList[0].ContentDef[currentIndex] as PartsContenDefOnlineStill;
                            if (onlineStill != null)
                            {
                                OnlineSource options = new OnlineSource();
                                options.index = onlineStill.onlineSource.index;
                                options.playListId = onlineStill.onlineSource.playListId;
                                options.serviceId = onlineStill.onlineSource.serviceId;

                                ArrayList param = new ArrayList();
                                param.Add(options);

                                if (onlinePlayCommand.SliderShowInfo != null)
                                {
                                    ArrayList filelList = new ArrayList();
                                    SliderShowInfo slideInfo = null;
                                    foreach (Bravenia.Logic.DiscPreview.DiscPreviewAudio aud in onlinePlayCommand.SliderShowInfo.AudioList)
                                    {
                                        filelList.Add(aud.ContentPath);
                                    }
                                    // With no audio paths slideInfo stays null, so the second
                                    // parameter is null, the same as when the command has no
                                    // SliderShowInfo. The play time is cast to int for
                                    // SliderShowInfo.
                                    if (filelList.Count != 0)
                                    {
                                        slideInfo = new SliderShowInfo(filelList, (int)onlinePlayCommand.SliderShowInfo.PlayTime, onlinePlayCommand.SliderShowInfo.isUseShuffle);
                                    }
                                    param.Add(slideInfo);
                                }
                                else
                                {
                                    param.Add(null);
                                }

                                this.m_TemujinUI.ChangeUI(TemujinChildrenUIType.OnlineSlideShowUI, param);
                            }
                        }
                    }
                }
                else
                {
                    OnlineUntakenOnlineAlbum();
                }
            }
        }

        /// <summary>
        /// Switches the main UI (m_TemujinUI) to the given child UI with a playlist. A call from
        /// another thread queues itself with BeginInvoke at Send priority and returns before the
        /// switch takes place. Null or empty lists are ignored, and so are calls made before the
        /// main UI is set.
        /// </summary>
        private void BDJCallPlaylist(TemujinChildrenUIType playdisc, ArrayList tempPlaylist)
        {
            if (tempPlaylist != null && tempPlaylist.Count > 0 && this.m_TemujinUI != null)
            {
                if (this.Dispatcher.CheckAccess())
                {
                    if (playdisc == TemujinChildrenUIType.PlayMovieUI)
                    {
                        // For the movie player the list is wrapped with the stored start content
                        // and chapter indexes. Both are then reset to -1, so a later play gets no
                        // preset position unless they are set again.
                        DiscPreviewListPlayInfo param = default(DiscPreviewListPlayInfo);
                        param.mediaProList = tempPlaylist;
                        param.startContentIndex = m_contentStartIndex;
                        param.startChapterIndex = m_chapterStartIndex;
                        this.m_TemujinUI.ChangeUI(playdisc, param);

                        m_contentStartIndex = -1;
                        m_chapterStartIndex = -1;
                    }
                    else
                    {
                        this.m_TemujinUI.ChangeUI(playdisc, tempPlaylist);
                    }
                }
                else
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                               new BDJCallPlaylistdelegate(BDJCallPlaylist), playdisc, tempPlaylist);
                }
            }
        }

        /// <summary>
        /// Turns each PlayContents entry into the part of its converted content definitions that
        /// runs from From to From + Count, and returns one ArrayList per entry. Returns null for an
        /// empty input. The loop stops at the first entry that has no ContentDef and keeps the
        /// slices built before it.
        /// </summary>
        private ArrayList BDJSettingPlayList(ObservableCollection<PlayContents> suboptionlist)
        {
            ArrayList arraycontent = new ArrayList();
            int commandcount = 0;
            if (suboptionlist.Count == 0)
            {
                return null;
            }
            commandcount = suboptionlist.Count;
            for (int i = 0; i < commandcount; i++)
            {
                if (suboptionlist[i].ContentDef == null || suboptionlist[i].ContentDef.Count == 0)
                {
                    break;
                }
                int contentcount = suboptionlist[i].Count;
                ArrayList arryContentDef = new ArrayList();
                arryContentDef = BDJSettingDiscPreviewContenDef(suboptionlist[i].ContentDef);
                if (arryContentDef != null)
                {
                    ArrayList arraycontentdef_playlist = new ArrayList();
                    // The start position is stored relative to the slice. Example: From 2 and
                    // StartPoint 4 give m_contentStartIndex 2. With several entries, the last
                    // converted entry sets the value.
                    m_contentStartIndex = suboptionlist[i].StartPoint - suboptionlist[i].From;
                    // Indexes at or past ContentDef.Count are skipped, so a range that runs past
                    // the end is cut short. Example: From 1, Count 5 and 4 definitions add items
                    // 1, 2 and 3. The converted list is indexed with the bound of ContentDef, so
                    // both lists are read as having the same length.
                    for (int j = suboptionlist[i].From, count = suboptionlist[i].From + suboptionlist[i].Count; j < count; j++)
                    {
                        if (j < suboptionlist[i].ContentDef.Count)
                        {
                            arraycontentdef_playlist.Add(arryContentDef[j]);
                        }
                    }

                    arraycontent.Add(arraycontentdef_playlist);
                }
                // An entry whose Count is 0 clears every slice collected so far, including those
                // of earlier entries, and the loop then goes on with the next entry.
                if (contentcount == 0)
                {
                    arraycontent.Clear();
                }
            }
            return arraycontent;
        }
        /// <summary>
        /// Keeps only the files that have no chapters; settingMovieList below keeps the rest, so
        /// together they split a list by ChapterList.Count. The foreach casts every element to
        /// MediaFileProperty, so another element type throws.
        /// </summary>
        private ArrayList settingImageList(ArrayList arraylist)
        {
            ArrayList arrayImagelist = new ArrayList();
            foreach (MediaFileProperty fileProperty in arraylist)
            {
                if (fileProperty.ChapterList.Count == 0)
                {
                    arrayImagelist.Add(fileProperty);
                }
            }
            return arrayImagelist;
        }

        private ArrayList settingMovieList(ArrayList arraylist)
        {
            ArrayList arrayMovielist = new ArrayList();
            foreach (MediaFileProperty fileProperty in arraylist)
            {
                if (fileProperty.ChapterList.Count > 0)
                {
                    arrayMovielist.Add(fileProperty);
                }
            }
            return arrayMovielist;
        }

        #endregion

        #region treeview_item_fouse
        /// <summary>
        /// Returns the DiscPreviewMenuFolder shown by a tree item's template. It finds the grid
        /// named Thumnail_01 in the given grid's name scope, then its PART_Header presenter, and
        /// returns that presenter's Content. When the content is not a menu folder, it falls back
        /// to the first root folder, or to null when no tree data is loaded.
        /// </summary>
        private DiscPreviewMenuFolder BDJSettingTreeItemGrid(Grid tempgrid)
        {
            Grid gd = new Grid();
            gd = tempgrid.FindName("Thumnail_01") as Grid;
            if (gd == null)
            {
                return null;
            }

            ContentPresenter tmpPresenter = new ContentPresenter();
            tmpPresenter = gd.FindName("PART_Header") as ContentPresenter;
            DiscPreviewMenuFolder tmpMenuFolder = new DiscPreviewMenuFolder();
            tmpMenuFolder = tmpPresenter.Content as DiscPreviewMenuFolder;
            if (tmpMenuFolder == null)
            {
                if (m_DiscPreviewTreeData == null)
                {
                    return null;
                }

                return m_DiscPreviewTreeData.RootMenu.MenuFolderList[0];
            }
            return tmpMenuFolder;
        }


        /// <summary>
        /// Swaps the expander arrow between its hover (over_down) and normal images. The open or
        /// closed variant follows the IsExpanded value of the owning TreeViewItem, which must be
        /// the grid's TemplatedParent; otherwise the image is left as it is.
        /// </summary>
        private void BDJSettingFouseMouseEnterTOggleButtonStatus(Grid temp, DiscPreviewMenuFolder tempdata, BDJMouseMoveTreeItemStatus status)
        {
            if (temp == null)
            {
                return;
            }

            ToggleButton tmp_button = temp.FindName("Expander") as ToggleButton;
            if (tmp_button != null)
            {
                Image expandimage = tmp_button.Template.FindName("ExpandImage", tmp_button) as Image;
                if (expandimage != null)
                {
                    TreeViewItem tmpitem = new TreeViewItem();
                    tmpitem = temp.TemplatedParent as TreeViewItem;
                    if (status == BDJMouseMoveTreeItemStatus.MouseEnterTreeviewItem && tmpitem != null)
                    {
                        if (!tmpitem.IsExpanded)
                        {
                            // Images come from Application.Current.Resources by key. A missing key
                            // or a resource that is not a BitmapImage leaves Source null.
                            expandimage.Source = Application.Current.Resources["icon-close_over_down"] as BitmapImage;
                        }
                        else
                        {
                            expandimage.Source = Application.Current.Resources["icon-open_over_down"] as BitmapImage;
                        }
                    }
                    if (status == BDJMouseMoveTreeItemStatus.MouseLeaveTreeviewItem && tmpitem != null)
                    {
                        if (!tmpitem.IsExpanded)
                        {
                            expandimage.Source = Application.Current.Resources["icon-close_normal"] as BitmapImage;
                        }
                        else
                        {
                            expandimage.Source = Application.Current.Resources["icon-open_normal"] as BitmapImage;
                        }
                    }
                    // UpdateLayout makes the tree re-measure at once, so the new icon shows within
                    // this handler.
                    BDJTreeview.UpdateLayout();
                }
            }
        }


        /// <summary>
        /// Applies the hover state to a tree row. The sender's parent must be a Grid that holds the
        /// template parts. The hover expander image is set first; the mouse-over highlight is then
        /// shown only when the row's folder is selectable (SelectTable) and hidden otherwise, so
        /// non-selectable rows never get the highlight.
        /// </summary>
        private void BDJSettingFouseTreeItemStatus(Grid temp)
        {
            if (temp == null)
            {
                return;
            }

            DiscPreviewMenuFolder tmpItem = new DiscPreviewMenuFolder();
            if (!(temp.Parent is Grid))
            {
                return;
            }
            tmpItem = BDJSettingTreeItemGrid(temp.Parent as Grid);

            BDJSettingFouseMouseEnterTOggleButtonStatus(temp, tmpItem, BDJMouseMoveTreeItemStatus.MouseEnterTreeviewItem);

            if (tmpItem != null && tmpItem.SelectTable == true)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_Focus, temp);
            }
            else
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, temp);
            }
        }

        /// <summary>
        /// The top menu row and ordinary rows share the same enter path,
        /// BDJSettingFouseTreeItemStatus.
        /// </summary>
        private void OnBDJTopMenuFouseMouseEnter(object sender, MouseEventArgs e)
        {
            Grid tmpGrid = new Grid();
            tmpGrid = sender as Grid;
            BDJSettingFouseTreeItemStatus(tmpGrid);

        }

        /// <summary>
        /// Leaving the top menu hides the highlight found through the parent grid. Unlike
        /// OnBDJFouseMouseLeave, it does not restore the normal expander image.
        /// </summary>
        private void OnBDJTopMenuFouseMouseLeave(object sender, MouseEventArgs e)
        {
            Grid ParentGrid = new Grid();
            if (!(sender is Grid))
            {
                return;
            }
            ParentGrid = (sender as Grid).Parent as Grid;
            if (ParentGrid != null)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, ParentGrid);
            }
        }

        private void OnBDJFouseMouseEnter(object sender, MouseEventArgs e)
        {
            Grid tmpGrid = new Grid();
            tmpGrid = sender as Grid;
            BDJSettingFouseTreeItemStatus(tmpGrid);

        }

        /// <summary>
        /// Hides the highlight and restores the normal expander image. Both are looked up through
        /// the parent grid, while the enter path uses the sender itself.
        /// </summary>
        private void OnBDJFouseMouseLeave(object sender, MouseEventArgs e)
        {
            Grid ParentGrid = new Grid();
            if (!(sender is Grid))
            {
                return;
            }
            ParentGrid = (sender as Grid).Parent as Grid;
            if (ParentGrid != null)
            {
                ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus, ParentGrid);
                DiscPreviewMenuFolder CurItemData = new DiscPreviewMenuFolder();
                CurItemData = BDJSettingTreeItemGrid(ParentGrid);
                if (CurItemData != null)
                {
                    BDJSettingFouseMouseEnterTOggleButtonStatus(ParentGrid, CurItemData, BDJMouseMoveTreeItemStatus.MouseLeaveTreeviewItem);
                }
            }
        }

        /// <summary>
        /// Returns false only while the recorded playlist type equals string.Empty, that is, until
        /// BDJSettingCurItemData has stored a type for a selectable item.
        /// </summary>
        private bool BDJGetCurPlaylistType()
        {
            if (m_CurClickTreeItemPlaylistContentType == string.Empty)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Stores the folder type only for selectable items; a non-selectable item leaves the
        /// previously stored type in place.
        /// </summary>
        private void BDJSettingCurItemData(DiscPreviewMenuFolder tempItem)
        {
            if (tempItem.SelectTable == true)
            {
                m_CurClickTreeItemPlaylistContentType = tempItem.MenuFolderType.ToString().Trim();
            }
        }

        /// <summary>
        /// Starts BDJThreadBindDataForClickTreeviewItem.ThreadRun on a new background thread for
        /// the folder, so the binding runs off the UI thread, and IsBackground keeps that thread
        /// from holding the process open. Nothing starts while the main UI reports that the disc
        /// title has changed.
        /// </summary>
        private void BDJSettingThreadBinddata(DiscPreviewMenuFolder tempItem)
        {
            if (this.m_TemujinUI != null && this.m_TemujinUI.IsDiscTitleChanged == true)
            {
                return;
            }
            BDJThreadBindDataForClickTreeviewItem tempthread = new BDJThreadBindDataForClickTreeviewItem(tempItem, this, m_ClickTreeviewitem);
            Thread thread = new Thread(tempthread.ThreadRun);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Created on the first click and reused after that; its Sender property carries the
        /// clicked object to the elapsed handler.
        /// </summary>
        private TimerEx m_clicTimer;

        /// <summary>
        /// Defers click handling. Each call stops a running timer, stores the newest sender and
        /// starts the timer again, so when the timer fires only the latest sender is handled.
        /// </summary>
        public void StartClickTimer(object sender)
        {
            if (m_clicTimer == null)
            {
                m_clicTimer = new TimerEx(sender);
                m_clicTimer.Elapsed += new ElapsedEventHandler(m_clicTimer_Elapsed);
            }
            else
            {
                m_clicTimer.Sender = sender;
                m_clicTimer.Stop();
            }
            m_clicTimer.Start();
        }

        /// <summary>
        /// Runs on a timer thread. The timer is stopped first so that one burst of clicks gives one
        /// response. ResponseClickItem then runs on the UI thread, and Invoke blocks this thread
        /// until it has finished.
        /// </summary>
        private void m_clicTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (m_clicTimer != null)
            {
                m_clicTimer.Stop();
            }

            if (this.Dispatcher.CheckAccess())
            {
                ResponseClickItem(m_clicTimer.Sender, e);
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                    new System.Timers.ElapsedEventHandler(ResponseClickItem), m_clicTimer.Sender, e);
            }
        }


        /// <summary>
        /// Handles a deferred click. The sender is either a DiscPreviewMenuFolder or a Grid inside
        /// the item template; for a grid, the template panel two parents up gives the TreeViewItem
        /// and its folder. A non-selectable folder only toggles its expansion, and a map-view
        /// folder also opens help. A selectable folder becomes current, records its type and starts
        /// the background bind.
        /// </summary>
        private void ResponseClickItem(object sender, System.Timers.ElapsedEventArgs e)
        {
            DiscPreviewMenuFolder tempItem = sender as DiscPreviewMenuFolder;

            if (tempItem == null)
            {
                // When the sender is not a folder, the top menu collection is replaced by a new
                // empty one.
                BDJtopmenu = new ObservableCollection<MenuItem>();
                Grid tmpGrid = new Grid();
                tmpGrid = sender as Grid;
                if (tmpGrid == null)
                {
                    return;
                }
                Grid templatePanelGrid = new Grid();
                // Grid, then parent Grid, then parent Grid is the template panel, whose
                // TemplatedParent is the clicked TreeViewItem.
                templatePanelGrid = (tmpGrid.Parent as Grid).Parent as Grid;
                if (templatePanelGrid == null)
                {
                    return;
                }
                m_CurrentItem = templatePanelGrid.TemplatedParent as TreeViewItem;

                tempItem = BDJSettingTreeItemGrid(templatePanelGrid);
                if (tempItem.SelectTable == false)
                {
                    if (m_CurrentItem != null)
                    {
                        if (m_CurrentItem.IsExpanded)
                        {
                            m_CurrentItem.IsExpanded = false;
                        }
                        else
                        {
                            m_CurrentItem.IsExpanded = true;
                        }
                    }

                    if (TREEITEMTPYE_MAPVIEW == tempItem.MenuFolderType)
                    {
                        BDJHelp(HELP_MAIN_ID_MAPVIEW);
                    }

                    BDJTreeview.UpdateLayout();
                    return;
                }
                
            }
            if (tempItem == null)
            {
                return;
            }

            // Every clicked folder becomes current, but m_selectableMenuFolderID changes only for
            // folders marked SelectFlag.
            m_currentMenuFolderID = tempItem.MenuFolderID;

            if (tempItem.SelectFlag)
            {
                m_selectableMenuFolderID = tempItem.MenuFolderID;
            }

            if (tempItem.SelectTable == true)
            {
                BDJSettingCurItemData(tempItem);
                BDJSettingThreadBinddata(tempItem);
            }

            BDJTreeview.UpdateLayout();
        }

        /// <summary>
        /// m_BDJMouseIsButton is true while the pointer is over the pull-down button. While it is
        /// true, OnBDJSubMenuClosed leaves m_BDJSubMenuIsOpen set, so the button's own click, which
        /// also closes the menu, is handled by OnBDJClickShowSubMenu as a close instead of opening
        /// the menu again.
        /// </summary>
        private bool m_BDJMouseIsButton = false;
        private bool m_BDJSubMenuIsOpen = false;

        /// <summary>
        /// A tree item click is not handled here; it only starts or restarts the click timer.
        /// </summary>
        private void OnBDJClickTreeviewItem(object sender, EventArgs e)
        {
            StartClickTimer(sender);
        }

        /// <summary>
        /// Shows the wait cursor for true and the arrow for false. It can be called from any
        /// thread, because a call from another thread blocks in Invoke until the cursor is set.
        /// </summary>
        public void BDJSettingUIWork(bool sign)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (sign == true)
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    return;
                }
                else
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;

                    return;
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new BDJSettingUIWorkdelegate(BDJSettingUIWork), sign);
            }
        }
        public delegate void BDJSettingUIWorkdelegate(bool sign);
        /// <summary>
        /// Returns the TreeViewItemPanel grid from the item's control template, or null when the
        /// item has no template or the part is not found.
        /// </summary>
        private Grid BDJFindTreeviewItemTemplateGrid(TreeViewItem tempItem)
        {
            if (tempItem == null)
            {
                return null;
            }
            Grid tempGrid = new Grid();
            if (tempItem.Template == null)
            {
                return null;
            }
            tempGrid = tempItem.Template.FindName("TreeViewItemPanel", tempItem) as Grid;
            return tempGrid;
        }

        /// <summary>
        /// Looks up the TreeviewItemMouseover grid in the panel grid's name scope; a null panel
        /// gives null.
        /// </summary>
        private Grid BDJFindTreeviewItemMouseoverGrid(Grid temp)
        {
            if (temp != null)
            {
                Grid Mouseovergrid = temp.FindName("TreeviewItemMouseover") as Grid;
                return Mouseovergrid;
            }
            return null;
        }

        /// <summary>
        /// After an expand or collapse, sets the expander image to match the new state. It uses the
        /// hover variant while the pointer is still over the row's mouse-over grid and the normal
        /// one otherwise. Nothing changes when the header is not a menu folder or a template grid
        /// is missing.
        /// </summary>
        private void BDJSettingFouseMouseClickToggleButtonStatus(TreeViewItem tempItem)
        {
            if (tempItem == null)
            {
                return;
            }
            Grid tempGrid = new Grid();
            tempGrid = BDJFindTreeviewItemTemplateGrid(tempItem);
            Grid Mouseovergrid = BDJFindTreeviewItemMouseoverGrid(tempGrid);

            DiscPreviewMenuFolder tempMenuItem = new DiscPreviewMenuFolder();
            tempMenuItem = tempItem.Header as DiscPreviewMenuFolder;
            if (tempMenuItem == null)
            {
                return;
            }
            if (tempGrid == null)
            {
                return;
            }
            if (Mouseovergrid != null)
            {
                if (Mouseovergrid.IsMouseOver)
                {
                    BDJSettingFouseMouseEnterTOggleButtonStatus(tempGrid, tempMenuItem, BDJMouseMoveTreeItemStatus.MouseEnterTreeviewItem);
                }
                else
                {
                    BDJSettingFouseMouseEnterTOggleButtonStatus(tempGrid, tempMenuItem, BDJMouseMoveTreeItemStatus.MouseLeaveTreeviewItem);
                }
            }
        }

        /// <summary>
        /// Expanded bubbles up the tree, so marking it handled keeps ancestor TreeViewItems from
        /// running this handler and refreshing their own images.
        /// </summary>
        private void OnBDJTreeviewItemExpandedchange(object sender, RoutedEventArgs e)
        {
            TreeViewItem tempItem = new TreeViewItem();
            tempItem = sender as TreeViewItem;
            if (tempItem == null)
            {
                return;
            }

            BDJSettingFouseMouseClickToggleButtonStatus(tempItem);
            e.Handled = true;

        }

        /// <summary>
        /// Marked handled for the same reason as the expanded handler.
        /// </summary>
        private void OnBDJTreeviewItemCollapsedchange(object sender, RoutedEventArgs e)
        {
            TreeViewItem tempItem = new TreeViewItem();
            tempItem = sender as TreeViewItem;
            if (tempItem == null)
            {
                return;
            }
            BDJSettingFouseMouseClickToggleButtonStatus(tempItem);
            e.Handled = true;
        }

        /// <summary>
        /// Fetches a folder's sub-options from the manager synchronously; the preview image path
        /// and the layout parts come back through the ref parameters.
        /// </summary>
        private ObservableCollection<DiscPreviewSubOption> FromDiscPreViewData(uint MenuFolderID, ref string str,ref Parts parts)
        {
            ObservableCollection<DiscPreviewSubOption> OptionList = new ObservableCollection<DiscPreviewSubOption>();
            DiscPreviewManger.SingLetonDiscPreviewManger.SetDiscPreviewTreeviewItemData(MenuFolderID, this, ref OptionList, ref str,ref parts);
            return OptionList;
        }

        /// <summary>
        /// Asynchronous form: the results come back through the callback object, here this page's
        /// PreviewProgress and its completion and failure methods.
        /// </summary>
        private void FromDiscPreViewDataAsync(uint MenuFolderID, ASProxy.IPreviewCallbackRef previewCallbackRef)
        {
            DiscPreviewManger.SingLetonDiscPreviewManger.SetDiscPreviewTreeviewItemDataAsync(MenuFolderID, previewCallbackRef);
        }

        /// <summary>
        /// Shows an image in the preview area and makes the image visible only when
        /// BDJPreViewAreaShowIamge reports success. A call from another thread blocks in Invoke.
        /// </summary>
        private void BDJDisPlayDiscAreaImage(string ASImagePath)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (BDJPreViewAreaShowIamge(ASImagePath))
                {
                    BDJDisPlayImageVisibility();
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                            new BDJDisPlayDiscAreaImageDelegate(BDJDisPlayDiscAreaImage), ASImagePath);
            }
        }
        private delegate void BDJDisPlayDiscAreaImageDelegate(string ASImagePath);

        public int CurrentMenuFolderID
        {
            set { m_currentMenuFolderID = value; }
            get { return m_currentMenuFolderID; }
        }

        /// <summary>
        /// ID of the last folder marked SelectFlag; CurrentMenuFolderID changes on every selectable
        /// click.
        /// </summary>
        public int SelectableMenuFolderID
        {
            set { m_selectableMenuFolderID = value; }
            get { return m_selectableMenuFolderID; }
        }

        /// <summary>
        /// Loads a selectable folder synchronously: it becomes current, its sub-options and preview
        /// image are fetched, the image is shown or the area cleared, and the pull-down is rebuilt.
        /// Any exception is swallowed, so a failure leaves the page as it was at the step that
        /// threw.
        /// </summary>
        public void ProcessMenuItemMenuFolderList(DiscPreviewMenuFolder tempItem, bool isUpdate)
        {
            try
            {
                if (tempItem == null)
                {
                    return;
                }
                if (tempItem.SelectTable == false)
                {
                    return;
                }
                string str = string.Empty;

                ObservableCollection<DiscPreviewSubOption> tempOption = new ObservableCollection<DiscPreviewSubOption>();

                Parts parts = new Parts();

                m_currentMenuFolderID = tempItem.MenuFolderID;
                // MenuFolderID is an int; Convert.ToUInt32 throws OverflowException for a negative
                // ID, and the catch below swallows it.
                uint menuFolderID = Convert.ToUInt32(m_currentMenuFolderID);

                tempOption = FromDiscPreViewData(menuFolderID, ref str, ref parts);

                // An empty path means there is no preview image, so the area is cleared and the
                // folder's type is not recorded.
                if (str == string.Empty)
                {
                    BDJClearDiscAreaResource();
                }
                else
                {
                    BDJDisPlayDiscAreaImage(str);
                    BDJSettingCurItemData(tempItem);
                }
                BDJSettingSubMenuCollection(tempOption, parts, menuFolderID, isUpdate);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Folder whose data is being loaded or shown. The async load, the tree-data setup methods
        /// and BDJSettingSubMenuCollection set it, and PreviewProgress reads it.
        /// </summary>
        private DiscPreviewMenuFolder m_currentMenuFolder;
        public DiscPreviewMenuFolder CurrentMenuFolder
        {
            get
            {
                return m_currentMenuFolder;
            }
        }

        /// <summary>
        /// Holds the isUpdate flag of the pending async request until PreviewProgress passes it to
        /// BDJSettingSubMenuCollection.
        /// </summary>
        private bool m_isUpdate;

        /// <summary>
        /// Asynchronous load. The folder, the flag and the ID are stored in fields because the
        /// results arrive in PreviewProgress, which receives only the progress info. A second
        /// request made before the first reports replaces these fields. Exceptions are swallowed.
        /// </summary>
        public void ProcessMenuItemMenuFolderListAsync(DiscPreviewMenuFolder tempItem, bool isUpdate)
        {
            try
            {
                if (tempItem == null)
                {
                    return;
                }
                if (tempItem.SelectTable == false)
                {
                    return;
                }

                m_currentMenuFolder = tempItem;
                m_isUpdate = isUpdate;
                m_currentMenuFolderID = tempItem.MenuFolderID;

                int currID = m_currentMenuFolderID;
                uint menuFolderID = Convert.ToUInt32(currID);

                FromDiscPreViewDataAsync(menuFolderID, this);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each SYS or DIS command, binds the menu item's Icon to BitSource and fills that
        /// property with the help icon. The binding has no Source, so it resolves against the
        /// item's DataContext.
        /// </summary>
        private void BDJBindingHelpIcon(ObservableCollection<DiscPreviewCommand> CommandList, MenuItem newItem)
        {
            foreach (DiscPreviewCommand command in CommandList)
            {
                if (command.CommandType == DISCPREVIEW_COMMANDTPYE_SYS)
                {
                    Binding helpicon = new Binding("BitSource");
                    BindingOperations.SetBinding(newItem, MenuItem.IconProperty, helpicon);
                    command.BitSource = (BitmapSource)SettingHelpIcon();
                }
                if (command.CommandType.ToString().Trim() == DISCPREVIEW_COMMANDTPYE_DIS)
                {
                    Binding helpicon = new Binding("BitSource");
                    BindingOperations.SetBinding(newItem, MenuItem.IconProperty, helpicon);
                    command.BitSource = (BitmapSource)SettingHelpIcon();
                }
            }
        }
        #endregion
        #region topmenu_button_click
        /// <summary>
        /// Opens the template selection child UI with no parameter; ignored before the main UI is
        /// set.
        /// </summary>
        private void OnBDJClickTemplateSelect(object sender, EventArgs e)
        {
            if (this.m_TemujinUI != null)
            {
                this.m_TemujinUI.ChangeUI(TemujinChildrenUIType.TemplateSelectEditUI, null);
            }
        }

        /// <summary>
        /// Opens the slide show sound selection child UI with no parameter; ignored before the main
        /// UI is set.
        /// </summary>
        private void OnBDJClickSelectSliderShowMusic(object sender, EventArgs e)
        {
            if (this.m_TemujinUI != null)
            {
                m_TemujinUI.ChangeUI(TemujinChildrenUIType.SlideShowSoundSelectEditUI, null);
            }
        }

        private void OnBDjButtonMouseEnter(object sender, EventArgs e)
        {
            m_BDJMouseIsButton = true;
        }

        private void OnBDJButtonMouseLeave(object sender, EventArgs e)
        {
            m_BDJMouseIsButton = false;
        }

        private void OnBDJClickTopMenu(object sender, EventArgs e)
        {
            ProcessTopMenuData();
        }

        /// <summary>
        /// Lets other code run the top-menu click path without a real sender.
        /// </summary>
        public void ClickTopMenu()
        {
            OnBDJClickTopMenu(null, new EventArgs());
        }

        /// <summary>
        /// Selects the first root folder: it becomes both current and selectable, its type is
        /// recorded, the background bind starts and the top menu tree item is marked selected. Does
        /// nothing until the tree data has at least one root folder.
        /// </summary>
        public void ProcessTopMenuData()
        {
            if (this.m_DiscPreviewTreeData == null) return;
            if (this.m_DiscPreviewTreeData.RootMenu == null) return;
            if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList == null) return;
            if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count == 0) return;
            this.m_selectableMenuFolderID = this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderID;
            this.m_currentMenuFolderID = this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderID;
            this.BDJSettingCurItemData(this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0]);
            this.BDJSettingThreadBinddata(this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0]);
            this.ProcessTopMenuSelcetStatus(true);
        }

        private void ProcessTopMenuSelcetStatus(bool sign)
        {
            this.trvMovieMenu.IsSelected = sign;
        }

        /// <summary>
        /// Clears the open flag when the submenu closes, except while the pointer is on the
        /// pull-down button (see m_BDJMouseIsButton).
        /// </summary>
        private void OnBDJSubMenuClosed(object sender, EventArgs e)
        {
            if (m_BDJMouseIsButton == true)
            {
                return;
            }
            m_BDJSubMenuIsOpen = false;
        }


        /// <summary>
        /// Toggles the playlist submenu. The direction comes from m_BDJSubMenuIsOpen, not from
        /// IsSubmenuOpen, so the flag must stay in step, which OnBDJSubMenuClosed keeps it.
        /// </summary>
        private void OnBDJClickShowSubMenu(object sender, EventArgs e)
        {
            try
            {
                if (m_BDJSubMenuIsOpen == true)
                {
                    this.menuPlaylist.IsSubmenuOpen = false;
                    m_BDJSubMenuIsOpen = false;
                }
                else
                {
                    this.menuPlaylist.IsSubmenuOpen = true;
                    m_BDJSubMenuIsOpen = true;
                }
            }
            catch (Exception)
            {

            }

        }
        #endregion
        #region setting_preview_model_infotmation

        public DiscPreviewTreeData BDJGetDiscPreviewData()
        {
            return m_DiscPreviewTreeData;
        }

        /// <summary>
        /// Loads the tree data into m_DiscPreviewTreeData through the manager and sets which items
        /// start open or selected. Returns false when the data is unavailable or the first root
        /// folder is not selectable.
        /// </summary>
        public bool BDJSetDiscPreviewTreeData(string CurPlayName, bool StartupDiscPreview, FileType curPlayType,bool isReadFromProject,bool isToTopMenu)
        {
            if (DiscPreviewManger.SingLetonDiscPreviewManger.IsDiscPreviewDataAvailability(ref m_DiscPreviewTreeData, this) == false)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].SelectTable == false)
            {
                return false;
            }

            // Reading a project, returning to the top menu, or having no current playlist name
            // leaves the open states to the manager and skips matching a playlist by name.
            if (isReadFromProject || isToTopMenu)
            {
                DiscPreviewManger.SingLetonDiscPreviewManger.SetTreeviewItemOpenStatus(m_DiscPreviewTreeData.RootMenu.MenuFolderList, CurPlayName, true, isReadFromProject, isToTopMenu);
                return true;
            }

            if (CurPlayName == string.Empty)
            {
                DiscPreviewManger.SingLetonDiscPreviewManger.SetTreeviewItemOpenStatus(m_DiscPreviewTreeData.RootMenu.MenuFolderList, CurPlayName, true, isReadFromProject, isToTopMenu);
                return true;
            }

            // Movie and still playlists are searched in the local branch. Mixed and online
            // playlists are searched in the online branch. Any other type falls back to the local
            // branch.
            switch (curPlayType)
            {
                case FileType.MoviePlaylist:
                case FileType.StillPlaylist:
                    {
                        BDJSettingCurDiscPreviewTreeData(CurPlayName);
                    }
                    break;
                case FileType.MixedPlaylist:
                case FileType.OnlinePlaylistType1:
                case FileType.OnlinePlaylistType2:
                    {
                        BDJSettingCurDiscPreviewTreeDataForOnline(CurPlayName,curPlayType);
                    }
                    break;
                default:
                    {
                        BDJSettingCurDiscPreviewTreeData(CurPlayName);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Runs the same availability and selectability checks on the separate
        /// m_DiscPreviewTreeDataForNoneChange copy, without changing any open states.
        /// </summary>
        public bool BDJSetDiscPreviewTreeDataForNoneChange()
        {
            if (DiscPreviewManger.SingLetonDiscPreviewManger.IsDiscPreviewDataAvailability(ref m_DiscPreviewTreeDataForNoneChange, this) == false)
            {
                return false;
            }
            if (m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].SelectTable == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the path to a playlist in the local branch (root[0], then [0], then groups, then
        /// playlists). It selects the last child of the first playlist whose trimmed caption equals
        /// the name, and that child becomes current and selectable. With an empty name only the
        /// scan runs, so only a caption that is blank after trimming can match.
        /// </summary>
        private void BDJSettingCurDiscPreviewTreeData(string CurPlayName)
        {
            if (CurPlayName != string.Empty)
            {
                m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].OpenFlag = true;
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0] == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[0] == null)
                {
                    return;
                }
                m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[0].OpenFlag = true;
            }
            // With no groups there is nothing to search.
            int mainMenuFolderList_Count = m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList.Count;
            if (mainMenuFolderList_Count == 0)
            {
                return;
            }
            foreach (DiscPreviewMenuFolder tempData in m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList)
            {
                int secondMenuFolderList_count = m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList.Count;
                if (secondMenuFolderList_count == 0)
                {
                    return;
                }

                foreach (DiscPreviewMenuFolder tempsubData in tempData.MenuFolderList)
                {
                    if (tempsubData.MenuFolderCaption.ToString().Trim() == CurPlayName)
                    {
                        tempData.OpenFlag = true;
                        tempsubData.OpenFlag = true;
                        // A matched playlist without children is only opened.
                        if (tempsubData.MenuFolderList == null || tempsubData.MenuFolderList.Count == 0)
                        {
                            return;
                        }
                        // The last child is chosen. Example: a playlist with children A, B and C
                        // marks C with SelectFlag, and C's ID becomes both current and selectable.
                        tempsubData.MenuFolderList[tempsubData.MenuFolderList.Count - 1].SelectFlag = true;
                        m_currentMenuFolderID = tempsubData.MenuFolderList[tempsubData.MenuFolderList.Count - 1].MenuFolderID;
                        m_selectableMenuFolderID = m_currentMenuFolderID;
                        m_currentMenuFolder = tempsubData.MenuFolderList[tempsubData.MenuFolderList.Count - 1];
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Does the same for the online branch (root[0].OnlinePlayListsList[0], then groups, then
        /// playlists), with fallbacks for a matched playlist that has no children. The group's
        /// playlists are then scanned from last to first for one that has children, and that
        /// playlist's last child is selected. If no playlist in the group has children, the group
        /// itself is opened and becomes current.
        /// </summary>
        private void BDJSettingCurDiscPreviewTreeDataForOnline(string CurPlayName,FileType curPlayType)
        {
            if (CurPlayName != string.Empty)
            {
                if (m_DiscPreviewTreeData.RootMenu == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count == 0)
                {
                    return;
                }

                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList.Count == 0)
                {
                    return;
                }
                m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].OpenFlag = true;
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0] == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList[0] == null)
                {
                    return;
                }
                m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList[0].OpenFlag = true;
            }
            int mainMenuFolderList_Count = m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList.Count;
            if (mainMenuFolderList_Count == 0)
            {
                return;
            }
            foreach (DiscPreviewMenuFolder tempData in m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList)
            {
                int secondMenuFolderList_count = m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList.Count;
                if (secondMenuFolderList_count == 0)
                {
                    return;
                }

                bool needCheckChaptorMenu = false;
                bool needCheckContentMenu = false;
                foreach (DiscPreviewMenuFolder tempsubData in tempData.MenuFolderList)
                {
                    // The flag is reset for each playlist, so after the break it holds the result
                    // for the matched playlist only.
                    needCheckChaptorMenu = false;
                    if (tempsubData.MenuFolderCaption.ToString().Trim() == CurPlayName)
                    {
                        tempData.OpenFlag = true;
                        tempsubData.OpenFlag = true;
                        if(tempsubData.MenuFolderList != null && tempsubData.MenuFolderList.Count > 0)
                        {
                            tempsubData.MenuFolderList[tempsubData.MenuFolderList.Count - 1].SelectFlag = true;
                            m_currentMenuFolderID = tempsubData.MenuFolderList[tempsubData.MenuFolderList.Count - 1].MenuFolderID;   
                            m_selectableMenuFolderID = m_currentMenuFolderID;
                            m_currentMenuFolder = tempsubData.MenuFolderList[tempsubData.MenuFolderList.Count - 1];
                            break;
                        }
                        else
                        {
                            needCheckChaptorMenu = true;
                            break;
                        }                        
                    }
                    else
                    {
                        needCheckChaptorMenu = false;
                    }
                }
                if (needCheckChaptorMenu)
                {
                    // Example: playlists P0 (children x, y), P1 (none) and P2 (matched, none). The
                    // backward scan passes P2 and P1 and selects y under P0, and P0 and the group
                    // are opened.
                    for (int i = tempData.MenuFolderList.Count - 1; i >= 0; i--)
                    {
                        if (tempData.MenuFolderList[i].MenuFolderList != null && tempData.MenuFolderList[i].MenuFolderList.Count > 0)
                        {
                            if (tempData.MenuFolderList[i].MenuFolderList != null)
                            {
                                tempData.OpenFlag = true;
                                tempData.MenuFolderList[i].OpenFlag = true;
                                tempData.MenuFolderList[i].MenuFolderList[tempData.MenuFolderList[i].MenuFolderList.Count - 1].SelectFlag = true;
                                m_currentMenuFolderID = tempData.MenuFolderList[i].MenuFolderList[tempData.MenuFolderList[i].MenuFolderList.Count - 1].MenuFolderID;
                                m_selectableMenuFolderID = m_currentMenuFolderID;
                                m_currentMenuFolder = tempData.MenuFolderList[i].MenuFolderList[tempData.MenuFolderList[i].MenuFolderList.Count - 1];
                                needCheckContentMenu = false;                    
                                break;
                            }
                            else
                            {
                                needCheckContentMenu = true;
                            }
                        }
                        else
                        {
                            needCheckContentMenu = true;
                        }
                    }
                    // Reached only when no playlist in the group has children; the group node is
                    // opened, flagged and made current.
                    if (needCheckContentMenu)
                    {
                        tempData.OpenFlag = true;
                        tempData.SelectFlag = true;
                        m_currentMenuFolderID = tempData.MenuFolderID;
                        m_selectableMenuFolderID = m_currentMenuFolderID;
                        m_currentMenuFolder = tempData;
                    }
                }
                
            }
        }

        /// <summary>
        /// Binds the top tree item's header to the first root folder when that folder is visible. A
        /// call from another thread queues itself at Background priority and returns at once.
        /// Exceptions inside the binding step, such as indexing an empty root list, are swallowed.
        /// </summary>
        public void BDJBindXmlData_TopMenuLabel()
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (this.m_DiscPreviewTreeData == null)
                {
                    return;
                }
                if (m_DiscPreviewTreeData.RootMenu == null)
                {
                    return;
                }
                if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList == null)
                {
                    return;
                }

                try
                {
                    if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderVisible)
                    {
                        Binding menuFolderCaption = new Binding();

                        if (this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0] != null)
                        {
                            menuFolderCaption.Source = this.m_DiscPreviewTreeData.RootMenu.MenuFolderList[0];
                            BindingOperations.SetBinding(this.trvMovieMenu, TreeViewItem.HeaderProperty, menuFolderCaption);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new BDJBindXmlData_TopMenuLabeldelegate(BDJBindXmlData_TopMenuLabel));
            }
        }

        /// <summary>
        /// Returns true only when the contents editor and the tree data are loaded and the branch
        /// for the play type has groups. For mixed and online types that branch is
        /// OnlinePlayListsList[0]. For all other types it is root[0].MenuFolderList[0].
        /// </summary>
        private bool IsDiscPreViewDATAPlayListofNull(FileType curPlayType)
        {
            if (m_ContentsEditor == null || m_DiscPreviewTreeData == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count == 0)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count == 0)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList == null)
            {
                return false;
            }
            switch (curPlayType)
            {
                case FileType.MixedPlaylist:
                case FileType.OnlinePlaylistType1:
                case FileType.OnlinePlaylistType2:
                    {
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList == null)
                        {
                            return false;
                        }
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList.Count == 0)
                        {
                            return false;
                        }
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList == null)
                        {
                            return false;
                        }
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList.Count == 0)
                        {
                            return false;
                        }
                    }
                    break;
                case FileType.MoviePlaylist:
                case FileType.StillPlaylist:
                default:
                    {
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList.Count == 0)
                        {
                            return false;
                        }
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList == null)
                        {
                            return false;
                        }
                        if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList.Count == 0)
                        {
                            return false;
                        }
                    }
                    break;
            }

            return true;

        }

        /// <summary>
        /// When the branch is present, copies each editor playlist's icon onto tree nodes whose
        /// trimmed caption equals the playlist's trimmed name. Every path then calls
        /// ProcessOnlinePlaylist to collapse the online playlist images. Returns true only when the
        /// icons were matched against a fetched playlist list.
        /// </summary>
        private bool PressXmlData_FolderList_playListIcon(FileType curPlayType)
        {
            if (IsDiscPreViewDATAPlayListofNull(curPlayType))
            {
                ObservableCollection<PlaylistData> playlist = new ObservableCollection<PlaylistData>();
                DiscPreviewManger.SingLetonDiscPreviewManger.SetContentEditPlaylistData(ref playlist);
                if (playlist == null)
                {
                    ProcessOnlinePlaylist();
                    return false;
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList.Count != 0)
                {
                    for (int i = 0; i < m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList.Count; i++)
                    {
                        for (int j = 0; j < m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList.Count; j++)
                        {
                            // Every matching name assigns its icon, so when playlist names repeat,
                            // the last match in the list wins.
                            for (int z = 0; z < playlist.Count; z++)
                            {
                                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].MenuFolderCaption.ToString().Trim() == playlist[z].Name.ToString().Trim())
                                {
                                    m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].BitSource = playlist[z].Icon;
                                }
                            }
                        }
                    }
                }
                ProcessOnlinePlaylist();
                return true;
            }
            ProcessOnlinePlaylist();
            return false;
        }

        /// <summary>
        /// Sets IsImageEnable to the collapsed visibility value on every online playlist node two
        /// levels below OnlinePlayListsList[0].
        /// </summary>
        private void ProcessOnlinePlaylist()
        {
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList.Count !=0)
            {
                for (int i = 0; i < m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList.Count; i++)
                {
                    for (int j = 0; j < m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList[i].MenuFolderList.Count; j++)
                    {
                        m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0].MenuFolderList[i].MenuFolderList[j].IsImageEnable = m_Visibility_Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the local playlist node whose caption equals the name exactly, without trimming,
        /// records the type of its last child and returns that child. It returns null for an empty
        /// name, missing data, no match or a playlist without children. The match does not depend
        /// on z, but the z loop runs only when the editor's playlist list has entries, so an empty
        /// list returns null.
        /// </summary>
        public DiscPreviewMenuFolder CurDiscPreViewMenuFolderList(string CurPlayListName, FileType curPlayType)
        {
            if (CurPlayListName == string.Empty)
            {
                return null;
            }
            if (IsDiscPreViewDATAPlayListofNull(curPlayType))
            {
                ObservableCollection<PlaylistData> playlist = new ObservableCollection<PlaylistData>();
                DiscPreviewManger.SingLetonDiscPreviewManger.SetContentEditPlaylistData(ref playlist);
                if (playlist == null)
                {
                    return null;
                }
                for (int i = 0; i < m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList.Count; i++)
                {
                    for (int j = 0; j < m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList.Count; j++)
                    {
                        for (int z = 0; z < playlist.Count; z++)
                        {
                            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].MenuFolderCaption == CurPlayListName)
                            {
                                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].MenuFolderList.Count == 0)
                                {
                                    return null;
                                }
                                int PlayListCount = (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].MenuFolderList).Count;
                                if (PlayListCount > 0)
                                {
                                    BDJSettingCurItemData(m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].MenuFolderList[PlayListCount - 1]);
                                    return m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[i].MenuFolderList[j].MenuFolderList[PlayListCount - 1];
                                    
                                }
                                else
                                {
                                    BDJSettingCurItemData(null);
                                    return null;
                                }
                            }
                        }
                    }
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Collapses the image of a node that is not selectable and is not a playlist, online
        /// playlist or map-view node; every other node keeps its current IsImageEnable.
        /// </summary>
        private void BDJSettingTreeviewItemplaylistIcon(DiscPreviewMenuFolder temp)
        {
            bool SelectTable = temp.SelectTable;
            bool typeflagPlayList = string.Equals(temp.MenuFolderType.ToString().Trim(), TREEITEMTPYE_PLAYLIST);
            bool typeflagOnlinePlayList = string.Equals(temp.MenuFolderType.ToString().Trim(), TREEITEMTPYE_ONLINEPLAYLIST);
            bool typeflagMapView = string.Equals(temp.MenuFolderType.ToString().Trim(), TREEITEMTPYE_MAPVIEW);

            if (SelectTable == false &&
                 typeflagPlayList == false &&
                 typeflagOnlinePlayList == false &&
                 typeflagMapView == false)
            {
                temp.IsImageEnable = m_Visibility_Collapsed;
            }

        }

        /// <summary>
        /// Walks up to six levels of the tree and applies BDJSettingTreeviewItemplaylistIcon to
        /// non-selectable nodes. Nodes at the second and third levels are looked at only when they
        /// have children, so leaves there keep their image. From the third level down, the walk
        /// goes deeper only through selectable nodes.
        /// </summary>
        private void BDJSettingTreeViewitemIcon(ObservableCollection<DiscPreviewMenuFolder> DiscPreviewDataList)
        {
            if (DiscPreviewDataList == null)
            {
                return;
            }
            if (DiscPreviewDataList.Count == 0)
            {
                return;
            }


            foreach (DiscPreviewMenuFolder folder in DiscPreviewDataList)
            {
                if (folder.SelectTable == false)
                {
                    BDJSettingTreeviewItemplaylistIcon(folder);
                }
                if (folder.MenuFolderList != null && folder.MenuFolderList.Count != 0)
                {
                    foreach (DiscPreviewMenuFolder subFolder1 in folder.MenuFolderList)
                    {
                        if (subFolder1.MenuFolderList != null && subFolder1.MenuFolderList.Count != 0)
                        {
                            if (subFolder1.SelectTable == false)
                            {
                                BDJSettingTreeviewItemplaylistIcon(subFolder1);
                            }
                            foreach (DiscPreviewMenuFolder subFolder2 in subFolder1.MenuFolderList)
                            {
                                if (subFolder2.MenuFolderList != null && subFolder2.MenuFolderList.Count != 0)
                                {
                                    if (subFolder2.SelectTable == false)
                                    {
                                        BDJSettingTreeviewItemplaylistIcon(subFolder2);
                                    }
                                    else
                                    {
                                        foreach (DiscPreviewMenuFolder subFolder3 in subFolder2.MenuFolderList)
                                        {
                                            if (subFolder3.SelectTable == false)
                                            {
                                                BDJSettingTreeviewItemplaylistIcon(subFolder3);
                                            }
                                            else
                                            {
                                                if (subFolder3.MenuFolderList != null && subFolder3.MenuFolderList.Count != 0)
                                                {
                                                    foreach (DiscPreviewMenuFolder subFolder4 in subFolder3.MenuFolderList)
                                                    {
                                                        if (subFolder4.SelectTable == false)
                                                        {
                                                            BDJSettingTreeviewItemplaylistIcon(subFolder4);
                                                        }
                                                        else
                                                        {
                                                            if (subFolder4.MenuFolderList != null && subFolder4.MenuFolderList.Count != 0)
                                                            {
                                                                foreach (DiscPreviewMenuFolder subFolder5 in subFolder4.MenuFolderList)
                                                                {
                                                                    if (subFolder5.SelectTable == false)
                                                                    {
                                                                        BDJSettingTreeviewItemplaylistIcon(subFolder5);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills tempdata with the top-level nodes in a fixed order: the local playlist root, the
        /// calendar, the map view and the online playlists, each added when present. Icons are
        /// applied and DiscPreviewDataList is rebuilt first, so tempdata receives the same node
        /// objects. Returns false when data is missing, when no node was found, or when any
        /// exception occurs.
        /// </summary>
        public bool BDJBindXmlData_FolderList(ref ObservableCollection<DiscPreviewMenuFolder> tempdata, FileType curPlayType)
        {
            if (m_DiscPreviewTreeData == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count == 0)
            {
                return false;
            }

            try
            {
                PressXmlData_FolderList_playListIcon(curPlayType);

                DiscPreviewDataList.Clear();
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList.Count != 0)
                {
                    DiscPreviewDataList.Add(m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MenuFolderList[0]);
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].CalenderList != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].CalenderList[0] != null)
                {
                    DiscPreviewDataList.Add(m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].CalenderList[0]);
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MapViewList != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MapViewList[0] != null)
                {
                    DiscPreviewDataList.Add(m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].MapViewList[0]);
                }
                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0] != null)
                {
                    DiscPreviewDataList.Add(m_DiscPreviewTreeData.RootMenu.MenuFolderList[0].OnlinePlayListsList[0]);
                }
                BDJSettingTreeViewitemIcon(DiscPreviewDataList);

                if (DiscPreviewDataList != null && 0 < DiscPreviewDataList.Count)
                {
                    foreach (DiscPreviewMenuFolder tempfolder in DiscPreviewDataList)
                    {
                        tempdata.Add(tempfolder);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the same top-level nodes, in the same order, from the unchanged copy straight to
        /// tempdata, without processing icons. Returns true when tempdata is non-empty afterwards,
        /// which also counts any items it held before the call.
        /// </summary>
        public bool BDJBindXmlData_FolderListForNoneChange(ref ObservableCollection<DiscPreviewMenuFolder> tempdata)
        {
            if (m_DiscPreviewTreeDataForNoneChange == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeDataForNoneChange.RootMenu == null)
            {
                return false;
            }
            if (m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList.Count == 0)
            {
                return false;
            }

            try
            {
                if (m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].MenuFolderList != null && m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].MenuFolderList.Count != 0)
                {
                    tempdata.Add(m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].MenuFolderList[0]);
                }
                if (m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].CalenderList != null && m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].CalenderList[0] != null)
                {
                    tempdata.Add(m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].CalenderList[0]);
                }
                if (m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].MapViewList != null && m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].MapViewList[0] != null)
                {
                    tempdata.Add(m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].MapViewList[0]);
                }

                if (m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].OnlinePlayListsList != null && m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].OnlinePlayListsList[0] != null)
                {
                    tempdata.Add(m_DiscPreviewTreeDataForNoneChange.RootMenu.MenuFolderList[0].OnlinePlayListsList[0]);
                }

                if (tempdata.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// BDJtopmenu is replaced by an empty collection in ResponseClickItem.
        /// m_BDJSubMenuFolderListCollection holds the pull-down items and is rebuilt on every
        /// BDJSettingSubMenuCollection call.
        /// </summary>
        private ObservableCollection<MenuItem> BDJtopmenu;
        private ObservableCollection<MenuItem> m_BDJSubMenuFolderListCollection;

        /// <summary>
        /// Applies the main menu header template and binds Header to the sub-option itself, with no
        /// path. With a null source the binding falls back to the item's DataContext.
        /// </summary>
        public void BDJSettingMenuItemHeader(ref MenuItem menuItem, DiscPreviewSubOption bindDataSource)
        {
            if (menuItem != null)
            {
                menuItem.HeaderTemplate = FindResource(BDJ_MENUITEM_MAINSTYLE) as DataTemplate;
                Binding menuBinding = new Binding();
                if (bindDataSource != null)
                {
                    menuBinding.Source = bindDataSource;
                }
                BindingOperations.SetBinding(menuItem, MenuItem.HeaderProperty, menuBinding);
            }
        }
        /// <summary>
        /// Creates one MenuItem for each sub-option that has commands, with the command list as its
        /// children styled by PLAYLISTITEMSTYLE. A sub-option without commands produces no item, so
        /// the result can be shorter than the input.
        /// </summary>
        private void BDJSettingMenuItemCollection(ref ObservableCollection<MenuItem> tempMenuitem, ObservableCollection<DiscPreviewSubOption> tempOptionlist)
        {
            int curptionlist_count = tempOptionlist.Count;

            for (int i = 0; i < curptionlist_count; i++)
            {
                DiscPreviewSubOption subOption = new DiscPreviewSubOption();
                // The header is bound to a new DiscPreviewSubOption that carries only Captions.
                subOption.Captions = tempOptionlist[i].Captions;

                MenuItem newItem = new MenuItem();
                BDJSettingMenuItemHeader(ref newItem, subOption);
                if (tempOptionlist[i].CommandList != null && tempOptionlist[i].CommandList.Count != 0)
                {
                    BDJBindingHelpIcon(tempOptionlist[i].CommandList, newItem);
                    newItem.ItemsSource = tempOptionlist[i].CommandList;
                    newItem.ItemContainerStyle = FindResource(PLAYLISTITEMSTYLE) as Style;
                    tempMenuitem.Add(newItem);
                }
               

            }
        }

        internal ILayoutStrategy BDJLayoutStrategy
        {
            get
            {
                return m_layoutStrategy;
            }
        }

        internal ILayoutFactory BDJLayoutFactory
        {
            get
            {
                return m_layoutFactory;
            }
        }

        private ILayoutStrategy m_layoutStrategy;
        private ILayoutFactory m_layoutFactory;
        /// <summary>
        /// Applies loaded folder data on the UI thread; a call from another thread blocks in
        /// Invoke. Null or empty options clear the menu resources. Otherwise two separate MenuItem
        /// sets are built from the same options, one for this page's pull-down and one for the main
        /// UI, since a WPF element can have only one parent. Focus is then set, and the preview
        /// layout is created from the parts. Exceptions are swallowed.
        /// </summary>
        private void BDJSettingSubMenuCollection(ObservableCollection<DiscPreviewSubOption> tempOptionlist, Parts parts, uint menuFolderID,bool isUpdate)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (tempOptionlist == null)
                {
                    BDJClearMenuItemResource();
                    return;
                }

                if (tempOptionlist.Count == 0)
                {
                    BDJClearMenuItemResource();
                    return;
                }

                try
                {
                    m_BDJSubMenuFolderListCollection = new ObservableCollection<MenuItem>();
                    BDJSettingMenuItemCollection(ref m_BDJSubMenuFolderListCollection, tempOptionlist);
                    menuPlaylist.ItemsSource = m_BDJSubMenuFolderListCollection;
                            
                    ObservableCollection<MenuItem> tempMenuitem = new ObservableCollection<MenuItem>();

                   BDJSettingMenuItemCollection(ref tempMenuitem, tempOptionlist);
                   this.m_TemujinUI.SetPlayMenuItemsSource(tempMenuitem);

                   // On an update whose current folder is not the top menu,
                   // BDJMenuFolderFocusSetter moves focus to the selectable folder.
                   if (isUpdate)
                   {
                       if ((trvMovieMenu.Header as DiscPreviewMenuFolder).MenuFolderID != m_currentMenuFolderID)
                       {
                           BDJMenuFolderFocusSetter focusSetter = new BDJMenuFolderFocusSetter(this, m_selectableMenuFolderID);
                           focusSetter.ProcessForBDJ();
                       }
                   }
                   
                   // When the current folder is the top menu, it is flagged and selected; focus
                   // goes to the export button after a project read and to the top menu item
                   // otherwise.
                   if((trvMovieMenu.Header as DiscPreviewMenuFolder).MenuFolderID == m_currentMenuFolderID)
                    {
                        (trvMovieMenu.Header as DiscPreviewMenuFolder).SelectFlag = true;
                        this.m_currentMenuFolder = trvMovieMenu.Header as DiscPreviewMenuFolder;
                        trvMovieMenu.IsSelected = true;

                        if (m_TemujinUI.IsReadFromProject)
                        {
                            m_TemujinUI.btnStartExport.Focus();
                        }
                        else
                        {
                            trvMovieMenu.Focus();
                            trvMovieMenu.BringIntoView();
                        }
                    }

                    // The project-read flag is cleared here, so only the first successful build
                    // after a read sends focus to the export button.
                    m_TemujinUI.IsReadFromProject = false;

                    // The layout strategy is chosen from the preview image, the binding grid, the
                    // parts and the folder ID, and stays in fields readable through
                    // BDJLayoutStrategy and BDJLayoutFactory.
                    m_layoutStrategy = LayoutStrategy.GetLayoutStrategy(currentImage, BindingGrid, parts, PreviewType.BDJ, menuFolderID, this);
                    m_layoutFactory = new LayoutFactory(m_layoutStrategy, BindingGrid);
                    m_layoutFactory.CreateLayout();
                    BDJsettingbtnShowSubMenuIsEnabled(true);                    
                }
                catch (Exception)
                {
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new BDJSettingSubMenuCollectiondelegate(BDJSettingSubMenuCollection), tempOptionlist, parts, menuFolderID, isUpdate);
            }
        }
        #endregion
        #region add_disc_addcontent
        /// <summary>
        /// m_discdialogIsbool stops the add-content dialog from opening twice. It is set before
        /// DiscDialogShow is queued on the UI thread, and CloseDiscDialog clears it.
        /// </summary>
        public void ShowDiscDialog()
        {
            if (m_discdialogIsbool == true)
            {
                return;
            }
            m_discdialogIsbool = true;
            try
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateShowDiscDialog(DiscDialogShow));
            }
            catch
            {

            }

        }
        private delegate void UpdateShowDiscDialog();

        /// <summary>
        /// Checks the flag again because CloseDiscDialog can clear it before this queued call runs,
        /// which cancels the show. The main UI's create-preview-tree event is set before the dialog
        /// is shown and reset if showing throws.
        /// </summary>
        private void DiscDialogShow()
        {
            if (m_discdialogIsbool == true)
            {
                discdialog = new DiscPreviewAddcontent(null);
                try
                {
                    if (this.m_TemujinUI != null)
                    {
                        this.m_TemujinUI.SetCreatePreviewTreeEvent(true);
                        this.m_TemujinUI.ShowChildDialog(discdialog);
                    }
                }
                catch
                {
                    if (this.m_TemujinUI != null)
                    {
                        this.m_TemujinUI.SetCreatePreviewTreeEvent(false);
                    }
                }

            }
        }
        #endregion
        #region prjmodel_close_addcontent
        private delegate void UpdateCloseDiscDialog();
        /// <summary>
        /// Closes the dialog on its own thread, re-queuing itself through this page's dispatcher
        /// otherwise. It then clears the flag and the reference, resets the main UI's preview-tree
        /// event and preview state, and focuses the tree. When the dialog is still pending but not
        /// yet created, only the flag is cleared, which cancels DiscDialogShow. With nothing
        /// pending it resets the main UI state. An exception also resets that state.
        /// </summary>
        public void CloseDiscDialog()
        {
            try
            {
                if (discdialog != null)
                {
                    if (discdialog.Dispatcher.CheckAccess() == true)
                    {

                        discdialog.SettingDigClose(true);
                        discdialog.Close();
                        m_discdialogIsbool = false;
                        discdialog = null;
                        if (this.m_TemujinUI != null)
                        {
                            this.m_TemujinUI.SetCreatePreviewTreeEvent(false);
                            this.m_TemujinUI.SetPreviewState(false);
                        }
                        BDJSettingTreeviewFoucs();
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateCloseDiscDialog(CloseDiscDialog));
                    }
                }
                else
                {
                    if (m_discdialogIsbool == true)
                    {
                        m_discdialogIsbool = false;
                    }
                    else
                    {
                        if (this.m_TemujinUI != null)
                        {
                            this.m_TemujinUI.SetCreatePreviewTreeEvent(false);
                            this.m_TemujinUI.SetPreviewState(false);
                        }
                        return;
                    }
                }
            }
            catch
            {
                if (this.m_TemujinUI != null)
                {
                    this.m_TemujinUI.SetCreatePreviewTreeEvent(false);
                    this.m_TemujinUI.SetPreviewState(false);
                }
            }
        }
        #endregion
        #region keydown_click
        /// <summary>
        /// On Return, the selected item (or the first root folder when nothing is selected) becomes
        /// current and selectable and starts the background bind, but only when it is selectable.
        /// Other keys do nothing.
        /// </summary>
        private void OnBDJKeyDown(object sender, KeyEventArgs e)
        {
            DiscPreviewMenuFolder currentItemdata = new DiscPreviewMenuFolder();
            currentItemdata = BDJTreeview.SelectedItem as DiscPreviewMenuFolder;
            if (currentItemdata == null)
            {
                if (m_DiscPreviewTreeData == null)
                {
                    return;
                }

                if (m_DiscPreviewTreeData.RootMenu.MenuFolderList != null && m_DiscPreviewTreeData.RootMenu.MenuFolderList.Count > 0)
                {
                    currentItemdata = m_DiscPreviewTreeData.RootMenu.MenuFolderList[0];
                }
            }
            if (e.Key == Key.Return)
            {
                if (currentItemdata == null)
                {
                    return;
                }
                if (currentItemdata.SelectTable == true)
                {
                    m_currentMenuFolderID = currentItemdata.MenuFolderID;
                    m_selectableMenuFolderID = currentItemdata.MenuFolderID;
                    BDJSettingThreadBinddata(currentItemdata);
                }
            }
        }
        /// <summary>
        /// Searches the generated containers depth-first for the first selected TreeViewItem. Items
        /// that have no generated container yet (ContainerFromIndex returns null) are not searched,
        /// so a selected item below them is not found.
        /// </summary>
        private TreeViewItem GetSelectedItem(System.Windows.Controls.ItemsControl control)
        {
            if (control == null)
            {
                return null;
            }
            System.Windows.Controls.TreeViewItem result = null;
            for (int i = 0; i < control.Items.Count; i++)
            {
                System.Windows.DependencyObject obj = control.ItemContainerGenerator.ContainerFromIndex(i);
                if (obj != null)
                {
                    if (obj is System.Windows.Controls.TreeViewItem)
                    {
                        if (((System.Windows.Controls.TreeViewItem)obj).IsSelected)
                        {
                            result = obj as System.Windows.Controls.TreeViewItem;
                            break;
                        }
                        result = GetSelectedItem((System.Windows.Controls.TreeViewItem)obj);
                        if (result != null)
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        #region show/hide_Tralist
        /// <summary>
        /// Enter selects the hover expander images and leave selects the normal ones.
        /// </summary>
        private enum BDJMouseMoveTreeItemStatus
        {
            MouseEnterTreeviewItem = 1,
            MouseLeaveTreeviewItem = 2,
        }

        /// <summary>
        /// Of these values, only SelectAndMouseOver_Focus and SelectAndMouseLeave_Focus change
        /// anything in ProcessTreeviewItem_Status_SelectAndMouseOver_Focus.
        /// </summary>
        private enum TreeviewItemStatus
        {
            TreeviewItem_Status_SelectAndMouseOver_Focus = 1,
            TreeviewItem_Status_SelectAndMouseOver_NoFocus = 2,
            TreeviewItem_Status_SelectAndMouseLeave_Focus = 3,
            TreeviewItem_Status_SelectAndMouseLeave_NoFocus = 4,
        }

        /// <summary>
        /// Shows the mouse-enter style grid for the over state and hides it for the leave state;
        /// every other state does nothing.
        /// </summary>
        private void ProcessTreeviewItem_Status_SelectAndMouseOver_Focus(TreeviewItemStatus itemstatus, Grid temp)
        {
            if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_Focus)
            {
                BDJSettingTreeviewItemGridStyleVisibility(true, temp, TreeviewitemStatusGrid_MouseEnterStyle);
                return;
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseLeave_Focus)
            {
                BDJSettingTreeviewItemGridStyleVisibility(false, temp, TreeviewitemStatusGrid_MouseEnterStyle);
                return;
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_NoFocus)
            {
                return;
            }
            else if (itemstatus == TreeviewItemStatus.TreeviewItem_Status_SelectAndMouseOver_NoFocus)
            {
            }
        }

        /// <summary>
        /// Finds the named grid in temp's name scope and sets it Visible or Hidden. Hidden keeps
        /// its layout space, so the row does not shift. Returns false when temp or the grid is
        /// missing.
        /// </summary>
        private bool BDJSettingTreeviewItemGridStyleVisibility(bool sign, Grid temp, string str)
        {
            if (temp == null)
            {
                return false;
            }
            Grid tempStyle = temp.FindName(str) as Grid;
            if (tempStyle == null)
            {
                return false;
            }
            if (sign == true)
            {
                tempStyle.Visibility = Visibility.Visible;
            }
            else
            {
                tempStyle.Visibility = Visibility.Hidden;
            }
            return true;
        }
        #endregion
        #region setting_Loaded_String   
        /// <summary>
        /// Loads the tree labels and the pull-down captions through a new StringLoader, which
        /// PreviewFailed also uses for its messages.
        /// </summary>
        private void LoadStringForResource()
        {
            this.m_ResourceStringLoader = new StringLoader();
            m_Tree_TopmenuLabel = m_ResourceStringLoader.GetString("Scr-1_STR3-2");
            m_Tree_FolderListLabel = m_ResourceStringLoader.GetString("Scr-1_STR3-3");
            m_DiscPreView_PullDownCaption_m1 = m_ResourceStringLoader.GetString("Scr-1_STR_5-m1");
            m_DiscPreView_PullDownCaption_m2 = m_ResourceStringLoader.GetString("Scr-1_STR_5-m2");
        }

        /// <summary>
        /// Builds the help icon from a relative URI. UriSource must be set between BeginInit and
        /// EndInit, which loads the image with that source.
        /// </summary>
        private BitmapImage SettingHelpIcon()
        {
            BitmapImage helpiconImage = new BitmapImage();
            helpiconImage.BeginInit();
            Uri m_HelpiconImage_Path_url = new Uri(DISCPREVIEW_HELP_ICON_URL, UriKind.Relative);
            helpiconImage.UriSource = m_HelpiconImage_Path_url;
            helpiconImage.EndInit();
            return helpiconImage;
        }
        #endregion

        #region IPreviewCallbackRef Members
        /// <summary>
        /// Empty until the first PreviewProgress of a request applies its data. Each completion,
        /// failure and abort resets it, so the first progress of the next request is applied again.
        /// </summary>
        private string m_imagePath = String.Empty;

        /// <summary>
        /// Each final callback signals m_cancelEvent and resets the image path.
        /// </summary>
        public void AuthoringCompleted()
        {
            m_cancelEvent.Set();
            m_imagePath = String.Empty;
        }

        public void AuthoringFailed(AuthoringServerResult result)
        {
            m_cancelEvent.Set();
            m_imagePath = String.Empty;
        }

        public void PreviewAborted()
        {
            m_cancelEvent.Set();
            m_imagePath = String.Empty;
        }

        public delegate void PreviewFailedDelegate(AuthoringServerResult result);
        /// <summary>
        /// Moves to the UI thread with a blocking Invoke, then signals m_cancelEvent, resets the
        /// path and shows a message chosen by the result code. Codes that are not listed show
        /// nothing. If anything throws, the event is still signalled.
        /// </summary>
        public void PreviewFailed(AuthoringServerResult result)
        {
            try
            {
                if (this.Dispatcher.CheckAccess() == false)
                {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new PreviewFailedDelegate(PreviewFailed), result);
                    return;
                }

                m_cancelEvent.Set();
                m_imagePath = String.Empty;

                switch (result)
                {
                    case AuthoringServerResult.ERROR_MALLOC:
                    case AuthoringServerResult.ERROR_ESTABLISH:
                    case AuthoringServerResult.ERROR_FILE:
                    case AuthoringServerResult.ERROR_NOSPACE:
                    case AuthoringServerResult.ERROR_SEND:
                    case AuthoringServerResult.ERROR_LOGICAL_SPACE:
                        MessageBox.Show(m_ResourceStringLoader.GetString(ONLINE_ERR_BAD_RESPONSE), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Warning);
                        break;
                    case AuthoringServerResult.ERROR_CREATESOCKET:
                        MessageBox.Show(m_ResourceStringLoader.GetString(OA_ERROR_HTTP_2), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Information);
                        break;
                    case AuthoringServerResult.ERROR_RESOLVER:
                    case AuthoringServerResult.ERROR_HTTPBADREQUEST:
                        MessageBox.Show(m_ResourceStringLoader.GetString(OA_ERROR_HTTP_3), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Information);
                        break;
                    case AuthoringServerResult.ERROR_HTTPNOTFOUND:
                        MessageBox.Show(m_ResourceStringLoader.GetString(OA_ERROR_HTTP_4), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Information);
                        break;
                    case AuthoringServerResult.ERROR_HTTPAUTHORIZATION:
                        MessageBox.Show(m_ResourceStringLoader.GetString(ONLINE_ERR_HTTP_ERROR_401), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Warning);
                        break;
                    case AuthoringServerResult.ERROR_HTTPINTERALSERVER:
                        MessageBox.Show(m_ResourceStringLoader.GetString(EXP_DI_EXP21_STR_R_Error_1), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case AuthoringServerResult.ERROR_OTHER:
                    case AuthoringServerResult.ERROR_OFFLINE:
                    case AuthoringServerResult.ERROR_HTTPOTHER:
                        {
                            // For these codes the enum's numeric value is added as text after
                            // ASERROR_ID and formatted into the connect-error message. Example: a
                            // value of 12 gives the text of ASERROR_ID followed by 12.
                            int iResult = Convert.ToInt32(result);
                            string strOnlineErrMsg = string.Format(m_ResourceStringLoader.GetString(OA_CONNETCT_ERROR), ASERROR_ID + iResult.ToString());
                            MessageBox.Show(strOnlineErrMsg, m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Warning);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch
            {
                m_cancelEvent.Set();
            }
        }

        public string ImagePath
        {
            get
            {
                return m_imagePath;
            }
        }

        /// <summary>
        /// Reads the sub-options, the image path and the parts from the progress info's detail
        /// file. The image is shown or cleared on every call, but the pull-down and layout are
        /// rebuilt only while m_imagePath is empty, and then m_imagePath takes the new path. An
        /// empty path leaves it empty, so a later call rebuilds again. It uses the folder, ID and
        /// flag stored by ProcessMenuItemMenuFolderListAsync.
        /// </summary>
        public void PreviewProgress(PreviewProgressInfo progressInfo)
        {
            ObservableCollection<DiscPreviewSubOption> tempOption = null;
            Parts parts = new Parts();
            uint menuFolderID = Convert.ToUInt32(m_currentMenuFolderID);
            string str = String.Empty;
            DiscPreviewManger.SingLetonDiscPreviewManger.GetDiscPreviewTreeviewItemData(ref tempOption, progressInfo.previewDetailFilePath, ref str, ref parts);

            if (str == string.Empty)
            {
                BDJClearDiscAreaResource();
            }
            else
            {
                BDJDisPlayDiscAreaImage(str);
                BDJSettingCurItemData(m_currentMenuFolder);
            }
            if (tempOption != null && String.IsNullOrEmpty(m_imagePath))
            {
                BDJSettingSubMenuCollection(tempOption, parts, menuFolderID, m_isUpdate);
                m_imagePath = str;
            }
        }
        /// <summary>
        /// Used when BDJBindXmlData_TopMenuLabel queues itself onto the UI thread.
        /// </summary>
        public delegate void BDJBindXmlData_TopMenuLabeldelegate();
        #endregion
    }
}
