// Stand-in for the third-party file picker (Lanletec.FileSelect): keeps the file list on the folder
// chosen in the tree; a double-clicked or chosen folder is opened.
using System;
using System.Collections.Generic;
using System.IO;

namespace Lanletec.FileSelect
{
    public class CFileOpenManager : ICFileOpenManager, IDisposable
    {
        private FileTree m_fileTree = new FileTree();
        private FileList m_fileList = new FileList();
        private string m_filter;

        public CFileOpenManager()
        {
            m_fileTree.SelectionChanged += new TreeSelectionChangedEventHandler(OnTreeSelectionChanged);
            m_fileList.DoubleClickStackChanged += new DoubleClickStackEventHandler(OnFolderDoubleClick);
        }

        public FileTree FileTree
        {
            get { return m_fileTree; }
        }

        public FileList FileList
        {
            get { return m_fileList; }
        }

        public void LoadFileOpenManager(string path, string filter)
        {
            m_filter = filter;
            ChangeDirectory(path);
        }

        /// <summary>
        /// Throws DirectoryNotFoundException for a folder that does not exist.
        /// </summary>
        public void ChangeDirectory(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                throw new DirectoryNotFoundException(path);
            }
            if (!m_fileTree.SelectPath(path))
            {
                m_fileList.Show(path, m_filter);
            }
        }

        public void ChangeFileFilter(string filter)
        {
            m_filter = filter;
            m_fileList.Show(m_fileList.Folder, m_filter);
        }

        public void SelectAll()
        {
            m_fileList.SelectAll();
        }

        public void SelectFolder()
        {
            IList<string> selected = m_fileList.SelectedItems;
            if (selected.Count == 1 && Directory.Exists(selected[0]))
            {
                ChangeDirectory(selected[0]);
            }
        }

        public void Dispose()
        {
            m_fileTree.Dispose();
            m_fileList.Dispose();
        }

        private void OnTreeSelectionChanged(object sender, SelectionChangedEventArgsTree e)
        {
            m_fileList.Show(m_fileTree.SelectedPath, m_filter);
        }

        private void OnFolderDoubleClick(object sender, SelectionChangedEventArgs e)
        {
            SelectFolder();
        }
    }
}
