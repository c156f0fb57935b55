using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The main window after the project's contents changed: the files that went missing are
    /// taken out, the new-playlist marks cleared, and the window (data to export, disc space,
    /// disc menu preview) brought up to date.
    /// </summary>
    public partial class TemujinBaseUI
    {
        private const string ID_CONTENT_FILE_NOT_FOUND = "DISC_MSG_SPECIFIED_FILE_NOT_FOUND";

        /// <summary>
        /// After files were added to or removed from the project (or edited): whether there is
        /// anything to export is told again, the disc menu preview is marked stale and, when
        /// asked, rebuilt, and the disc space shown again, with whether the contents fit the disc
        /// (the writing refuses a project that does not). Called from any thread; the work is
        /// done on the window's.
        /// </summary>
        /// <param name="needRushDiscPreview">rebuild the disc menu preview now (false while the
        /// preview itself is being rebuilt)</param>
        /// <param name="needRushDiscSpace">show the disc space again</param>
        public void UpdateUIAfterAddOrRemoveFile(bool needRushDiscPreview, bool needRushDiscSpace)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action<bool, bool>(UpdateUIAfterAddOrRemoveFile), needRushDiscPreview, needRushDiscSpace);
                return;
            }

            m_DataIsExist = HaveDataToExport();
            if (m_StateManager != null)
            {
                m_StateManager.SetPreviewChange(true);
            }

            if (needRushDiscSpace)
            {
                m_MediaRequireSpace = GetContentsSize();
                m_WritableIfAdjustBitrate = (m_MediaUsedSpace + m_MediaRequireSpace <= m_MediaMaxCapacity);
                RushSpaceShow();
            }

            if (needRushDiscPreview)
            {
                RushDiscPreviewUI(true, false, false);
            }
        }

        /// <summary>
        /// The files the project's playlists play, counted once each, in bytes: the space the
        /// contents take before the disc is authored (web album pictures are not on this
        /// computer and count nothing).
        /// </summary>
        private ulong GetContentsSize()
        {
            ulong size = 0;
            Hashtable counted = new Hashtable(StringComparer.OrdinalIgnoreCase);
            foreach (MediaFileProperty content in GetProjectContents(false))
            {
                string path = content.FileFullPath;
                if (string.IsNullOrEmpty(path) || counted.ContainsKey(path))
                {
                    continue;
                }
                counted[path] = true;
                try
                {
                    FileInfo file = new FileInfo(path);
                    if (file.Exists)
                    {
                        size += (ulong)file.Length;
                    }
                }
                catch (Exception)
                {
                }
            }
            return size;
        }

        /// <summary>The contents of every playlist and, when asked, of the material tray.</summary>
        private ArrayList GetProjectContents(bool withTray)
        {
            ArrayList contents = new ArrayList();
            if (m_ContentsEditor == null)
            {
                return contents;
            }
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            m_ContentsEditor.GetPlaylistData(playlists);
            foreach (PlaylistData playlist in playlists)
            {
                if (playlist == null || playlist.IsAddModel || playlist.ContentsData == null)
                {
                    continue;
                }
                foreach (MediaFileProperty content in playlist.ContentsData)
                {
                    if (content != null)
                    {
                        contents.Add(content);
                    }
                }
            }
            if (withTray)
            {
                ObservableCollection<MediaFileProperty> tray = m_ContentsEditor.GetTrayBindingData();
                if (tray != null)
                {
                    foreach (MediaFileProperty content in tray)
                    {
                        if (content != null)
                        {
                            contents.Add(content);
                        }
                    }
                }
            }
            return contents;
        }

        /// <summary>
        /// Checks that the files of the whole project (playlists and material tray) are still
        /// where the project names them; see CheckContents.
        /// </summary>
        public bool CheckAllContents()
        {
            return CheckContents(GetProjectContents(true));
        }

        /// <summary>
        /// Checks that the files of the contents (MediaFileProperty) still exist. The ones gone
        /// (moved or deleted outside the editor) are named to the user and taken out of the
        /// project, from the material tray and from every playlist. False when any was gone: the
        /// caller then brings the window up to date. Web album pictures are not checked.
        /// </summary>
        public bool CheckContents(ArrayList contents)
        {
            if (contents == null || contents.Count == 0)
            {
                return true;
            }
            ArrayList missing = new ArrayList();
            ArrayList missingNames = new ArrayList();
            foreach (object item in contents)
            {
                MediaFileProperty content = item as MediaFileProperty;
                if (content == null || content.IsOnlineContent || string.IsNullOrEmpty(content.FileFullPath))
                {
                    continue;
                }
                if (!File.Exists(content.FileFullPath))
                {
                    missing.Add(content);
                    if (!missingNames.Contains(content.FileFullPath))
                    {
                        missingNames.Add(content.FileFullPath);
                    }
                }
            }
            if (missing.Count == 0)
            {
                return true;
            }

            if (m_ContentsEditor != null)
            {
                m_ContentsEditor.DeleteMediaSource(missing);
            }
            if (m_StateManager != null)
            {
                m_StateManager.SetProjectChange(true);
            }

            StringBuilder message = new StringBuilder(m_StringLoader.GetString(ID_CONTENT_FILE_NOT_FOUND));
            foreach (string name in missingNames)
            {
                message.Append(Environment.NewLine).Append(name);
            }
            ShowMessageBox(message.ToString(), m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        /// <summary>
        /// Clears the "new" mark of the playlists of the kind, once the window has opened on the
        /// newest of them.
        /// </summary>
        public void ClearNewPlayList(FileType type)
        {
            if (m_ContentsEditor == null)
            {
                return;
            }
            ObservableCollection<PlaylistData> playlists = m_ContentsEditor.GetUIBindingData(type);
            if (playlists == null)
            {
                return;
            }
            foreach (PlaylistData playlist in playlists)
            {
                if (playlist != null)
                {
                    playlist.IsNew = false;
                }
            }
        }

        /// <summary>The main menu's Edit movie: the open content edit window edits its chosen movie.</summary>
        private void OnClickEditVideo(object sender, RoutedEventArgs e)
        {
            if (m_IsEditorWin)
            {
                if (m_ContentEditUI != null)
                {
                    m_ContentEditUI.StartOnimushaEditor();
                }
            }
            else if (m_BDJContentEditUI != null)
            {
                m_BDJContentEditUI.StartOnimushaEditor();
            }
        }

        /// <summary>
        /// The main menu's Change recording date: the chosen contents of the open content edit
        /// window go to the date edit window.
        /// </summary>
        private void OnClickChangeRecordDate(object sender, RoutedEventArgs e)
        {
            ArrayList contents = null;
            if (m_IsEditorWin)
            {
                if (m_ContentEditUI != null)
                {
                    contents = m_ContentEditUI.ContentToChangeRecordDate();
                }
            }
            else if (m_BDJContentEditUI != null)
            {
                contents = m_BDJContentEditUI.ContentToChangeRecordDate();
            }
            if (contents != null && contents.Count > 0)
            {
                ChangeUI(TemujinChildrenUIType.RecordedDateTimeEditUI, contents);
            }
        }
    }
}
