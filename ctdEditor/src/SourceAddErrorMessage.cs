/*
 * Turns errors reported while adding source files into message boxes and a list dialog shown over
 * one shared parent window. Callers set ParentWindow, and AddedFileCount if needed, on the single
 * Instance, then pass a collection of ErrorInfo to SourceAddErrorInfo. SourceAddErrorInfo queues
 * ShowAddErrorInfo on that window's dispatcher, so the work runs on the UI thread.
 * ShowAddErrorInfo gathers per-file errors into one ErrorListDialog or a single box, and passes
 * every other code straight to ShowErrorMessageByErrorCode. Message text comes from StringLoader
 * resource ids, and the show methods re-queue themselves through the dispatcher while the parent
 * window still owns other windows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections;
using Bravenia.UI;
using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.TemplateNavigator;
using System.Threading;
using Bravenia.UI.Play;
using Bravenia.UI.MessageDialog;
using WPF=System.Windows.Threading;
using Temujin.Model;
using System.Text;
using Bravenia.Model;
using Bravenia.UI.Editor;

namespace Bravenia.UI.Base
{
   /// <summary>
   /// The constructor is private, so Instance is the only way to get an object. ParentWindow,
   /// ExportFormat and the counters are therefore shared by every caller.
   /// </summary>
   public class SourceAddErrorMessage
    {
       /// <summary>
       /// Raised by one while either ShowMessageBox overload has a box open, and lowered when the
       /// box closes, so it is nonzero while such a box is showing. It is static and public, so
       /// other code can read it.
       /// </summary>
       public static int m_countMessageBox = 0;
       /// <summary>
       /// Owner of every box and dialog this class shows. It must be set before any show method is
       /// called, because each one reads its OwnedWindows or Dispatcher without a null check.
       /// </summary>
       private Window m_parentWindow;
       public Window ParentWindow
       {
           set
           {
               m_parentWindow = value;
           }
           get
           {
               return m_parentWindow;
           }
       }
       /// <summary>
       /// Number of files in the add operation being reported. ShowAddErrorInfo compares it with 1
       /// to choose between a list dialog and a single box, then resets it to 0, so it must be set
       /// again before each call.
       /// </summary>
       private int _addedFileCount = 0;
       public int AddedFileCount
       {
           set
           {
               _addedFileCount = value;
           }
       }

       /// <summary>
       /// Starts as AVCHD and is only stored and returned here.
       /// </summary>
       private DISC_FORMAT m_ExportFormat = Bravenia.Model.DISC_FORMAT.AVCHD;
       public DISC_FORMAT ExportFormat
       {
           set
           {
               m_ExportFormat = value;
           }
           get
           {
               return m_ExportFormat;
           }
       }

       /// <summary>
       /// Shared loader for all message text, created once in the constructor.
       /// </summary>
       private StringLoader m_StringLoader;
       /// <summary>
       /// Static titles filled by the constructor, so they hold the strings loaded when Instance
       /// was first created.
       /// </summary>
       private static string m_ApplicationTitle = string.Empty;

       /// <summary>
       /// Keys passed to StringLoader.GetString to look up display text; the values are ids, not
       /// the text itself.
       /// </summary>
       private const string ID_COMMON_MESSAGE_TITLE_NAME = "DISC_COMMON_TITLEBAR_NAME";
       private const int CHAPTER_UPPER_LIMIT = 2000;
       private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
       private const string ID_ADDMULTI_ALBUM_FAILED = "D_ADERR_STR_4_3";
       private const string ID_ADD_MULTI_FILE_FAILED = "D_ADERR_STR_4_1";
       private const string ID_SPECIFIED_FILE_NOT_FOUND = "DISC_MSG_SPECIFIED_FILE_NOT_FOUND";
       private const string ID_COMMON_SPECIFIED_FILE_NOT_FOUND = "DISC_COMMON_SPECIFIED_FILE_NOT_FOUND";
       private const string ID_CANT_ACCESS_A_SPECIFIED_FILE = "DISC_MSG_CANT_ACCESS_A_SPECIFIED_FILE";
       private const string ID_CANT_ADD_SOME_CHAPTER_POINT = "DISC_MSG_CANT_ADD_SOME_CHAPTER_POINT";
       private const string ID_UNSUPPORTED_FILE = "DISC_MSG_UNSUPPORTED_FILE";
       private const string ID_UNDER_ONE_MINUTE_MOVIE_DURATION = "DISC_MSG_UNDER_ONE_MINUTE_MOVIE_DURATION";
       private const string ID_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ = "DISC_MSG_OVER_SOME_CONTENT_PER_PLAYLIST_BDJ";
       private const string ID_OVER_CONTENT_PER_PLAYLIST_BDJ = "DISC_MSG_OVER_CONTENT_PER_PLAYLIST_BDJ";
       private const string ID_OVER_SOME_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_SOME_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO";
       private const string ID_OVER_SOME_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_SOME_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO";
       private const string ID_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_CONTENT_PER_MOVIE_PLAYLIST_HDMV_DVDVIDEO";
       private const string ID_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO = "DISC_MSG_OVER_CONTENT_PER_PHOTO_PLAYLIST_HDMV_DVDVIDEO";
       private const string ID_MOVE_MOVIE_TO_NEW_PLAYLIST = "DISC_MSG_MOVE_MOVIE_TO_NEW_PLAYLIST";
       private const string ID_MOVE_CONTENT_TO_NEW_PLAYLIST = "DISC_MSG_MOVE_CONTENT_TO_NEW_PLAYLIST";
       private const string ID_CANT_ADD_CONTENT_TO_PLAYLIST = "DISC_MSG_CANT_ADD_CONTENT_TO_PLAYLIST";
       private const string ID_DISC_CONTENT_MOVE = "DISC_MSG_DISC_CONTENT_MOVE";
       private const string ID_DISC_CONTENT_DELETE_FROM_PLAYLIST = "DISC_MSG_DISC_CONTENT_DELETE_FROM_PLAYLIST";
       
       private const string ID_DISC_MSG_OVER_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST="DISC_MSG_OVER_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST";
       private const string ID_DISC_MSG_OVER_SOME_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST="DISC_MSG_OVER_SOME_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST";
       private const string ID_DISC_MSG_UPPER_CHAPTER_PER_ALL_PLAYLIST="DISC_MSG_UPPER_CHAPTER_PER_ALL_PLAYLIST";
       private const string ID_CONTENT_OVER_FROMPROJECT = "DISC_MSG_OVER_CONTENT_FOR_PROJECT";

       private const string M_MESID_DONT_NEED_CLUSTERING = "DISC_MSG_DONT_NEED_CLUSTERING";
       private const string M_MESID_LIMIT_CLUSTERING = "DISC_MSG_LIMIT_CLUSTERING";
       private const string M_MESID_ERROR_CLUSTERING_UPPER_LIMIT = "DISC_MSG_ERROR_CLUSTERING_UPPER_LIMIT";
       private const string ID_COMMON_UNSUPPORTED_FILE = "DISC_COMMON_UNSUPPORTED_FILE";
       private const string ID_COMMON_CANT_ACCESS_A_SPECIFIED_FILE = "DISC_COMMON_CANT_ACCESS_A_SPECIFIED_FILE";
       private const string ID_COMMON_UNDER_ONE_MINUTE_MOVIE_DURATION = "DISC_COMMON_UNDER_ONE_MINUTE_MOVIE_DURATION";

       private const string ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM = "DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM";
       /// <summary>
       /// Added to the failure count in ShowAddErrorInfo when an UNSUPPORTED_FILE1 error is
       /// present, then reset to 0.
       /// </summary>
       private int m_hasDestroyedFileCount = 0;

       private bool m_IsCallAddErrorFromPaste = false;
       private MediaFileManager m_MediaFileManager = null;
       private bool m_IsCallAddErrorFromOnimusha = false;

       private static SourceAddErrorMessage _instance = null;
       private bool isContentReachLimit = false;
       private bool isPlaylistReachLimit = false;
       private static string m_messageBoxTitle = string.Empty;

       /// <summary>
       /// Loads the program name and the message box title once; every message shown later uses
       /// m_messageBoxTitle as its caption.
       /// </summary>
       private SourceAddErrorMessage()
       {
           m_StringLoader = new StringLoader();
           m_ApplicationTitle = this.m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_PROGRAM_NAME);
           m_messageBoxTitle = this.m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_MESSAGE_TITLE_NAME);


       }

       /// <summary>
       /// Created on first read and returned unchanged afterwards.
       /// </summary>
       public static SourceAddErrorMessage Instance
       {
           get
           {
               if (_instance == null)
               {
                   _instance = new SourceAddErrorMessage();
               }
               return _instance;
           }
       }



       /// <summary>
       /// Matches the signature of ShowAddErrorInfo, so Dispatcher.BeginInvoke can queue it with
       /// the collection as its only argument.
       /// </summary>
       private delegate void UpdateShowAddErrorInfo(Collection<Bravenia.Model.ErrorInfo> info);

       /// <summary>
       /// Holds the most recently started helper thread; each call made while windows are owned
       /// replaces it.
       /// </summary>
       private Thread m_sourceErrorMsgShowThrd = null;
       /// <summary>
       /// Entry point that may be called off the UI thread. Both branches end with ShowAddErrorInfo
       /// queued on ParentWindow's dispatcher at Send priority. BeginInvoke returns at once, so
       /// this method returns before any message appears.
       /// </summary>
       public void SourceAddErrorInfo(Collection<Bravenia.Model.ErrorInfo> info)
       {
           // While the parent owns other windows, the queueing is done from a new thread through
           // SourceAddErrorInfoPro instead of directly from the caller.
           if (ParentWindow.OwnedWindows.Count > 0)
           {
               m_sourceErrorMsgShowThrd = new Thread(new ParameterizedThreadStart(SourceAddErrorInfoPro));
               m_sourceErrorMsgShowThrd.Start(info);
           }
           else
           {
               // With no owned windows the handler is queued directly. Send is the highest WPF
               // dispatcher priority, so it runs ahead of other queued work.
               ParentWindow.Dispatcher.BeginInvoke(WPF.DispatcherPriority.Send, new UpdateShowAddErrorInfo(ShowAddErrorInfo), info);
           }
       }

       

        /// <summary>
        /// Runs on the UI thread. Codes for file-level failures (permission denied, unsupported,
        /// under one minute, size limit) are gathered and shown together. Every other code is shown
        /// at once, one box each, in the order found.
        /// </summary>
        public void ShowAddErrorInfo(Collection<Bravenia.Model.ErrorInfo> info)
        {
            // Recomputed on every call from the codes present in info.
            isContentReachLimit = false;
            isPlaylistReachLimit = false;
            bool hasDestroyerFile = false;
            // A null or empty collection shows nothing.
            if (info != null && info.Count > 0)
            {
                foreach (Bravenia.Model.ErrorInfo err in info)
                {
                    if (err.Error == SourceAddError.CONTENT_REACH_LIMIT)
                    {
                        isContentReachLimit = true;
                    }
                    if (err.Error == SourceAddError.PLAYLIST_REACH_LIMIT)
                    {
                        isPlaylistReachLimit = true;
                    }
                }
                Bravenia.Model.ErrorInfo tempError = null;
                //combine 14 and 28
                Collection<Bravenia.Model.ErrorInfo> combinedInfo = new Collection<Bravenia.Model.ErrorInfo>();
                // If a thumbnail-max-for-playlist error is present, a CONTENT_REACH_LIMIT entry is
                // made to carry a File_Root pair with the count 10000. The pair goes onto the
                // existing entry's RelateFiles, or a new entry is added to info, which changes the
                // caller's collection. ShowErrorMessageByErrorCode reads these items in pairs, so
                // the trailing "" and " " form a pair whose cast to FileType fails there and is
                // skipped.
                try
                {
                    int indexError14 = -1;
                    int indexError28 = -1;
                    Bravenia.Model.ErrorInfo errorInfo = null;
                    // If a code appears more than once, the index of its last occurrence is kept.
                    for (int i = 0; i < info.Count; i++)
                    {
                        errorInfo = info[i];
                        if (errorInfo.Error == SourceAddError.ERROR_PASTE_THUMBNAIL_MAX_FOR_PLAYLIST)
                            indexError14 = i;
                        if (errorInfo.Error == SourceAddError.CONTENT_REACH_LIMIT)
                            indexError28 = i;
                    }
                    if (indexError14 != -1)
                    {
                        int limitChapterNum = 10000;

                        // Example: an existing entry with RelateFiles [File_Photo, 5] becomes
                        // [File_Photo, 5, File_Root, 10000, "", " "]. ShowErrorMessageByErrorCode
                        // reports it with the count 10005, because both a photo pair and a video
                        // pair are present.
                        if (indexError28 != -1)
                        {
                            info[indexError28].RelateFiles.Add((Int32)FileType.File_Root);
                            info[indexError28].RelateFiles.Add(limitChapterNum);
                            info[indexError28].RelateFiles.Add("");
                            info[indexError28].RelateFiles.Add(" ");
                        }
                        else
                        {
                            Bravenia.Model.ErrorInfo newError28 = new Bravenia.Model.ErrorInfo();
                            newError28.Error = SourceAddError.CONTENT_REACH_LIMIT;
                            newError28.RelateFiles.Add((Int32)FileType.File_Root);
                            newError28.RelateFiles.Add(limitChapterNum);
                            newError28.RelateFiles.Add("");
                            newError28.RelateFiles.Add(" ");

                            // The new entry lands at the end of info, so the loop below reaches it
                            // after every original entry.
                            info.Add(newError28);
                        }

                    }

                }
                catch (Exception)
                {
                    
                }

                // Runs after the combine step, so an appended CONTENT_REACH_LIMIT entry is shown
                // here too.
                for (int i = 0; i < info.Count; i++)
                {
                    tempError = info[i];
                    // These codes name individual files, so they are held for the combined list
                    // instead of being shown one by one.
                    if (tempError.Error == SourceAddError.FILE_PERMISSION_DENY ||
                        tempError.Error == SourceAddError.UNSUPPORTED_FILE1 ||
                        tempError.Error == SourceAddError.ERROR_LESS_1MINUTE ||
                        tempError.Error == SourceAddError.MAX_FILESIZE_LIMITED ||
                        tempError.Error == SourceAddError.UNSUPPORTED_FILE ||
                        tempError.Error == SourceAddError.UNSUPPORTED_FILE1)
                    {
                        if (tempError.Error == Bravenia.Model.SourceAddError.UNSUPPORTED_FILE1)
                            hasDestroyerFile = true;

                        combinedInfo.Add(tempError);
                    }
                    else
                    {
                        // Shown immediately. Through ShowMessage a box may be deferred via the
                        // dispatcher, while clustering codes block here in a modal box.
                        this.ShowErrorMessageByErrorCode(tempError.Error, tempError.RelateFiles);
                    }
                }

                // Only the four file-level codes gathered above reach GetErrorMessageByErrorCode
                // from this method.
                List<Bravenia.UI.ResourceLoad.FileErrorMessage> errorFileList = new List<Bravenia.UI.ResourceLoad.FileErrorMessage>();
                Bravenia.UI.ResourceLoad.FileErrorMessage errorInfo1 = null;
                // Whether there is one combined entry or several, each related file becomes one
                // row, titled by its ToString value and given that entry's reason text. Entries
                // without related files add no rows. After this, tempError holds the last combined
                // entry.
                if (combinedInfo.Count == 1)
                {
                    tempError = combinedInfo[0];
                    if (tempError.RelateFiles.Count > 0)
                    {
                        string errorMessage = this.GetErrorMessageByErrorCode(tempError.Error);
                        for (int j = 0; j < tempError.RelateFiles.Count; j++)
                        {
                            errorInfo1 = new Bravenia.UI.ResourceLoad.FileErrorMessage();
                            errorInfo1.Title = tempError.RelateFiles[j].ToString();
                            errorInfo1.Reason = errorMessage;
                            errorFileList.Add(errorInfo1);
                        }
                    }
                }
                else if (combinedInfo.Count > 1)
                {
                    for (int j = 0; j < combinedInfo.Count; j++)
                    {
                        tempError = combinedInfo[j];
                        if (tempError.RelateFiles.Count > 0)
                        {
                            string errorMessage = this.GetErrorMessageByErrorCode(tempError.Error);
                            for (int i = 0; i < tempError.RelateFiles.Count; i++)
                            {
                                errorInfo1 = new Bravenia.UI.ResourceLoad.FileErrorMessage();
                                errorInfo1.Title = tempError.RelateFiles[i].ToString();
                                errorInfo1.Reason = errorMessage;
                                errorFileList.Add(errorInfo1);
                            }
                        }
                    }
                }
                // Rows exist only if some file-level error had related files.
                if (errorFileList.Count > 0)
                {
                    Int32 failedNumber = 0;
                    // A zero or negative AddedFileCount counts as 0.
                    if (_addedFileCount > 0)
                        failedNumber = _addedFileCount;
                    if (hasDestroyerFile)
                    {
                        hasDestroyerFile = false;
                        failedNumber += m_hasDestroyedFileCount;
                        m_hasDestroyedFileCount = 0;
                    }
                    // More than one file in the operation gives the list dialog; otherwise a
                    // single box is shown for the last combined entry only. Example:
                    // AddedFileCount 3 with two unsupported files gives a two-row list, while
                    // AddedFileCount 1 gives one unsupported-file box.
                    if (failedNumber > 1)
                    {
                        this.ShowErrorList(this.m_StringLoader.GetString(
                            SourceAddErrorMessage.ID_ADD_MULTI_FILE_FAILED),
                            m_messageBoxTitle, errorFileList);
                    }
                    else {
                        this.ShowErrorMessageByErrorCode(tempError.Error,
                            tempError.RelateFiles);
                    }

                }
            }
            // Reset even when info was null or empty, so the count never carries over to the next
            // call.
            _addedFileCount = 0;
        }

        private delegate void UpdateShowErrorList(
       string MessageTitle, string windowTitle, List<FileErrorMessage> errorFileList);

       /// <summary>
       /// Shows the per-file error list modally. While the parent owns other windows, it processes
       /// pending Windows Forms messages and then re-queues itself on the dispatcher, so the dialog
       /// is held back and the check repeats on each retry. Any exception is discarded, and then no
       /// dialog appears.
       /// </summary>
       public void ShowErrorList(
           string MessageTitle, string windowTitle, List<FileErrorMessage> errorFileList)
       {
           try
           {
               if (ParentWindow.OwnedWindows.Count > 0)
               {
                   System.Windows.Forms.Application.DoEvents();
                   ParentWindow.Dispatcher.BeginInvoke(WPF.DispatcherPriority.Send,
                   new UpdateShowErrorList(ShowErrorList),
                   MessageTitle, windowTitle, errorFileList);
               }
               else
               {
                   // Reached only when the parent owns no windows. ShowChildDialog makes the
                   // parent its owner and blocks until the dialog closes.
                   Bravenia.UI.MessageDialog.ErrorListDialog dialog =
                       new Bravenia.UI.MessageDialog.ErrorListDialog();
                   dialog.WindowTitle = windowTitle;
                   dialog.MessageTitle = MessageTitle;
                   dialog.ErrorList = errorFileList;
                   this.ShowChildDialog(dialog);
               }
           }
           catch
           {
           }
       }

       private delegate void UpdateShowMessage(string messageContent, string title,
           MessageBoxButton buttonType, MessageBoxImage imageType);
       /// <summary>
       /// Uses the same deferral as ShowErrorList: while the parent owns windows it re-queues
       /// itself, so callers get no result and cannot tell when the box closes. Otherwise it shows
       /// a modal box through ShowMessageBox.
       /// </summary>
       public void ShowMessage(string messageContent, string title,
           MessageBoxButton buttonType, MessageBoxImage imageType)
       {
           try
           {
               if (ParentWindow.OwnedWindows.Count > 0)
               {
                   System.Windows.Forms.Application.DoEvents();
                   ParentWindow.Dispatcher.BeginInvoke(WPF.DispatcherPriority.Send,
                       new UpdateShowMessage(ShowMessage), messageContent,
                       title, buttonType, imageType);
               }
               else
               {
                   ShowMessageBox(messageContent, title, buttonType, imageType);
               }
           }
           catch
           {
           }
       }

       /// <summary>
       /// Modal box owned by ParentWindow, with an explicit default result; it returns the button
       /// the user chose. Unlike ShowMessage, it shows immediately even while other owned windows
       /// are open.
       /// </summary>
       public MessageBoxResult ShowMessageBox(string messageContent, string title,
           MessageBoxButton buttonType, MessageBoxImage imageType, MessageBoxResult defaultResult)
       {
           m_countMessageBox++;
           MessageBoxResult result = MessageBox.Show(ParentWindow, messageContent,
           title, buttonType, imageType, defaultResult);
           m_countMessageBox--;
           return result;
       }
       public MessageBoxResult ShowMessageBox(string messageContent, string title,
           MessageBoxButton buttonType, MessageBoxImage imageType)
       {
           // The count goes up before the blocking Show call and down after it, so it is raised
           // for as long as the box is open.
           m_countMessageBox++;
           MessageBoxResult result = MessageBox.Show(ParentWindow, messageContent, 
           title, buttonType, imageType);
           m_countMessageBox--;
           return result;
       }

       /// <summary>
       /// Shows any window modally over ParentWindow, never listed in the taskbar. It is centred on
       /// the parent unless it is one of the listed editor, player or template windows, which keep
       /// their own startup location.
       /// </summary>
       public void ShowChildDialog(Window targetDialog)
       {
           targetDialog.ShowInTaskbar = false;
           if (!(targetDialog is TemplateSelect) &&
                   !(targetDialog is TemujinMainUI) &&
                   !(targetDialog is PlayUI) &&
                   !(targetDialog is IContentEditUI) &&
                   !(targetDialog is BDJDiscPreviewEditUI) &&
                   !(targetDialog is DiscPreviewEditUI) &&
                   !(targetDialog is EditorUI))
           {
               targetDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
           }
           targetDialog.Owner = ParentWindow;
           // Blocks until the dialog closes.
           targetDialog.ShowDialog();
       }

       /// <summary>
       /// Thread body started by SourceAddErrorInfo. It only queues ShowAddErrorInfo on the
       /// dispatcher and ends, so the collection is handled on the UI thread. A cast or dispatcher
       /// failure is discarded, and then nothing is shown.
       /// </summary>
       private void SourceAddErrorInfoPro(object erroInfo)
       {
           try
           {
               Collection<Bravenia.Model.ErrorInfo> info = (Collection<Bravenia.Model.ErrorInfo>)erroInfo;
               ParentWindow.Dispatcher.BeginInvoke(WPF.DispatcherPriority.Send, new UpdateShowAddErrorInfo(ShowAddErrorInfo), info);
           }
           catch
           {
           }
       }


        /// <summary>
        /// Shows one box for one error code. Most codes go through ShowMessage, which may defer;
        /// clustering codes use ShowMessageBox and block. Codes without a case show nothing.
        /// </summary>
        private void ShowErrorMessageByErrorCode(SourceAddError errorCode, ArrayList fileList)
        {
            string messageInfo = string.Empty;
            string filePathInfo = string.Empty;
            StringBuilder pathList = new StringBuilder();
            // Only the first file is read here.
            if (fileList != null && fileList.Count > 0)
            {
                filePathInfo = fileList[0].ToString();
            }
            switch (errorCode)
            {
                // One file gives the singular not-found text and several files give the plural
                // text. A null or empty list leaves the text empty but still shows a box.
                case SourceAddError.OF_FILE_NOT_EXISTS:
                    if (fileList != null)
                    {
                        if (fileList.Count == 1)
                        {
                            messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_SPECIFIED_FILE_NOT_FOUND);
                        }
                        else if (fileList.Count > 1)
                        {
                            messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_SPECIFIED_FILE_NOT_FOUND);
                        }
                    }
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case SourceAddError.FILE_PERMISSION_DENY:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_CANT_ACCESS_A_SPECIFIED_FILE);
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.UNSUPPORTED_FILE1:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_UNSUPPORTED_FILE);
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case SourceAddError.UNSUPPORTED_FILE:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_UNSUPPORTED_FILE);
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                case Bravenia.Model.SourceAddError.ERROR_LESS_1MINUTE:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_UNDER_ONE_MINUTE_MOVIE_DURATION);
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
                // A file over the size limit reports the same unsupported-file text.
                case Bravenia.Model.SourceAddError.MAX_FILESIZE_LIMITED:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.ID_UNSUPPORTED_FILE);
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case Bravenia.Model.SourceAddError.ERROR_PASTE_THUMBNAIL_MAX_IN_ONLY_ALBUM:
                // Both codes read fileList as pairs of a FileType followed by an Int32 count, so
                // fileList must not be null here. A later pair of the same type replaces an
                // earlier count.
                case Bravenia.Model.SourceAddError.CONTENT_REACH_LIMIT:
                    Boolean hasVideo = false;
                    Boolean hasPhoto = false;
                    int videoNum = 0;
                    int photoNum = 0;
                    for (int i = 0; i < fileList.Count; i += 2)
                    {
                        // A pair is skipped if its first item is not a FileType, its count is not
                        // an Int32, or it has no second item.
                        try
                        {
                            FileType typeTemp = (FileType)fileList[i];
                            switch (typeTemp)
                            {
                                case FileType.File_Root:
                                    hasVideo = true;
                                    videoNum = (Int32)fileList[i + 1];
                                    break;
                                case FileType.File_Photo:
                                    hasPhoto = true;
                                    photoNum = (Int32)fileList[i + 1];
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            
                        }
                    }
                    // Example: pairs (File_Root, 10000) and (File_Photo, 5) give one box formatted
                    // with 10005, while (File_Root, 10000) alone gives 10000. Every branch formats
                    // the same resource text; with neither type present, no box is shown.
                    if (hasVideo)
                    {
                        if (hasPhoto)
                        {
                            string errorWords = this.m_StringLoader.GetString(ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM);
                            messageInfo = string.Format(errorWords, videoNum + photoNum);
                            this.ShowMessage(messageInfo, m_messageBoxTitle,
                                MessageBoxButton.OK, MessageBoxImage.Error);
                            break;
                        }
                    }

                    if (hasVideo)
                    {
                        string errorWords = this.m_StringLoader.GetString(ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM);
                        messageInfo = string.Format(errorWords, videoNum);
                        this.ShowMessage(messageInfo, m_messageBoxTitle,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    }
                    else if (hasPhoto)
                    {
                        string errorWords = this.m_StringLoader.GetString(ID_DISC_MSG_MATERIAL_SP_CANNOT_ADD_REACHED_MAX_NUM);
                        messageInfo = string.Format(errorWords, photoNum);
                        this.ShowMessage(messageInfo, m_messageBoxTitle,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    }
                    break;

                case Bravenia.Model.SourceAddError.CHAPTER_REACH_LIMIT:
                    messageInfo = m_StringLoader.GetString(ID_DISC_MSG_OVER_CONTENT_UPPER_CHAPTER_PER_ALL_PLAYLIST);
                    this.ShowMessage(messageInfo, m_messageBoxTitle,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                // Clustering codes show synchronously, with a warning icon or no icon.
                case SourceAddError.M_CLUSTERING_DONT_NEED_CLUSTERING:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.M_MESID_DONT_NEED_CLUSTERING);
                    this.ShowMessageBox(messageInfo, m_messageBoxTitle,
                       MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;

                case SourceAddError.M_CLUSTERING_LIMIT_CLUSTERING:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.M_MESID_LIMIT_CLUSTERING);
                    this.ShowMessageBox(messageInfo, m_messageBoxTitle,
                       MessageBoxButton.OK, MessageBoxImage.None);
                    break;

                case SourceAddError.M_CLUSTERING_CLUSTERING_UPPER_LIMIT:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.M_MESID_ERROR_CLUSTERING_UPPER_LIMIT);
                    this.ShowMessageBox(messageInfo, m_messageBoxTitle,
                       MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                // Reuses the same text as M_CLUSTERING_DONT_NEED_CLUSTERING.
                case SourceAddError.M_CLUSTERING_UPPER_LIMIT:
                    messageInfo = m_StringLoader.GetString(SourceAddErrorMessage.M_MESID_DONT_NEED_CLUSTERING);
                    this.ShowMessageBox(messageInfo, m_messageBoxTitle,
                       MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
            }

        }

        /// <summary>
        /// Returns the reason text for a row in the error list. For the permission, unsupported,
        /// size and under-one-minute codes it uses the DISC_COMMON ids, where
        /// ShowErrorMessageByErrorCode uses the DISC_MSG ids. Only these codes, the type-mismatch
        /// codes and the playlist-limit code get text; every other code, including unknown ones,
        /// yields an empty string.
        /// </summary>
        private string GetErrorMessageByErrorCode(SourceAddError errorCode)
        {
            string errorMessage = string.Empty;
            switch (errorCode)
            {
                case SourceAddError.FILE_PERMISSION_DENY:
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_CANT_ACCESS_A_SPECIFIED_FILE);
                    break;
                case SourceAddError.ERROR_PASTE_THUMBNAIL_MAX_IN_PLAYLIST:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.UNSUPPORTED_FILE1:
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_UNSUPPORTED_FILE);
                    break;
                case SourceAddError.MAX_FIX_ERROR:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.UNSUPPORTED_CODEC_LIST:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.MAX_FILECOUNT_MAIN_ALBUM_LIMITED:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.UNSUPPORTED_FILE:
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_UNSUPPORTED_FILE);
                    break;
                case SourceAddError.ERROR_PASTE_THUMBNAIL_MAX_FOR_PLAYLIST:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.CHAPTER_FILE_IS_SAME:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.CHAPTER_FILE_ORDER_SAME:
                    errorMessage = string.Empty;
                    break;
                case Bravenia.Model.SourceAddError.ERROR_LESS_1MINUTE:
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_UNDER_ONE_MINUTE_MOVIE_DURATION);
                    break;
                case SourceAddError.MAX_FILESIZE_LIMITED:
                    // Files over the size limit are listed with the unsupported-file reason.
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_COMMON_UNSUPPORTED_FILE);
                    break;
                case SourceAddError.ERROR_PASTE_FILE_TYPE_MISMATCHED:
                    // Both type-mismatch codes share the move-to-new-playlist text.
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                    break;
                case SourceAddError.ERROR_PASTE_FILE_TYPE_MISMATCHED_FOR_PHOTOMOVIE_PLAYLIST:
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_MOVE_MOVIE_TO_NEW_PLAYLIST);
                    break;
                case SourceAddError.CONTENT_REACH_LIMIT:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.ERROR_PASTE_THUMBNAIL_MAX_IN_ONLY_ALBUM:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.PLAYLIST_REACH_LIMIT:
                    errorMessage = m_StringLoader.GetString(SourceAddErrorMessage.ID_CANT_ADD_CONTENT_TO_PLAYLIST);
                    break;
                    
                case SourceAddError.M_CLUSTERING_CLUSTERING_UPPER_LIMIT:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.M_CLUSTERING_UPPER_LIMIT:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.M_CLUSTERING_LIMIT_CLUSTERING:
                    errorMessage = string.Empty;
                    break;
                case SourceAddError.M_CLUSTERING_DONT_NEED_CLUSTERING:
                    errorMessage = string.Empty;
                    break;

                case SourceAddError.ERROR_MOVE_FILETYPE_DIFFERENT:
                    errorMessage = string.Empty;
                    break;

                case SourceAddError.M_CHAPTER_ORGANIZE:
                    errorMessage = string.Empty;
                    break;

                case SourceAddError.M_DELETE_MEDAFILE_INFO:
                    errorMessage = string.Empty;
                    break;
                    

                default:
                    errorMessage = string.Empty;
                    break;
            }
            return errorMessage;
        }
    }
}
