/*
 * Filters files that are about to join a playlist by finding paths already present in the target
 * playlist or in other playlists of the group. It asks the user whether to replace, keep or
 * cancel, then rewrites the caller's ArrayLists to match the answer. The four public methods
 * follow one pattern: a Judge helper fills parallel lists of duplicate paths and matching existing
 * MediaFileProperty entries and returns their count, a ContentEditMesBox is configured and shown
 * through ShowChildDialog, and the result branch removes paths, appends existing entries or clears
 * the lists. The picture methods can skip the dialog through two registry-backed flags that
 * remember an answer. Private helpers at the end align 2D/3D settings and Direction among entries
 * that share one FileFullPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Threading;
using Microsoft.Win32;

using Bravenia.UI.Base;
using TemujinUIBase = Bravenia.UI.Base.TemujinBaseUI;
using Bravenia.Logic.DiscExportor;
using Temujin.Model;
using Bravenia.Logic.Player;
using Bravenia.UI.ResourceLoad;
using System.Xml.Serialization;
using Bravenia.Model;

#pragma warning disable 1591

namespace Bravenia.UI.Base
{
    /// <summary>
    /// TemujinBaseUI.xaml 的交互逻辑
    /// </summary>
    public partial class TemujinBaseUI : Window
    {
        /// <summary>
        /// 將Movie 檔案加入到Playlist 後檢查重複的項目
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="targetPlayList"></param>
        public void ShowMessageForAddMovieToPlaylist(ArrayList fileList, ArrayList movieFileList, FileType fileType, ObservableCollection<PlaylistData> newPlayListDataList,
                                                     PlaylistData targetPlayList, ObservableCollection<MediaFileProperty> playListDataList)
        {
            // These three lists are handed to ShowMessageForAddMovieToTray first. sameFileList and
            // replaceList are reset after that call, but exsitFileList keeps whatever it holds, so
            // those paths are merged into fileList at the very end.
            ArrayList sameFileList = new ArrayList();
            ArrayList replaceList = new ArrayList();
            ArrayList exsitFileList = new ArrayList();
            // movieFileListCount records the size before any removal, so both dialogs choose
            // single-file or multi-file wording from the original count. For example, three movies
            // of which two are dropped by the first answer still get the multi-file wording in the
            // second dialog.
            int movieFileListCount = 0;
            int nCount = 0;
            if (null != movieFileList)
            {
                movieFileListCount = movieFileList.Count;
                if (movieFileList.Count > 0)
                {
                    ShowMessageForAddMovieToTray(fileList, movieFileList, fileType, sameFileList, replaceList, exsitFileList);
                    sameFileList.Clear();
                    replaceList.Clear();
                    // Matches movies against the target playlist's own contents. Element i of
                    // sameFileList is a duplicate path and element i of replaceList is the
                    // existing entry it matched, so the two lists stay in step and both hold
                    // exactly nCount items.
                    nCount = JudgeSameFileInPlayList(movieFileList, playListDataList, ref sameFileList, ref replaceList);


                    // Declared outside the first dialog block because the second dialog below
                    // reuses the same variable.
                    MessageBoxResult msgResult = System.Windows.MessageBoxResult.None;
                    if (nCount > 0)
                    {
                        ContentEditMesBox msgBox = new ContentEditMesBox();
                        // One movie gets a two-button dialog with no name list. Several movies get
                        // a dialog that lists the duplicate names, adds a third button and sets
                        // IsCanClose.
                        if (movieFileListCount == 1)
                        {
                            msgBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE),
                                                      m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST),
                                                      m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK),
                                                      m_StringLoader.GetString("D_OVLP_STR_6"));
                            msgBox.SetBtnContent(m_StringLoader.GetString("D_OVLP_STR_7"),
                                                 m_StringLoader.GetString("D_OVLP_STR_8"));

                            // The answer and the check box state are read from the message box
                            // only after ShowChildDialog returns.
                            ShowChildDialog(msgBox);
                            msgResult = msgBox.EditMesBoxResult;
                        }
                        else
                        {
                            // The duplicate names arrive as newline-separated text from
                            // ConvertFileListToString, cut off after FILE_NOTEXIST_DISPLAY names.
                            String strFormat = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_TEXT), ConvertFileListToString(sameFileList));
                            msgBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE),
                                                      m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_SAME_PLAYLIST),
                                                      strFormat,
                                                      m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK),
                                                      m_StringLoader.GetString("D_OVLP_STR_6"));
                            msgBox.SetBtnContent(m_StringLoader.GetString("D_OVLP_STR_7"),
                                                 m_StringLoader.GetString("D_OVLP_STR_8"),
                                                 m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                            msgBox.IsCanClose = true;
                            ShowChildDialog(msgBox);
                            msgResult = msgBox.EditMesBoxResult;
                        }

                        // Yes drops the duplicate paths from both lists. With the check box clear,
                        // the existing entries from replaceList take their place in fileList. With
                        // it ticked, the paths go to exsitFileList instead, so the group check
                        // below no longer sees them and they return to fileList only at the end.
                        if (msgResult == MessageBoxResult.Yes)
                        {
                            //替換原有的
                            RemoveContentFromArrayList(ref fileList, sameFileList);
                            RemoveContentFromArrayList(ref movieFileList, sameFileList);
                            if (!msgBox.EditMesBoxIsCheck)
                            {
                                // Indexing replaceList up to nCount stays in range because both
                                // result lists were passed non-null and grew together.
                                for (int i = 0; i < nCount; i++)
                                {
                                    fileList.Add(replaceList[i]);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < nCount; i++)
                                {
                                    exsitFileList.Add(sameFileList[i]);
                                }
                            }
                        }
                        else if (msgResult == MessageBoxResult.No)
                        {
                            //保留原有的
                            RemoveContentFromArrayList(ref fileList, sameFileList);
                            RemoveContentFromArrayList(ref movieFileList, sameFileList);
                        }
                        else
                        {
                            //取消
                            ClearFileList(fileList, FileType.VIDEO_AND_PICTURE);
                            // Any other result, including None when the multi-file dialog is
                            // closed, clears both lists. The empty movieFileList then makes the
                            // group search below return 0, so no second dialog follows a cancel.
                            movieFileList.Clear();
                        }
                    }

                    // Reset so paths from the first search are not counted again in the second.
                    sameFileList.Clear();
                    replaceList.Clear();
                    // Searches every other playlist in newPlayListDataList, skipping
                    // targetPlayList, using movieFileList as the first answer left it. Each movie
                    // is counted at most once even when several playlists hold it.
                    nCount = JudgeSameFileInPlayListGroup(movieFileList, newPlayListDataList, targetPlayList, ref sameFileList, ref replaceList);
                    if (nCount > 0)
                    {
                        string strFormat = String.Empty;
                        ContentEditMesBox msgBox = new ContentEditMesBox();
                        // The wording still depends on the count taken before the first dialog,
                        // not on how many movies remain now.
                        if (movieFileListCount == 1)
                        {
                            msgBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE),
                                                      m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST),
                                                      m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK),
                                                      m_StringLoader.GetString("D_OVLP_STR_6"));
                            msgBox.SetBtnContent(m_StringLoader.GetString("D_OVLP_STR_7"),
                                                 m_StringLoader.GetString("D_OVLP_STR_8"));
                            // Unlike the first dialog, this one is marked with the Information
                            // warning type.
                            msgBox.SetWaringType(ContentEditMesBox.WarningType.Information);
                            ShowChildDialog(msgBox);
                            msgResult = msgBox.EditMesBoxResult;
                        }
                        else
                        {
                            strFormat = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_TEXT), ConvertFileListToString(sameFileList));
                            msgBox.SetTitleAndMessage(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE),
                                                      m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST),
                                                      strFormat,
                                                     m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK),
                                                     m_StringLoader.GetString("D_OVLP_STR_6"));
                            msgBox.SetBtnContent(m_StringLoader.GetString("D_OVLP_STR_7"),
                                                 m_StringLoader.GetString("D_OVLP_STR_8"),
                                                 m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                            msgBox.SetWaringType(ContentEditMesBox.WarningType.Information);
                            msgBox.IsCanClose = true;
                            ShowChildDialog(msgBox);
                            msgResult = msgBox.EditMesBoxResult;
                        }


                        // Here Yes with the box ticked leaves fileList as it is, keeping the
                        // duplicate paths. Yes with the box clear swaps each path for its existing
                        // entry. No removes the paths, and any other result calls ClearFileList.
                        if (msgResult == MessageBoxResult.Yes)
                        {
                            if (!msgBox.EditMesBoxIsCheck)
                            {
                                //替換原有的
                                RemoveContentFromArrayList(ref fileList, sameFileList);
                                for (int i = 0; i < nCount; i++)
                                {
                                    fileList.Add(replaceList[i]);
                                }
                            }
                        }
                        else if (msgResult == MessageBoxResult.No)
                        {
                            //保留原有的
                            RemoveContentFromArrayList(ref fileList, sameFileList);
                        }
                        else
                        {
                            //取消
                            ClearFileList(fileList, FileType.VIDEO_AND_PICTURE);
                        }
                    }

                    // Appends parked paths that fileList does not already hold. ArrayList.Contains
                    // uses Equals, so string paths compare by value and are not added twice.
                    for (int i = 0; i < exsitFileList.Count; i++)
                    {
                        if (!fileList.Contains(exsitFileList[i]))
                        {
                            fileList.Add(exsitFileList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 將Picute 檔案加入到Playlist 後檢查重複的項目
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="pictureFileList"></param>
        /// <param name="fileType"></param>
        /// <param name="newPlayListDataList"></param>
        /// <param name="targetPlayList"></param>
        /// <param name="playListDataList"></param>
        public void ShowMessageForAddPictureToPlaylist(ArrayList fileList, ArrayList pictureFileList, FileType fileType, ObservableCollection<PlaylistData> newPlayListDataList,
                                                     PlaylistData targetPlayList, ObservableCollection<MediaFileProperty> playListDataList)
        {
            // These are registry value names for remembering an answer. ReadRegeditShowMessage
            // returning false for one of them means that answer is applied without showing a
            // dialog.
            string play_value = "SAME_PICTURE_SHOW_YES";
            string stop_value = "SAME_PICTURE_SHOW_NO";
            ArrayList sameFileList = new ArrayList();
            ArrayList replaceList = new ArrayList();
            int nCount = 0;
            // nTotal keeps the original picture count, which picks single or multiple wording in
            // both passes.
            int nTotal = 0;
            if (null != pictureFileList)
            {
                nTotal = pictureFileList.Count;
                if (pictureFileList.Count > 0)
                {
                    sameFileList.Clear();
                    // The same lookup as for movies: paths and matching existing entries are
                    // collected at equal indexes in sameFileList and replaceList.
                    nCount = JudgeSameFileInPlayList(pictureFileList, playListDataList, ref sameFileList, ref replaceList);
                    if (nCount > 0)
                    {
                        string strFormat = string.Empty;
                        MessageBoxResult msgResult = MessageBoxResult.None;
                        bool is_show = true;
                        // The two flags are tested in order. If both are turned off, the second
                        // test wins and the answer is No. Either way is_show becomes false and the
                        // remembered answer flows straight into the list handling below.
                        if (!ReadRegeditShowMessage(play_value))
                        {
                            msgResult = MessageBoxResult.Yes;
                            is_show = false;
                        }

                        if (!ReadRegeditShowMessage(stop_value))
                        {
                            msgResult = MessageBoxResult.No;
                            is_show = false;
                        }

                        if (is_show)
                        {
                            ContentEditMesBox msgBox = new ContentEditMesBox();
                            // One picture uses Picture mode with two buttons and a fixed message.
                            // Several pictures use Pictures mode, a formatted name list, a third
                            // button and IsCanClose.
                            if (nTotal == 1)
                            {
                                strFormat = m_StringLoader.GetString(ID_CAUTION_SAME_PICTURE_FILE_IN_SAME_PLAYLIST);
                                msgBox.Mode = ContentEditMesBox.DialogMode.Picture;
                                msgBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                                msgBox.SetDialogContent(strFormat, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);
                                msgBox.SetButtonContent(m_StringLoader.GetString("D_OVLP_STR_7"), m_StringLoader.GetString("D_OVLP_STR_8"), string.Empty);
                                ShowChildDialog(msgBox);
                                msgResult = msgBox.EditMesBoxResult;
                            }
                            else
                            {
                                strFormat = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_SAME_PLAYLIST), ConvertFileListToString(sameFileList));
                                msgBox.Mode = ContentEditMesBox.DialogMode.Pictures;
                                msgBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                                msgBox.SetDialogContent(strFormat, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);
                                msgBox.SetButtonContent(m_StringLoader.GetString("D_OVLP_STR_7"), m_StringLoader.GetString("D_OVLP_STR_8"), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                                msgBox.IsCanClose = true;
                                ShowChildDialog(msgBox);
                                msgResult = msgBox.EditMesBoxResult;
                            }

                            // A ticked check box turns off the flag for the chosen answer, so
                            // later duplicates receive that answer silently. Any other result
                            // writes no flag.
                            if (msgResult == MessageBoxResult.Yes)
                            {
                                if (msgBox.EditMesBoxIsCheck)
                                {
                                    WriteRegeditShowMessage(false, play_value);
                                }
                            }
                            else if (msgResult == MessageBoxResult.No)
                            {
                                if (msgBox.EditMesBoxIsCheck)
                                {
                                    WriteRegeditShowMessage(false, stop_value);
                                }
                            }
                        }

                        // Duplicate paths leave both lists before the answer is acted on, whatever
                        // it is. ArrayList.Remove deletes only the first equal string, so a path
                        // listed twice still has one copy here.
                        for (int i = 0; i < nCount; i++)
                        {
                            fileList.Remove(sameFileList[i].ToString());
                            pictureFileList.Remove(sameFileList[i].ToString());
                        }
                        // Yes appends the existing entries in place of the removed paths. No runs
                        // the removals again, which takes out one further copy of any path that
                        // appeared more than once. Any other result clears both lists.
                        if (msgResult == MessageBoxResult.Yes)
                        {
                            //替換原有的
                            for (int i = 0; i < nCount; i++)
                            {
                                fileList.Add(replaceList[i]);
                            }
                        }
                        else if (msgResult == MessageBoxResult.No)
                        {
                            //保留原有的
                            for (int i = 0; i < nCount; i++)
                            {
                                fileList.Remove(sameFileList[i].ToString());
                                pictureFileList.Remove(sameFileList[i].ToString());
                            }
                        }
                        else
                        {
                            //取消
                            ClearFileList(fileList, FileType.PICTURE);
                            // With pictureFileList empty, the group search below returns 0 and the
                            // second dialog is skipped.
                            pictureFileList.Clear();
                        }
                    }

                    // The second pass checks the other playlists of the group, excluding
                    // targetPlayList. It sees pictureFileList after the first pass removed the
                    // duplicates found in the target playlist, whichever answer was given.
                    sameFileList.Clear();
                    replaceList.Clear();
                    nCount = JudgeSameFileInPlayListGroup(pictureFileList, newPlayListDataList, targetPlayList, ref sameFileList, ref replaceList);
                    if (nCount > 0)
                    {
                        string strFormat = string.Empty;
                        MessageBoxResult msgResult = MessageBoxResult.None;
                        bool is_show = true;
                        // The same two registry flags govern this dialog, so an answer remembered
                        // in either pass applies to both.
                        if (!ReadRegeditShowMessage(play_value))
                        {
                            msgResult = MessageBoxResult.Yes;
                            is_show = false;
                        }

                        if (!ReadRegeditShowMessage(stop_value))
                        {
                            msgResult = MessageBoxResult.No;
                            is_show = false;
                        }

                        if (is_show)
                        {
                            ContentEditMesBox msgBox = new ContentEditMesBox();
                            // nTotal is still the count from before the first pass, so the wording
                            // can be singular even if several pictures remain, or plural after
                            // removals.
                            if (nTotal == 1)
                            {
                                strFormat = m_StringLoader.GetString(ID_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST);
                                msgBox.Mode = ContentEditMesBox.DialogMode.Picture;
                                msgBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                                msgBox.SetDialogContent(strFormat, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);
                                msgBox.SetButtonContent(m_StringLoader.GetString("D_OVLP_STR_7"), m_StringLoader.GetString("D_OVLP_STR_8"), string.Empty);
                                ShowChildDialog(msgBox);
                                msgResult = msgBox.EditMesBoxResult;
                            }
                            else
                            {
                                strFormat = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST), ConvertFileListToString(sameFileList));
                                msgBox.Mode = ContentEditMesBox.DialogMode.Pictures;
                                msgBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                                msgBox.SetDialogContent(strFormat, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);
                                msgBox.SetButtonContent(m_StringLoader.GetString("D_OVLP_STR_7"), m_StringLoader.GetString("D_OVLP_STR_8"), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                                msgBox.IsCanClose = true;
                                ShowChildDialog(msgBox);
                                msgResult = msgBox.EditMesBoxResult;
                            }

                            if (msgResult == MessageBoxResult.Yes)
                            {
                                if (msgBox.EditMesBoxIsCheck)
                                {
                                    WriteRegeditShowMessage(false, play_value);
                                }
                            }
                            else if (msgResult == MessageBoxResult.No)
                            {
                                if (msgBox.EditMesBoxIsCheck)
                                {
                                    WriteRegeditShowMessage(false, stop_value);
                                }
                            }
                        }

                        // Unlike the first pass, only fileList is trimmed here. pictureFileList
                        // keeps these paths, and cancelling clears only fileList.
                        for (int i = 0; i < nCount; i++)
                        {
                            fileList.Remove(sameFileList[i].ToString());
                        }

                        // Yes appends the existing entries, No runs the removals again for any
                        // second copy, and any other result calls ClearFileList for pictures.
                        if (msgResult == MessageBoxResult.Yes)
                        {
                            //替換原有的

                            for (int i = 0; i < nCount; i++)
                            {
                                fileList.Add(replaceList[i]);
                            }
                        }
                        else if (msgResult == MessageBoxResult.No)
                        {
                            //保留原有的
                            for (int i = 0; i < nCount; i++)
                            {
                                fileList.Remove(sameFileList[i].ToString());
                            }
                        }
                        else
                        {
                            //取消
                            ClearFileList(fileList, FileType.PICTURE);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// 將Movie檔案加入到其他Playlist 後檢查重複的項目
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="movieFileList"></param>
        /// <param name="fileType"></param>
        /// <param name="newPlayListDataList"></param>
        /// <param name="targetPlayList"></param>
        public void ShowMessageForAddMovieToOtherPlaylist(ArrayList fileList, ArrayList movieFileList, FileType fileType, ObservableCollection<PlaylistData> newPlayListDataList,
                                                            PlaylistData targetPlayList)
        {
            // In this method, only ShowMessageForAddMovieToTray can put paths into exsitFileList,
            // and it is called only for a non-null, non-empty movie list.
            ArrayList sameFileList = new ArrayList();
            ArrayList replaceList = new ArrayList();
            ArrayList exsitFileList = new ArrayList();
            int nCount = 0;
            if (null != movieFileList)
            {
                if (movieFileList.Count > 0)
                {
                    ShowMessageForAddMovieToTray(fileList, movieFileList, fileType, sameFileList, replaceList, exsitFileList);
                }
            }

            sameFileList.Clear();
            replaceList.Clear();
            // Runs even when movieFileList is null or empty. JudgeSameFileInPlayListGroup returns
            // 0 for those, so the block below is skipped and movieFileList is not dereferenced.
            nCount = JudgeSameFileInPlayListGroup(movieFileList, newPlayListDataList, targetPlayList, ref sameFileList, ref replaceList);
            MessageBoxResult msgResult = System.Windows.MessageBoxResult.None;
            if (nCount > 0)
            {
                ContentEditMesBox msgBox = new ContentEditMesBox();
                string strFormat = String.Empty;
                // The wording uses the current movieFileList count rather than a count saved
                // before the tray check. The title comes from m_ApplicationTitle instead of the
                // string table.
                if (movieFileList.Count == 1)
                {
                    msgBox.SetTitleAndMessage(m_ApplicationTitle,
                                              m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST),
                                              m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK),
                                              m_StringLoader.GetString("D_OVLP_STR_6"));
                    msgBox.SetBtnContent(m_StringLoader.GetString("D_OVLP_STR_7"),
                                         m_StringLoader.GetString("D_OVLP_STR_8"));
                    msgBox.SetWaringType(ContentEditMesBox.WarningType.Information);
                    ShowChildDialog(msgBox);
                    msgResult = msgBox.EditMesBoxResult;
                }
                else
                {
                    strFormat = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_TEXT), ConvertFileListToString(sameFileList));
                    msgBox.SetTitleAndMessage(m_ApplicationTitle,
                                              m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_OTHER_PLAYLIST),
                                              strFormat,
                                             m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_CHECK),
                                             m_StringLoader.GetString("D_OVLP_STR_6"));
                    msgBox.SetBtnContent(m_StringLoader.GetString("D_OVLP_STR_7"),
                                         m_StringLoader.GetString("D_OVLP_STR_8"),
                                         m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                    msgBox.SetWaringType(ContentEditMesBox.WarningType.Information);
                    msgBox.IsCanClose = true;
                    ShowChildDialog(msgBox);
                    msgResult = msgBox.EditMesBoxResult;
                }

                // Yes with the box clear removes each duplicate path and appends its existing
                // entry in one pass. Yes with the box ticked changes nothing. No removes the
                // paths, and any other result calls ClearFileList for video and picture.
                if (msgResult == MessageBoxResult.Yes)
                {
                    if (!msgBox.EditMesBoxIsCheck)
                    {
                        //替換原有的
                        for (int i = 0; i < nCount; i++)
                        {
                            fileList.Remove(sameFileList[i].ToString());
                            fileList.Add(replaceList[i]);
                        }
                    }

                }
                else if (msgResult == MessageBoxResult.No)
                {
                    //保留原有的
                    for (int i = 0; i < nCount; i++)
                    {
                        fileList.Remove(sameFileList[i].ToString());
                    }
                }
                else
                {
                    //取消
                    ClearFileList(fileList, FileType.VIDEO_AND_PICTURE);
                }
            }

            // Merges paths left in exsitFileList by the tray check, skipping any that fileList
            // already contains.
            for (int i = 0; i < exsitFileList.Count; i++)
            {
                if (!fileList.Contains(exsitFileList[i]))
                {
                    fileList.Add(exsitFileList[i]);
                }
            }
        }

        /// <summary>
        /// 將Picute 檔案加入到其他Playlist 後檢查重複的項目
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="pictureFileList"></param>
        /// <param name="fileType"></param>
        /// <param name="newPlayListDataList"></param>
        /// <param name="targetPlayList"></param>
        public void ShowMessageForAddPictureToOtherPlaylist(ArrayList fileList, ArrayList pictureFileList, FileType fileType, ObservableCollection<PlaylistData> newPlayListDataList,
                                                 PlaylistData targetPlayList)
        {
            string play_value = "SAME_PICTURE_SHOW_YES";
            string stop_value = "SAME_PICTURE_SHOW_NO";
            ArrayList sameFileList = new ArrayList();
            ArrayList replaceList = new ArrayList();
            int nCount = 0;
            int nTotal = 0;
            MessageBoxResult msgResult = System.Windows.MessageBoxResult.None;

            // Only the other playlists of the group are searched. This method never modifies
            // pictureFileList; every change goes to fileList.
            nCount = JudgeSameFileInPlayListGroup(pictureFileList, newPlayListDataList, targetPlayList, ref sameFileList, ref replaceList);
            if (nCount > 0)
            {
                // Reading the count here does not dereference a null list, because nCount is above
                // zero only when pictureFileList was non-null and non-empty.
                nTotal = pictureFileList.Count;
                string strFormat = string.Empty;
                bool is_show = true;
                if (!ReadRegeditShowMessage(play_value))
                {
                    msgResult = MessageBoxResult.Yes;
                    is_show = false;
                }

                // The same precedence as in the other picture method applies: with both flags off,
                // the answer is No.
                if (!ReadRegeditShowMessage(stop_value))
                {
                    msgResult = MessageBoxResult.No;
                    is_show = false;
                }

                if (is_show)
                {
                    ContentEditMesBox msgBox = new ContentEditMesBox();
                    if (nTotal == 1)
                    {
                        strFormat = m_StringLoader.GetString(ID_CAUTION_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST);
                        msgBox.Mode = ContentEditMesBox.DialogMode.Picture;
                        msgBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                        msgBox.SetDialogContent(strFormat, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);
                        msgBox.SetButtonContent(m_StringLoader.GetString("D_OVLP_STR_7"), m_StringLoader.GetString("D_OVLP_STR_8"), string.Empty);
                        ShowChildDialog(msgBox);
                        msgResult = msgBox.EditMesBoxResult;
                    }
                    else
                    {
                        strFormat = string.Format(m_StringLoader.GetString(ID_CAUTION_SOME_SAME_PICTURE_FILE_IN_OTHER_PLAYLIST), ConvertFileListToString(sameFileList));
                        msgBox.Mode = ContentEditMesBox.DialogMode.Pictures;
                        msgBox.SetDialogTitle(m_StringLoader.GetString(ID_CAUTION_SAME_MOVIE_FILE_IN_SAME_PLAYLIST_TITLE));
                        msgBox.SetDialogContent(strFormat, string.Empty, m_StringLoader.GetString(ID_DISC_COMMON_DONNOT_SHOW_MESSAGE_AGAIN), string.Empty);
                        msgBox.SetButtonContent(m_StringLoader.GetString("D_OVLP_STR_7"), m_StringLoader.GetString("D_OVLP_STR_8"), m_StringLoader.GetString(ID_CAUTION_SOME_SAME_MOVIE_FILE_IN_PLAYLIST_BUTTON_CANCLE));
                        msgBox.IsCanClose = true;
                        ShowChildDialog(msgBox);
                        msgResult = msgBox.EditMesBoxResult;
                    }

                    // Only a ticked box on Yes or No writes a flag. Cancelling or closing leaves
                    // both flags as they were.
                    if (msgResult == MessageBoxResult.Yes)
                    {
                        if (msgBox.EditMesBoxIsCheck)
                        {
                            WriteRegeditShowMessage(false, play_value);
                        }
                    }
                    else if (msgResult == MessageBoxResult.No)
                    {
                        if (msgBox.EditMesBoxIsCheck)
                        {
                            WriteRegeditShowMessage(false, stop_value);
                        }
                    }
                }

                // Duplicate paths are removed from fileList before the branch, so Yes replaces
                // them, and No removes one further copy of a path listed twice.
                for (int i = 0; i < nCount; i++)
                {
                    fileList.Remove(sameFileList[i].ToString());
                }

                if (msgResult == MessageBoxResult.Yes)
                {
                    //替換原有的
                    for (int i = 0; i < nCount; i++)
                    {
                        fileList.Add(replaceList[i]);
                    }
                }
                else if (msgResult == MessageBoxResult.No)
                {
                    //保留原有的
                    for (int i = 0; i < nCount; i++)
                    {
                        fileList.Remove(sameFileList[i].ToString());
                    }
                }
                else
                {
                    //取消
                    ClearFileList(fileList, FileType.PICTURE);
                }
            }
        }

        #region ==================  内部功能函数  ==================

        /// <summary>
        /// Builds the name list for the multi-file dialogs. Up to FILE_NOTEXIST_DISPLAY entries are
        /// written, each followed by "\n". The first entry past that limit is replaced by
        /// SUSPENSION_POINTS_FLAG and a newline, and the loop stops. With a limit of 3 and five
        /// paths, the text is three paths and then the flag line. A null list, or any exception
        /// while building, yields an empty string.
        /// </summary>
        private string ConvertFileListToString(ArrayList fileList)
        {
            try
            {
                string strToolTip = string.Empty;

                if (null != fileList)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < fileList.Count; i++)
                    {
                        if (i < FILE_NOTEXIST_DISPLAY)
                        {
                            sb.Append(fileList[i].ToString());
                            sb.Append("\n");
                        }
                        else
                        {
                            sb.Append(SUSPENSION_POINTS_FLAG);
                            sb.Append("\n");
                            break;
                        }
                    }
                    strToolTip = sb.ToString();
                }

                return strToolTip;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 判断准备加入Playlist的图片和Video是否有重复
        /// </summary>
        /// <param name="fileList">加入到Playlist的图片和Video</param>
        /// <param name="targetPlayListDataList">目标Playlist</param>
        /// <returns>重复文件的数量</returns>
        private int JudgeSameFileInPlayList(ArrayList fileList, ObservableCollection<MediaFileProperty> targetPlayListDataList, ref ArrayList resultList, ref ArrayList resultDataList)
        {
            // Returns how many entries of fileList match some entry of targetPlayListDataList. A
            // path that appears twice in fileList counts twice. Null or empty inputs give 0 and
            // leave both result lists untouched. Each hit adds the path to resultList and the
            // matched entry to resultDataList whenever those lists are given.
            int nCount = 0;
            // The display model is read once and stamped onto each matched existing entry before
            // it is recorded. This changes the PlayModel of entries already in the playlist as a
            // side effect of the search.
            DisplayModel dm = GetCurrentDisplayModel();
            if (null != fileList && null != targetPlayListDataList && fileList.Count > 0 && targetPlayListDataList.Count > 0)
            {
                string filePath = string.Empty;
                int index = 0;
                for (int i = 0; i < fileList.Count; i++)
                {
                    filePath = fileList[i].ToString();
                    if (JudgeFileInPlayList(filePath, targetPlayListDataList, ref index))
                    {
                        nCount++;
                        if (null != resultList)
                        {
                            resultList.Add(filePath);
                        }

                        if (null != resultDataList)
                        {
                            targetPlayListDataList[index].PlayModel = dm;
                            resultDataList.Add(targetPlayListDataList[index]);
                        }
                    }
                }
            }

            return nCount;
        }

        /// <summary>
        /// 获取当前所选的FormatMode
        /// </summary>
        private DisplayModel GetCurrentDisplayModel()
        {
            // The HD format reads ImageMode from m_BDJContentEditUI, and every other format reads
            // it from m_ContentEditUI. The value is stored in m_ImageMode, so when the relevant
            // editor is null the previously stored mode is returned unchanged.
            if (m_ExportFormat == DISC_FORMAT.DISC_FORMAT_HD)
            {
                if (this.m_BDJContentEditUI != null)
                {
                    m_ImageMode = this.m_BDJContentEditUI.ImageMode;
                }
            }
            else
            {
                if (this.m_ContentEditUI != null)
                {
                    m_ImageMode = this.m_ContentEditUI.ImageMode;
                }
            }
            return m_ImageMode;
        }

        /// <summary>
        /// 在Playlist Group中判断准备加入Playlist的图片和Video是否有重复
        /// </summary>
        /// <param name="fileList">加入到Playlist的图片和Video</param>
        /// <param name="playListGroup">被加入的Playlist Group</param>
        /// <param name="targetPlayListDataList">在PlaylistGroup 中准备加入的目标Playlist</param>
        /// <returns>重复文件的数量</returns>
        private int JudgeSameFileInPlayListGroup(ArrayList fileList, ObservableCollection<PlaylistData> playListGroup, PlaylistData targetPlayListDataList, ref ArrayList resultList, ref ArrayList resultDataList)
        {
            // Works like JudgeSameFileInPlayList across playListGroup, but skips
            // targetPlayListDataList and null playlists. The break after the first hit counts each
            // path once, and the recorded entry comes from the earliest matching playlist in group
            // order.
            int nCount = 0;
            DisplayModel dm = GetCurrentDisplayModel();
            if (null != fileList && null != playListGroup && fileList.Count > 0 && playListGroup.Count > 0)
            {
                string filePath = string.Empty;
                ObservableCollection<MediaFileProperty> contentsData;
                int index = 0;
                for (int i = 0; i < fileList.Count; i++)
                {
                    filePath = fileList[i].ToString();
                    for (int j = 0; j < playListGroup.Count; j++)
                    {
                        if (playListGroup[j] != targetPlayListDataList && null != playListGroup[j])
                        {
                            // index is set by JudgeFileInPlayList only on a hit, so
                            // contentsData[index] below refers to the entry it matched in this
                            // playlist.
                            contentsData = playListGroup[j].ContentsData;
                            if (JudgeFileInPlayList(filePath, contentsData, ref index))
                            {
                                nCount++;
                                if (null != resultList)
                                {
                                    resultList.Add(filePath);
                                }

                                if (null != resultDataList)
                                {
                                    contentsData[index].PlayModel = dm;
                                    resultDataList.Add(contentsData[index]);
                                }

                                break;
                            }
                        }
                    }
                }
            }

            return nCount;
        }

        /// <summary>
        /// 判断准备加入Playlist的图片和Video是否有重复
        /// </summary>
        /// <param name="filePath">要加入的文件</param>
        /// <param name="targetPlayListDataList">目标的Playlist</param>
        /// <returns>是否存在重复文件</returns>
        private bool JudgeFileInPlayList(string filePath, ObservableCollection<MediaFileProperty> targetPlayListDataList, ref int index)
        {
            //判断在播放列表中是否存在加入的项目
            bool bReturn = false;

            // Returns false without writing index for a null or empty path, or for a null or empty
            // playlist.
            if (!string.IsNullOrEmpty(filePath) && null != targetPlayListDataList && targetPlayListDataList.Count > 0)
            {
                string targetPath = string.Empty;
                for (int j = 0; j < targetPlayListDataList.Count; j++)
                {
                    if (null != targetPlayListDataList[j])
                    {
                        // An entry is identified by PreConvertedPath when that is non-empty,
                        // otherwise by FileFullPath. The == test is exact, case-sensitive string
                        // equality, so paths that differ only in letter case do not match.
                        if (string.IsNullOrEmpty(targetPlayListDataList[j].PreConvertedPath))
                        {
                            targetPath = targetPlayListDataList[j].FileFullPath;
                        }
                        else
                        {
                            targetPath = targetPlayListDataList[j].PreConvertedPath;
                        }

                        if (filePath == targetPath)
                        {
                            bReturn = true;
                            index = j;
                            // The first matching entry wins; later entries with the same path are
                            // not examined.
                            break;
                        }
                    }
                }
            }
            return bReturn;
        }

        /// <summary>
        /// 统一所有播放列表中相同视频为3D或者2D
        /// </summary>
        private bool UnifySameVideoFor3D()
        {
            bool bRetVal = false;

            try
            {
                // Fills a fresh collection with every playlist from m_ContentsEditor, so the
                // unification spans all playlists and not only the one being edited.
                ObservableCollection<PlaylistData> playListGroup = new ObservableCollection<PlaylistData>();
                m_ContentsEditor.GetPlaylistData(playListGroup);
                UnifySameVideoInPlayListGroupFor3D(playListGroup);

                // The result is true whenever no exception escapes, even when the inner call
                // returns false for an empty group. The catch only writes the stack trace to the
                // debug output.
                bRetVal = true;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.StackTrace);
            }

            return bRetVal;
        }

        /// <summary>
        /// 统一同一播放列表中相同的视频为3D或者2D
        /// </summary>
        private bool UnifySameVideoInPlayListGroupFor3D(ObservableCollection<PlaylistData> playListGroup)
        {
            bool bRetVal = false;
            // A null or empty group returns false before any work.
            if (null == playListGroup || playListGroup.Count <= 0)
            {
                return bRetVal;
            }

            ArrayList filePropsGroup = new ArrayList();

            try
            {
                // Entries of every playlist are flattened into one list in playlist order. A null
                // playlist in the group throws, lands in the catch and returns false.
                foreach (PlaylistData props in playListGroup)
                {
                    ObservableCollection<MediaFileProperty> temp = props.ContentsData;
                    if (null != temp && temp.Count > 0)
                    {
                        foreach (MediaFileProperty p in temp)
                        {
                            filePropsGroup.Add(p);
                        }
                    }
                }

                //只覆盖播放列表中视频间2D/3D设定，图片的3D模式不覆盖
                for (int i = 0; i < filePropsGroup.Count - 1; i++)
                {
                    // Compares each entry with every later one. For the first later entry that
                    // shares FileFullPath but differs in IsSetTo3D, the entry that is not 3D gets
                    // ManualSet3DType "SideBySide_Half", and the inner loop stops. For example, if
                    // A at index 0 is 2D and B at index 3 is 3D with the same path, A is set.
                    MediaFileProperty temp = filePropsGroup[i] as MediaFileProperty;
                    for (int j = i + 1; j < filePropsGroup.Count; j++)
                    {
                        MediaFileProperty temp2 = filePropsGroup[j] as MediaFileProperty;
                        // A null element yields null from the as cast, and the property access
                        // then throws, which the catch turns into a false result.
                        if (temp.FileFullPath == temp2.FileFullPath && temp.IsSetTo3D != temp2.IsSetTo3D)
                        {
                            if (temp2.IsSetTo3D)
                            {
                                temp.ManualSet3DType = "SideBySide_Half";
                                break;
                            }
                            else if (temp.IsSetTo3D)
                            {
                                temp2.ManualSet3DType = "SideBySide_Half";
                                break;
                            }
                        }
                    }
                }

                bRetVal = true;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("【" + m_TraceFunctionIndent + "】" + "Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);

                bRetVal = false;
            }

            return bRetVal;
        }

        //统一同3D模式下不同播放列表相同的视频文件的方向
        private void UnifySameContentsFor3DProject(ObservableCollection<MediaFileProperty> propsGroup)
        {
            // Each entry is compared with every other entry of the same path in two independent
            // loops. The first sets ManualSet3DType "SideBySide_Half" on an entry that is not 3D
            // when another entry is. The second copies a non-zero Direction into an entry whose
            // Direction is 0. Only properties change, not the collection, so the foreach
            // enumerations remain valid, and later entries see updates made to earlier ones.
            if (null == propsGroup || propsGroup.Count <= 0)
            {
                return;
            }

            foreach (MediaFileProperty temp in propsGroup)
            {
                //视频间相互覆盖
                foreach (MediaFileProperty temp2 in propsGroup)
                {
                    // temp != temp2 keeps an entry from being compared with itself. Only a 3D
                    // partner triggers a change, so a pair that is 2D on both sides stays as it
                    // is.
                    if (temp != temp2 && temp.FileFullPath == temp2.FileFullPath && temp2.IsSetTo3D
                        && temp.IsSetTo3D != temp2.IsSetTo3D)
                    {
                        temp.ManualSet3DType = "SideBySide_Half";
                        break;
                    }
                }

                //图片视频互相覆盖
                foreach (MediaFileProperty temp2 in propsGroup)
                {
                    if (temp != temp2 && temp.FileFullPath == temp2.FileFullPath)
                    {
                        // For example, two entries with the same path and Directions 0 and d (d
                        // not 0) leave the first with d. Two different non-zero Directions are
                        // both left alone, and the first matching partner found decides the copied
                        // value.
                        if (temp2.Direction != 0 && temp.Direction == 0 && temp.Direction != temp2.Direction)
                        {
                            temp.Direction = temp2.Direction;
                            break;
                        }
                    }
                }
            }
        }
        #endregion ==================  内部功能函数  ==================
    }
}
