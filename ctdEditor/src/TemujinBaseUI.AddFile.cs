using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using Bravenia.Logic.PMBPlayList;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The ways files come into the project from the main window and the content edit windows:
    /// the file dialog, the outside importer and the online albums. The files go to the file add
    /// controller.
    /// </summary>
    public partial class TemujinBaseUI
    {
        /// <summary>The closing of the edit window in front (cancelled while a dialog opened from it is up).</summary>
        public System.ComponentModel.CancelEventArgs mye;

        public bool IsAddingFile
        {
            get { return m_IsAddingFile; }
            set { m_IsAddingFile = value; }
        }

        public List<DataOfAddFileByType> DataWaittingForAdd
        {
            get { return m_DataWaittingForAdd; }
        }

        /// <summary>
        /// A new add begins: whoever waits for the end of adding waits again.
        /// </summary>
        public void ReSetAddFileEvent()
        {
            m_AddFileEvent.Reset();
        }

        public bool AddFileToLogic(ArrayList filelist, string playListName, bool isFromImporter, AddFileFromType fromtype)
        {
            if (m_FileAddControler == null)
            {
                return false;
            }
            return m_FileAddControler.AddFileToLogic(filelist, playListName, isFromImporter, fromtype);
        }

        /// <summary>
        /// The media file dialog, opened in the folder used last; the chosen files are added to
        /// the current playlist.
        /// </summary>
        public void AddFileFromDialog()
        {
            IntPtr hWnd = new WindowInteropHelper(this.MainWindow ?? this).Handle;
            string initialDirectory = m_registerEditor.ReadValue(PelvovanProject.Temujin, TemujinModule.Global, ConstDef.CONTENTADD_OPENDIALOG_KEYWORD_CONTENTOPENPATH);
            if (string.IsNullOrEmpty(initialDirectory))
            {
                initialDirectory = GetCurrentUserDocmentPath(false);
            }
            IOpenFileDialog openFileDialog = OpenFileDialogManager.GetMaterialsSelectDialog(hWnd, initialDirectory);
            if (ShowChildDialog(openFileDialog) != VistaFileDialogResualt.OK)
            {
                return;
            }
            ArrayList files = openFileDialog.FileNames;
            if (files == null || files.Count == 0)
            {
                return;
            }
            string folder = System.IO.Path.GetDirectoryName(files[0].ToString());
            if (!string.IsNullOrEmpty(folder))
            {
                m_registerEditor.WriteValue(PelvovanProject.Temujin, TemujinModule.Global, ConstDef.CONTENTADD_OPENDIALOG_KEYWORD_CONTENTOPENPATH, folder);
            }
            AddFileToLogic(files, null, false, AddFileFromType.File);
        }

        /// <summary>
        /// The outside importer (its path in the registry) brings in the files of the import
        /// instruction file (the one handed at the start, else an empty one written in the
        /// temporary folder); the importer's list is added when it ends.
        /// </summary>
        public void ImportFile()
        {
            string instructionFile = m_VciFileForImporter;
            if (string.IsNullOrEmpty(instructionFile))
            {
                instructionFile = System.IO.Path.GetTempPath() + "Import.vci";
                System.IO.File.WriteAllText(instructionFile, string.Empty);
            }
            StartImporter(instructionFile);
        }

        /// <summary>
        /// The online album window, from which album contents are added.
        /// </summary>
        public void AddContentFromAlbum()
        {
            ChangeUI(TemujinChildrenUIType.OnlineAlbumAddUIType, null);
        }

        /// <summary>
        /// The contents that the photo browser handed over (its content information, in
        /// m_ProjectFileName) are read through the playlist import (008) and added to the project;
        /// what they carry besides the files is put on the added items afterwards
        /// (m_nextPMBContentsTray). Whoever waits for them is released when the add has ended, or
        /// at once when nothing can be added.
        /// </summary>
        private void AddPMBDataToProject()
        {
            try
            {
                IPlayList playList = new PlayListBuilder(m_ProjectFileName).Build();
                if (playList == null)
                {
                    SetAddContentsFromPMBEvent();
                    return;
                }
                playList.SetProjectManager(m_ProjectManager);
                ArrayList contentsTray = new ArrayList();
                ArrayList mediaId = new ArrayList();
                ArrayList needConvertFileList = new ArrayList();
                PROJECT_ERROR result = playList.PrepareData(ref contentsTray, ref mediaId, ref needConvertFileList);
                if (result != PROJECT_ERROR.SUCCESS)
                {
                    ShowProjectErrorMsg(result);
                    SetAddContentsFromPMBEvent();
                    return;
                }
                m_nextPMBContentsTray = contentsTray;
                ArrayList files = new ArrayList();
                foreach (object content in contentsTray)
                {
                    MediaFileProperty prop = content as MediaFileProperty;
                    if (prop != null)
                    {
                        files.Add(prop.FileFullPath);
                    }
                }
                if (files.Count == 0 || !AddFileToLogic(files, null, false, AddFileFromType.PMB))
                {
                    SetAddContentsFromPMBEvent();
                }
            }
            catch (Exception)
            {
                SetAddContentsFromPMBEvent();
            }
        }

        private void OnClickAddFileFromDialog(object sender, RoutedEventArgs e)
        {
            AddFileFromDialog();
        }

        private void OnClickImport(object sender, RoutedEventArgs e)
        {
            ImportFile();
        }

        public void OnClickOnlineAlbum(object sender, RoutedEventArgs e)
        {
            AddContentFromAlbum();
        }

        /// <summary>
        /// The online albums shown in the BD-J content edit window are read again.
        /// </summary>
        private void OnClickReLoadAlbum(object sender, RoutedEventArgs e)
        {
            if (m_BDJContentEditUI != null)
            {
                m_BDJContentEditUI.RefreshAlbumList();
            }
        }
    }
}
