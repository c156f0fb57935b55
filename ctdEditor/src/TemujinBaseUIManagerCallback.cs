/*
 * Turns SourceAddError codes and their argument lists into user dialogs, and imports content
 * dropped from PMB by writing its XML to a temp file and starting the project import.
 * ShowErrorMessageByErrorCode picks a localized string for each code. For the playlist-limit codes
 * it reads counts, flags and file names out of the ArrayList at positions that depend on the code
 * and on m_ExportFormat. Most output goes through ShowMessage, which defers a dialog through the
 * Dispatcher while other owned windows are open. The drop path runs JudgePMBFolder, then
 * CreateTempFileForPMBDrop, then points m_ProjectFileName at the temp file before calling
 * AddPMBDataToProject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Bravenia.Logic.DiscEditor;
using Bravenia.UI.DiscDetailSetting;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.SliderShowSetting;
using Bravenia.UI.TemplateNavigator;
using Temujin.Model;
using Bravenia.Logic;
using SD = System.Drawing;
using Bravenia.Logic.DiscExportor;
using System.Windows.Threading;
using Microsoft.Win32;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {

        #region HandleMessage

        /// <summary>
        /// Maps a SourceAddError and its argument list to a dialog. For some codes fileList holds
        /// only file names; for the playlist-limit codes it mixes ints, bool text and names. A few
        /// cases return early without any dialog. SAD_OVER_DURATION converts files instead of
        /// reporting them. Fields such as m_IsCallAddErrorFromPaste, isPlaylistReachLimit and
        /// isContentReachLimit are only read here, and they mute or change the messages.
        /// </summary>
        private void ShowErrorMessageByErrorCode(SourceAddError errorCode, ArrayList fileList)
        {
            string message = string.Empty;
            string title = string.Empty;
            // relatMessStr collects file names for the move and delete messages. Several branches
            // reuse it, so it is emptied at several points.
            StringBuilder relatMessStr = new StringBuilder();
            if (fileList != null && fileList.Count > 0)
            {
                string errorFile = fileList[0].ToString(); ;
            }
            // tempStr is shared by the two chapter-point cases, which build the same
            // newline-separated list.
            string tempStr;
            switch (errorCode)
            {
                case SourceAddError.SAD_OPEN_FILE_NOT_FOUND:
                    // One missing file uses the singular string and several files use the plural
                    // one. With a null or empty list, message stays empty, yet the box below is
                    // still shown.
                    if (fileList != null)
                    {
                        if (fileList.Count == 1)
                            message = m_StringLoader.GetString(ID_SPECIFIED_FILE_NOT_FOUND);
                        else if (fileList.Count > 1)
                            message = m_StringLoader.GetString(ID_COMMON_SPECIFIED_FILE_NOT_FOUND);
                    }
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_UNEXPECTED:
                    message = m_StringLoader.GetString(ID_CANT_ACCESS_A_SPECIFIED_FILE);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_NOT_ADD_LINK_TARGET:
                    tempStr = string.Empty;
                    if (fileList != null && fileList.Count > 0)
                    {
                        // Each entry becomes one line. For example, {"a.m2ts","b.m2ts"} gives
                        // "a.m2ts\nb.m2ts\n", which fills the placeholder of the chapter-point
                        // string.
                        for (int i = 0; i < fileList.Count; i++)
                            tempStr += fileList[i].ToString() + "\n";
                    }
                    message = string.Format(m_StringLoader.GetString(ID_CANT_ADD_SOME_CHAPTER_POINT), tempStr);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                // Builds the same list as the previous case and shows the same message text.
                case SourceAddError.SAD_CHAPTERPOINT_NOT_IN_FILERANGE:
                    tempStr = string.Empty;
                    if (fileList != null && fileList.Count > 0)
                    {
                        for (int i = 0; i < fileList.Count; i++)
                            tempStr += fileList[i].ToString() + "\n";
                    }
                    message = string.Format(m_StringLoader.GetString(ID_CANT_ADD_SOME_CHAPTER_POINT), tempStr);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_INVALID_FILETYPE:
                    message = m_StringLoader.GetString(ID_UNSUPPORTED_FILE);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                // Over-long sources are not reported. They are passed to StartMidFileConvert and
                // then added to m_ContentsEditor as converted media with a fresh PlaylistData.
                // Nothing happens when the list is null or empty.
                case SourceAddError.SAD_OVER_DURATION:
                    if (fileList != null && fileList.Count > 0)
                    {
                        StartMidFileConvert(fileList, FromType.MuliSlide);
                        m_ContentsEditor.AddConvertedMediaSource(fileList, new PlaylistData());
                    }

                    break;
                case SourceAddError.SAD_INVALID_SOURCE:
                    message = m_StringLoader.GetString(ID_UNSUPPORTED_FILE);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_FILE_NOTEXIST_DISPLAY:
                    message = m_StringLoader.GetString(ID_UNDER_ONE_MINUTE_MOVIE_DURATION);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_INVALID_DOCUMENT:
                    message = m_StringLoader.GetString(ID_UNSUPPORTED_FILE);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                // Layout: [0] is the max count and [1] the selected count. [2] is 1 when the
                // request came from the BDJ side. [3] is read only in that case, as "True" or
                // "False", and picks the full-playlist wording. For example, {10, 12, 1, "False"}
                // in DF_BDJ format shows the BDJ "some content" text with 10. Lists shorter than
                // three entries show nothing.
                case SourceAddError.SAD_OVER_MAX_PHOTO_PRE_PLAYLIST_HDMV:
                case SourceAddError.SAD_OVER_MAX_VIDEO_PRE_PLAYLIST_HDMV:
                    if (fileList.Count >= 3)
                    {
                        // The casts need boxed Int32 values in the first three slots; a string in
                        // any of them makes the cast throw.
                        int maxCount = (int)fileList[0];
                        int selectedItemCount = (int)fileList[1];
                        bool isBDjFrom = ((int)fileList[2] == 1);
                        bool isFullMsg = false;
                        if (isBDjFrom)
                        {
                            // bool.Parse accepts "True" or "False" in any letter case, so slot [3]
                            // may hold a bool or its text.
                            isFullMsg = bool.Parse(fileList[3].ToString());

                        }

                        // For BDJ-side requests, the message family follows the current export
                        // format. Other requests only get the informational move-to-new-playlist
                        // text, with no icon.
                        if (isBDjFrom)
                        {
                            if (m_ExportFormat == DISC_FORMAT.DF_BDJ)
                            {
                                if (!isFullMsg)
                                {
                                    message = string.Format(m_StringLoader.GetString(ID_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ), maxCount);
                                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    message = string.Format(m_StringLoader.GetString(ID_OVER_CONTENT_PER_PLAYLIST_BDJ), maxCount);
                                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                            else
                            {
                                if (!isFullMsg)
                                {
                                    message = string.Format(m_StringLoader.GetString("DISC_MSG_OVER_SOME_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO"), maxCount);
                                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    message = string.Format(m_StringLoader.GetString(ID_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO), maxCount);
                                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }

                        }
                        else
                        {
                            message = m_StringLoader.GetString(ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                        }
                    }
                    break;
                // Move and copy share one handler. DF_BDJ format reads a flat list, while other
                // formats read the list in groups of four.
                case SourceAddError.SAD_OVER_MAX_LIST_MOVE:
                case SourceAddError.SAD_OVER_MAX_LIST_COPY:
                    if (m_ExportFormat == DISC_FORMAT.DF_BDJ)
                    {
                        // In DF_BDJ format, errors raised by a paste are dropped without a dialog.
                        if (m_IsCallAddErrorFromPaste)
                            return;
                        // oldformat is set when the third entry is a non-blank string, meaning the
                        // list carries file names rather than the count layout.
                        bool oldformat = false;
                        if ((fileList.Count > 0) && !(string.IsNullOrEmpty(fileList[2].ToString().Trim())))
                        {
                            oldformat = fileList[2].GetType().ToString().EndsWith("String");
                        }                        
                      
                        if(!oldformat)
                        {
                            // In the count layout, [1] is the max count. An Int32 in [2] means [3]
                            // holds the bool text that picks full or partial wording. Without it,
                            // only the move-to-new-playlist hint appears.
                            bool errorflag = (fileList[2].GetType().ToString().EndsWith("Int32"));
                            // int.Parse on ToString accepts either a boxed int or its digit text.
                            int maxCount = int.Parse(fileList[1].ToString());
                            bool isFullMsg = false;
                            if (errorflag)
                            {
                                isFullMsg = bool.Parse(fileList[3].ToString());
                            }
                            // When isPlaylistReachLimit is set, the playlist-level refusal
                            // replaces every count message.
                            if(!isPlaylistReachLimit)
                            {
                                if (errorflag)
                                {
                                    if (isFullMsg)
                                    {
                                        message = string.Format(m_StringLoader.GetString(ID_OVER_CONTENT_PER_PLAYLIST_BDJ), maxCount);
                                        ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    else
                                    {
                                        message = string.Format(m_StringLoader.GetString(ID_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ), maxCount);
                                        ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                }
                                else
                                {
                                    // This is a hint rather than an error, so it is shown with
                                    // MessageBoxImage.None.
                                    message = m_StringLoader.GetString(ID_MOVE_CONTENT_TO_NEW_PLAYLIST);
                                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);

                                }
                            }
                            else
                            {
                                message = m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST);
                                ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            
                        }
                        else
                        {
                            // In the name layout, entries come in groups of three whose third item
                            // is a name. The dialog is still formatted with a single space, so no
                            // names appear in it.
                            message = m_StringLoader.GetString(ID_DISC_CONTENT_MOVE);
                            if (fileList.Count > 1)
                            {

                                if (fileList[1] != null)
                                {
                                    for (int i = 0; i < fileList.Count; i = i + 3)
                                    {
                                        int flag = int.Parse(fileList[i + 1].ToString());
                                        relatMessStr.Append(fileList[i + 2]);
                                        relatMessStr.Append("\n");
                                    }
                                }
                            }

                            message = string.Format(message, " ");
                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);

                        }
                    }
                    else
                    {
                        // Non-BDJ lists come in groups of four: [i] is 1 for a movie or 0 for a
                        // photo, [i+1] is an int, and [i+2] is the item. For example, {1, 3,
                        // "a.mp4", x, 0, 3, "b.jpg", y} sets both flags, puts "a.mp4" in
                        // selectedMovieFile and puts "b.jpg" in selectedPhotoFile.
                        bool selectedMovie = false;
                        bool selectedphoto = false;
                        ArrayList selectedMovieFile = new ArrayList();
                        ArrayList selectedPhotoFile = new ArrayList();
                        if (fileList != null && fileList.Count > 0)
                        {
                            if (m_MediaFileManager == null)
                            {
                                m_MediaFileManager = Bravenia.Model.MediaFileManager.GetInstance();
                            }
                            for (int i = 0; i < fileList.Count; i = i + 4)
                            {
                                if (int.Parse(fileList[i].ToString()) == 1)
                                {
                                    selectedMovie = true;
                                    int flag = int.Parse(fileList[i + 1].ToString());
                                    selectedMovieFile.Add(fileList[i + 2]);
                                }
                                else if (int.Parse(fileList[i].ToString()) == 0)
                                {
                                    selectedphoto = true;
                                    int flag = int.Parse(fileList[i + 1].ToString());
                                    selectedPhotoFile.Add(fileList[i + 2]);
                                }
                            }
                        }

                        // The movie and photo branches run one after the other. A mixed list can
                        // therefore raise two dialogs, unless the movie branch returns early.
                        if (selectedMovie)
                        {

                            if (relatMessStr.Length > 0)
                                relatMessStr.Remove(0, relatMessStr.Length - 1);
                            if (!m_IsCallAddErrorFromPaste)
                            {
                                foreach (var item in selectedMovieFile)
                                {

                                    // Only string items count as names; any other type in the item
                                    // slot is skipped.
                                    if (item.GetType().ToString().EndsWith("String"))
                                    {
                                        relatMessStr.Append(item);
                                        relatMessStr.Append("\n");
                                    }
                                }
                                // When names are present, the dialog lists them in the
                                // content-move string. Without names it falls back to the count
                                // layout: [1] is the max, and an Int32 in [2] signals that [3]
                                // holds the full/partial flag.
                                if (relatMessStr.ToString().Trim().Length > 0)
                                {
                                    message = m_StringLoader.GetString(ID_DISC_CONTENT_MOVE);
                                    message = string.Format(message, relatMessStr.ToString().Trim());
                                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                                }
                                else
                                {
                                    bool isOldFormat = (fileList[2].GetType().ToString().EndsWith("Int32"));
                                    int maxCount = int.Parse(fileList[1].ToString());
                                    bool isFullMsg = false;
                                    if (isOldFormat)
                                    {
                                        isFullMsg = bool.Parse(fileList[3].ToString());
                                    }
                                    // Count messages return at once, so the photo branch cannot
                                    // add a second dialog. The move hint and the limit refusal
                                    // fall through to the photo branch.
                                    if (!isPlaylistReachLimit)
                                    {
                                        if (isOldFormat)
                                        {
                                            if (isFullMsg)
                                            {
                                                message = string.Format(m_StringLoader.GetString(ID_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO), maxCount);
                                            }
                                            else
                                            {
                                                message = string.Format(m_StringLoader.GetString("DISC_MSG_OVER_SOME_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO"), maxCount);

                                            }
                                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                            return;
                                        }
                                        else
                                        {
                                            message = m_StringLoader.GetString(ID_MOVE_CONTENT_TO_NEW_PLAYLIST);
                                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                                        }
                                    }
                                    else
                                    {
                                        message = m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST);
                                        ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                }
                            }

                        }

                        // The photo branch composes message and shows it once at the end with no
                        // icon, unless a count error or the limit refusal returns first. When
                        // m_IsCallAddErrorFromPaste is set, composition is skipped and whatever
                        // message holds from earlier steps is shown.
                        if (selectedphoto)
                        {
                            if (relatMessStr.Length > 0)
                                relatMessStr.Remove(0, relatMessStr.Length - 1);
                            if (!m_IsCallAddErrorFromPaste)
                            {
                                // This default text is replaced below, either by the list of names
                                // or by the count-based choice.
                                message = m_StringLoader.GetString(ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                                foreach (var item in selectedPhotoFile)
                                {

                                    if (item.GetType().ToString().EndsWith("String"))
                                    {
                                        relatMessStr.Append(item);
                                        relatMessStr.Append("\n");
                                    }
                                }
                                if (relatMessStr.ToString().Trim().Length > 0)
                                {
                                    message = m_StringLoader.GetString(ID_DISC_CONTENT_MOVE);
                                    message = string.Format(message, relatMessStr.ToString());
                                }
                                else
                                {
                                    // Uses the same count-layout fallback as the movie branch, but
                                    // the full-playlist variant uses the movie-playlist string.
                                    bool isOldFormat = (fileList[2].GetType().ToString().EndsWith("Int32"));
                                    int maxCount = int.Parse(fileList[1].ToString());
                                    bool isFullMsg = false;
                                    if (isOldFormat)
                                    {
                                        isFullMsg = bool.Parse(fileList[3].ToString());
                                    }

                                    if (!isPlaylistReachLimit)
                                    {
                                        if (isOldFormat)
                                        {
                                            if (isFullMsg)
                                            {
                                                message = string.Format(m_StringLoader.GetString(ID_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO), maxCount);
                                            }
                                            else
                                            {
                                                message = string.Format(m_StringLoader.GetString("DISC_MSG_OVER_SOME_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO"), maxCount);
                                            }
                                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                            return;
                                        }
                                        else
                                        {
                                            // The move hint is not shown here; it is shown by the
                                            // single ShowMessage call at the end of the branch.
                                            message = m_StringLoader.GetString(ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                                        }
                                    }
                                    else
                                    {
                                        message = m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST);
                                        ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                        return;
                                    }
                                }
                            }
                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                        }
                    }
                    break;
                // Delete errors: the entries after the first are joined only to test whether any
                // name text exists.
                case SourceAddError.SAD_OVER_MAX_CONTENT_DELETE:
                    if (relatMessStr.Length > 0)
                        relatMessStr.Remove(0, relatMessStr.Length);
                    if (fileList.Count > 0)
                    {
                        for (int i = 1; i < fileList.Count; i++)
                        {
                            relatMessStr.Append(fileList[i].ToString().Trim());
                        }
                    }

                    // If isContentReachLimit is set and the joined text is blank, nothing is
                    // shown.
                    if (isContentReachLimit && relatMessStr.ToString().Trim().Length == 0)
                        return;
                    else if (fileList.Count > 0)
                    {
                        bool findgenre = false;
                        ArrayList newalist1 = new ArrayList();
                        ArrayList photoalist1 = new ArrayList();
                        int index = 0;

                        // In DF_BDJ format, every non-Int32 entry is appended with no separator
                        // and shown in one delete dialog.
                        if (m_ExportFormat == DISC_FORMAT.DF_BDJ)
                        {
                            if (relatMessStr.Length > 0)
                                relatMessStr.Remove(0, relatMessStr.Length);
                            foreach (var item in fileList)
                            {

                                if (item.GetType().ToString().EndsWith("Int32"))
                                {
                                    int flag = int.Parse(item.ToString());

                                }
                                else
                                {
                                    relatMessStr.Append(item.ToString());

                                }
                            }
                            message = m_StringLoader.GetString(ID_DISC_CONTENT_DELETE_FROM_PLAYLIST);
                            message = string.Format(message, relatMessStr.ToString().Trim());
                            ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                        }
                        else
                        {
                            // Other formats split the list at the first Int32 after index 0.
                            // Earlier entries go to newalist1; that Int32 and the rest go to
                            // photoalist1. For {0, "a", "b", 1, "c"}, newalist1 is {0, "a", "b"}
                            // and photoalist1 is {1, "c"}. Each list then skips its leading marker
                            // and gets its own dialog.
                            foreach (var item in fileList)
                            {
                                if (item.GetType().ToString().EndsWith("Int32") && index != 0)
                                {
                                    findgenre = true;
                                }
                                if (findgenre)
                                    photoalist1.Add(item);
                                else
                                    newalist1.Add(item);
                                index++;
                            }
                            if (newalist1.Count > 0)
                            {
                                if (newalist1[1] != null)
                                {
                                    if (relatMessStr.Length > 0)
                                        relatMessStr.Remove(0, relatMessStr.Length);
                                    // Names are listed one per line until the index passes
                                    // FILE_NOTEXIST_DISPLAY. The next index appends
                                    // SUSPENSION_POINTS_FLAG and stops. If that constant were 3, a
                                    // list of six names would show three lines and the marker.
                                    for (int i = 1; i < newalist1.Count; i++)
                                    {
                                        if (i > FILE_NOTEXIST_DISPLAY)
                                        {
                                            relatMessStr.Append(SUSPENSION_POINTS_FLAG);
                                            relatMessStr.Append("\n");
                                            break;
                                        }
                                        relatMessStr.Append(newalist1[i].ToString());
                                        relatMessStr.Append("\n");
                                    }
                                }
                                // Each non-empty group gets its own error dialog, so a list with
                                // both groups raises two dialogs.
                                message = m_StringLoader.GetString(ID_DISC_CONTENT_DELETE_FROM_PLAYLIST);
                                message = string.Format(message, relatMessStr.ToString());
                                ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            if (photoalist1.Count > 0)
                            {
                                if (photoalist1[1] != null)
                                {
                                    if (relatMessStr.Length > 0)
                                        relatMessStr.Remove(0, relatMessStr.Length);
                                    // Applies the same truncation to the second group.
                                    for (int i = 1; i < photoalist1.Count; i++)
                                    {
                                        if (i > FILE_NOTEXIST_DISPLAY)
                                        {
                                            relatMessStr.Append(SUSPENSION_POINTS_FLAG);
                                            relatMessStr.Append("\n");
                                            break;
                                        }
                                        relatMessStr.Append(photoalist1[i].ToString());
                                        relatMessStr.Append("\n");
                                    }
                                }
                                message = m_StringLoader.GetString(ID_DISC_CONTENT_DELETE_FROM_PLAYLIST);
                                message = string.Format(message, relatMessStr.ToString());
                                ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    // The builder is emptied before the case ends.
                    if (relatMessStr.Length > 0)
                        relatMessStr.Remove(0, relatMessStr.Length);
                    break;
                case SourceAddError.SAD_OVER_MOVIE_TRACK_DURATION:
                    message = m_StringLoader.GetString(ID_DISC_MSG_OVER_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_OVER_ONE_MOVIE_TRACK_DURATION:
                    message = m_StringLoader.GetString(ID_DISC_MSG_OVER_SOME_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST);
                    message = string.Format(message, 2000);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_OVER_PHOTO_ADD:
                case SourceAddError.SAD_OVER_PHOTO_PASTE:
                    message = m_StringLoader.GetString(ID_DISC_MSG_UPPER_CHAPTER_PER_ALL_PLAYLIST);
                    message = string.Format(message, 2000);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.SAD_OVER_ABILITY_CONTENT_ADD:
                case SourceAddError.SAD_OVER_ABILITY_CONTENT_PASTE:
                    // These dialogs appear only when m_IsCallAddErrorFromOnimusha is set;
                    // otherwise the method returns without showing anything.
                    if (!m_IsCallAddErrorFromOnimusha)
                        return;
                    message = m_StringLoader.GetString(ID_CONTENT_OVER_FROMPROJECT);
                    ShowMessage(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                // The clustering cases call ShowMessageBox directly, so they skip the deferral
                // that ShowMessage applies while other windows are open.
                case SourceAddError.SAD_CAN_NOT_EXECUTE:
                     message = m_StringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING);
                     ShowMessageBox(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case SourceAddError.SAD_CAN_NOT_CLUSTERING:
                    message = m_StringLoader.GetString(M_MESID_LIMIT_CLUSTERING);
                    ShowMessageBox(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.None);
                    break;
                case SourceAddError.SAD_OVER_MAX_CLUSTERING_COUNT:
                    message = m_StringLoader.GetString(M_MESID_ERROR_CLUSTERING_UPPER_LIMIT);
                    ShowMessageBox(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case SourceAddError.SAD_EMPTY_MEDIA_SELECT:
                    message = m_StringLoader.GetString(M_MESID_DONT_NEED_CLUSTERING);
                    ShowMessageBox(message, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows a dialog at once, or defers it while a window is open that is owned by the main
        /// window, the BDJ content edit UI or the content edit UI. The deferred call re-enters this
        /// method and checks again. It keeps re-queuing until those windows close, then calls
        /// ShowMessageBox. Any exception is swallowed, so a failure shows nothing.
        /// </summary>
        public void ShowMessage(string messageContent, string title, MessageBoxButton buttonType, MessageBoxImage imageType)
        {
            try
            {
                // The main-window check applies only while neither content edit UI exists. Once
                // one exists, only that UI's own owned windows defer the dialog.
                if (MainWindow.OwnedWindows.Count > 0 && m_BDJContentEditUI == null && m_ContentEditUI==null)
                {
                    // DoEvents processes pending Windows Forms messages before the call is queued
                    // again.
                    System.Windows.Forms.Application.DoEvents();
                    // Send is the highest dispatcher priority, so the re-queued call runs ahead of
                    // normal UI work. Its arguments are passed in ShowMessage's own order.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowMessage(ShowMessage), messageContent, title, buttonType, imageType);

                }
                else if (m_BDJContentEditUI != null && m_BDJContentEditUI.OwnedWindows.Count > 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowMessage(ShowMessage), messageContent, title, buttonType, imageType);
                }
                else if (m_ContentEditUI != null && m_ContentEditUI.OwnedWindows.Count > 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateShowMessage(ShowMessage), messageContent, title, buttonType, imageType);
                }
                else
                {
                    ShowMessageBox(messageContent, title, buttonType, imageType);
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Handles AS errors on the UI thread. When called from another thread it queues itself
        /// with BeginInvoke, so the caller returns before the dialog appears.
        /// </summary>
        private void ShowASErrorMessage(ASErrorType errorType)
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                switch (errorType)
                {
                    // BDJBKMovieNotFind is the only type handled; any other type does nothing.
                    case ASErrorType.BDJBKMovieNotFind:

                        ShowMessage(m_noBGMovieErrorMsg, m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                        #region BGM invalid
                        // After the warning, the template info is reloaded and saved, the preview
                        // is marked as changed, and RushDiscPreviewUI refreshes it. Each manager
                        // step is skipped when that manager is null.
                        if (m_DiscEditorManager != null)
                        {
                            m_DiscEditorManager.LoadAndSaveTemplateInfo();
                        }
                        if (m_StateManager != null)
                        {
                            m_StateManager.SetPreviewChange(true);
                        }

                        this.RushDiscPreviewUI(false, false, true);
                        #endregion

                        break;
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ShowASErrorMessageDel(ShowASErrorMessage), errorType);
            }
        }

        /// <summary>
        /// Returns the standalone text for a code, using the ID_COMMON_ strings where one exists.
        /// It returns string.Empty for codes with no text here and for unknown codes, so callers
        /// can test for empty to skip display. Unlike ShowErrorMessageByErrorCode, it takes no
        /// argument list and shows nothing.
        /// </summary>
        private string GetErrorMessageByErrorCode(SourceAddError errorCode)
        {
            string message = string.Empty;
            switch (errorCode)
            {
                case SourceAddError.SAD_UNEXPECTED:
                    message = m_StringLoader.GetString(ID_COMMON_CANT_ACCESS_A_SPECIFIED_FILE);
                    break;
                case SourceAddError.SAD_NOT_ADD_LINK_TARGET:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_INVALID_FILETYPE:
                    message = m_StringLoader.GetString(ID_COMMON_UNSUPPORTED_FILE);
                    break;
                case SourceAddError.SAD_BEYOND_MOVIE_SIZE_NEED_CONVERT:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_OVER_DURATION:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_CHAPTERPOINT_NOT_IN_FILERANGE:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_INVALID_SOURCE:
                    message = m_StringLoader.GetString(ID_COMMON_UNSUPPORTED_FILE);
                    break;
                case SourceAddError.SAD_FILE_NOTEXIST_DISPLAY:
                    message = m_StringLoader.GetString(ID_COMMON_UNDER_ONE_MINUTE_MOVIE_DURATION);
                    break;
                case SourceAddError.SAD_BEYOND_MOVIE_SIZE:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_INVALID_DOCUMENT:
                    message = m_StringLoader.GetString(ID_COMMON_UNSUPPORTED_FILE);
                    break;
                case SourceAddError.SAD_OVER_MAX_PHOTO_PRE_PLAYLIST_HDMV:
                    message = m_StringLoader.GetString(ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                    break;
                case SourceAddError.SAD_OVER_MAX_VIDEO_PRE_PLAYLIST_HDMV:
                    message = m_StringLoader.GetString(ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                    break;
                case SourceAddError.SAD_OVER_MAX_LIST_MOVE:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_OVER_MAX_LIST_COPY:
                    message = string.Empty;
                    break;
                // The delete-limit code returns the can't-add-to-playlist text.
                case SourceAddError.SAD_OVER_MAX_CONTENT_DELETE:
                    message = m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST);
                    break;
                case SourceAddError.SAD_OVER_ONE_MOVIE_TRACK_DURATION:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_OVER_MOVIE_TRACK_DURATION:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_OVER_PHOTO_ADD:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_OVER_PHOTO_PASTE:
                    message = string.Empty;
                    break;
                case SourceAddError.SAD_OVER_ABILITY_CONTENT_PASTE:
                case SourceAddError.SAD_OVER_ABILITY_CONTENT_ADD:
                    message = string.Empty;
                    break;
                default:
                    message = string.Empty;
                    break;
            }
            return message;
        }

        /// <summary>
        /// Stores a new reader or writer into the caller's variable through ref. One
        /// MarshalByRefObject variable can hold either, because TextReader and TextWriter derive
        /// from that type. Reading decodes as UTF-16 (Encoding.Unicode); the writer uses
        /// StreamWriter's default encoding. If construction throws, the variable keeps its previous
        /// value.
        /// </summary>
        private void StreamOperationObject(ref MarshalByRefObject streamOperation, Stream stream,bool isReaderSign)
        {
            try
            {
                if (isReaderSign)
                    streamOperation = new StreamReader(stream, System.Text.Encoding.Unicode);
                else
                    streamOperation = new StreamWriter(stream);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Closes a reader or writer, which also closes its underlying stream; other objects and
        /// null are ignored. Setting the parameter to null does not clear the caller's variable,
        /// which still refers to the closed object.
        /// </summary>
        private void CloseStream(MarshalByRefObject streamOperation)
        {
            if (streamOperation is StreamReader)
            {
                (streamOperation as StreamReader).Close();
            }
            if (streamOperation is StreamWriter)
            {
                (streamOperation as StreamWriter).Close();
            }
            streamOperation = null;
        }
        /// <summary>
        /// Copies the XML carried by a drop under the CFSTR_CONTENTINFOXML format into the temp
        /// file named by PMB_XML_FILE_NAME, keeping the text only up to the end marker.
        /// </summary>
        private void CreateTempFileForPMBDrop(DragEventArgs pmbStreamEvent)
        {
            if (pmbStreamEvent == null) return;
            MarshalByRefObject streamOperation = null;
            try
            {
                // Any earlier file is deleted first because FileMode.OpenOrCreate below does not
                // truncate. Otherwise a shorter new text would leave old bytes at the end of the
                // file.
                string xmlFilePath = System.IO.Path.GetTempPath() + PMB_XML_FILE_NAME;
                if (System.IO.File.Exists(xmlFilePath))
                    System.IO.File.Delete(xmlFilePath);

                // When the drop does not carry that format as a Stream, nothing is written and no
                // temp file remains.
                System.IO.Stream imageStreamSource = pmbStreamEvent.Data.GetData(CFSTR_CONTENTINFOXML, true) as System.IO.Stream;
                if (imageStreamSource != null)
                {
                    this.StreamOperationObject(ref streamOperation,imageStreamSource, true);
                    // The reader is closed right after reading, and the same variable is then
                    // reused for the writer.
                    string xmldata = (streamOperation as StreamReader).ReadToEnd();
                    this.CloseStream(streamOperation);
                    if (xmldata != null)
                    {
                        // The cut point is the marker's index plus 8; a marker at index 500 keeps
                        // the first 508 characters. If the marker is absent, IndexOf gives -1 and
                        // 7 characters are kept. If the text is shorter than the cut point,
                        // Substring throws and the catch below runs.
                        int endIndex = xmldata.IndexOf(PMB_XML_END_SIGN) + 8;
                        string copyTxt = xmldata.Substring(0, endIndex);

                        // The writer created next owns this file stream, and CloseStream closes
                        // both.
                        FileStream fileStream2 = new FileStream(xmlFilePath, System.IO.FileMode.OpenOrCreate);
                        this.StreamOperationObject(ref streamOperation, fileStream2, false);
                        (streamOperation as StreamWriter).Write(copyTxt);
                        this.CloseStream(streamOperation);
                    }
                }
            }
            catch
            {
                // Any failure closes the current reader or writer, and the exception is otherwise
                // swallowed.
                this.CloseStream(streamOperation);
            }
        }

        /// <summary>
        /// Exposes the folder path chosen by JudgePMBFolder, or an empty string when none was
        /// found.
        /// </summary>
        public string DragPMBFolder
        {
            get
            {
                return m_dragPMBFolder;
            }
            set
            {
                m_dragPMBFolder = value;
            }
        }

        /// <summary>
        /// Picks the first dropped FileDrop path that is an existing directory and skips plain
        /// files. A null event, missing FileDrop data or no directory leaves m_dragPMBFolder as "".
        /// </summary>
        private void JudgePMBFolder(DragEventArgs pmbStreamEvent)
        {
            if (pmbStreamEvent == null) { m_dragPMBFolder = ""; return; }
            
            object folderTempObj = pmbStreamEvent.Data.GetData(System.Windows.DataFormats.FileDrop , true);
            string[] folderList = folderTempObj as string[];
            if (folderList != null && folderList.Length >= 1)
            {
                foreach (string path in folderList)
                {
                    if (path != null && Directory.Exists(path))
                    {
                        m_dragPMBFolder = path;
                        return;
                    }
                }
            }
            m_dragPMBFolder = "";
        }
        /// <summary>
        /// Set to true at the start of every DragAndDropContentsFromPMB call; nothing in these
        /// methods resets it.
        /// </summary>
        private bool m_isDragFromPMB;
        public bool IsDragFromPMB
        {
            get
            {
                return m_isDragFromPMB;
            }
            set
            {
                m_isDragFromPMB = value;
            }
        }

        /// <summary>
        /// Handles a drop in a fixed order. It marks the drag source, records any dropped folder
        /// and writes the temp XML. It then points m_ProjectFileName at that file, sets
        /// m_CallSource to StartSource.PMB and calls AddPMBDataToProject. The file name is assigned
        /// even when no temp file was written, since CreateTempFileForPMBDrop swallows its
        /// failures.
        /// </summary>
        public void DragAndDropContentsFromPMB(DragEventArgs pmbStreamEvent)
        {
            this.IsDragFromPMB = true;
            
            this.JudgePMBFolder(pmbStreamEvent);

            this.CreateTempFileForPMBDrop(pmbStreamEvent);

            this.m_ProjectFileName = System.IO.Path.GetTempPath() + PMB_XML_FILE_NAME;

            m_CallSource = StartSource.PMB;

            this.AddPMBDataToProject();
        }

        /// <summary>
        /// Returns the same clipboard format name that CreateTempFileForPMBDrop reads, so a drop
        /// target can test for it.
        /// </summary>
        public string DropFormat
        {
            get { return CFSTR_CONTENTINFOXML; }
        }


        /// <summary>
        /// Opens the disc dialog of the BDJ preview UI in DF_BDJ format, and of the other preview
        /// UI otherwise. It does nothing while m_DiscPreviewDialogIsShowing is true. The flag is
        /// set only when the chosen UI exists, and it is not cleared here.
        /// </summary>
        private void ShowWaittingDialog()
        {
            if (!this.m_DiscPreviewDialogIsShowing)
            {
                if (this.m_ExportFormat == DISC_FORMAT.DF_BDJ)
                {
                    if (this.m_BDJDiscPreviewUI != null)
                    {
                        this.m_DiscPreviewDialogIsShowing = true;
                        this.m_BDJDiscPreviewUI.ShowDiscDialog();
                    }
                }
                else
                {
                    if (this.m_DiscPreviewUI != null)
                    {
                        this.m_DiscPreviewDialogIsShowing = true;
                        this.m_DiscPreviewUI.ShowDiscDialog();
                    }
                }
            }
        }

        #endregion

    }
}
