// Stand-in for the third-party file picker (Lanletec.FileSelect): the folder tree, a Windows
// Forms tree of the drives and their folders hosted in WPF (a native window, as the caller expects).
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Lanletec.FileSelect
{
    public class FileTree : WindowsFormsHost
    {
        private TreeView m_tree = new TreeView();

        public event TreeSelectionChangedEventHandler SelectionChanged;

        public FileTree()
        {
            m_tree.HideSelection = false;
            m_tree.BeforeExpand += new TreeViewCancelEventHandler(OnBeforeExpand);
            m_tree.AfterSelect += new TreeViewEventHandler(OnAfterSelect);
            foreach (string drive in Directory.GetLogicalDrives())
            {
                m_tree.Nodes.Add(NewNode(drive, drive));
            }
            this.Child = m_tree;
        }

        public object SelectedItem
        {
            get { return m_tree.SelectedNode == null ? null : new Folder((string)m_tree.SelectedNode.Tag); }
        }

        public string SelectedPath
        {
            get { return m_tree.SelectedNode == null ? null : (string)m_tree.SelectedNode.Tag; }
        }

        /// <summary>
        /// Expands the tree down to the folder and selects it; false when no drive holds it.
        /// </summary>
        public bool SelectPath(string path)
        {
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            TreeNodeCollection nodes = m_tree.Nodes;
            TreeNode found = null;
            bool more = true;
            while (more)
            {
                more = false;
                foreach (TreeNode node in nodes)
                {
                    string nodePath = ((string)node.Tag).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    if (string.Equals(nodePath, full, StringComparison.OrdinalIgnoreCase))
                    {
                        found = node;
                        break;
                    }
                    if (full.StartsWith(nodePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                        || nodePath.Length == 0)
                    {
                        FillChildren(node);
                        node.Expand();
                        nodes = node.Nodes;
                        more = true;
                        break;
                    }
                }
            }
            if (found == null)
            {
                return false;
            }
            m_tree.SelectedNode = found;
            return true;
        }

        private static TreeNode NewNode(string text, string path)
        {
            TreeNode node = new TreeNode(text);
            node.Tag = path;
            // A placeholder child makes the node expandable until its folders are read.
            node.Nodes.Add(new TreeNode());
            return node;
        }

        private static void FillChildren(TreeNode node)
        {
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
            {
                return;
            }
            node.Nodes.Clear();
            try
            {
                foreach (string dir in Directory.GetDirectories((string)node.Tag))
                {
                    node.Nodes.Add(NewNode(Path.GetFileName(dir), dir));
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            FillChildren(e.Node);
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeSelectionChangedEventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, new SelectionChangedEventArgsTree());
            }
        }
    }
}
