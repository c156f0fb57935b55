// Stand-in for the third-party file picker (Lanletec.FileSelect): the file list of the current
// folder (its folders, then its files chosen by the filter), a Windows Forms list hosted in WPF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Lanletec.DataSource.MusicData;

namespace Lanletec.FileSelect
{
    public class FileList : WindowsFormsHost
    {
        private ListView m_list = new ListView();
        private string m_folder;
        private string m_filter;

        public event SelectionChangedEventHandler SelectionChanged;

        public event DoubleClickEventHandler DoubleClickChanged;

        public event DoubleClickStackEventHandler DoubleClickStackChanged;

        public FileList()
        {
            m_list.View = View.List;
            m_list.MultiSelect = true;
            m_list.HideSelection = false;
            m_list.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
            m_list.MouseDoubleClick += new MouseEventHandler(OnMouseDoubleClick);
            this.Child = m_list;
        }

        public string Folder
        {
            get { return m_folder; }
        }

        public IList<string> SelectedItems
        {
            get
            {
                List<string> items = new List<string>();
                foreach (ListViewItem item in m_list.SelectedItems)
                {
                    items.Add((string)item.Tag);
                }
                return items;
            }
        }

        public string SelectedItem
        {
            get { return m_list.SelectedItems.Count == 0 ? null : (string)m_list.SelectedItems[0].Tag; }
            set
            {
                foreach (ListViewItem item in m_list.Items)
                {
                    item.Selected = value != null && string.Equals((string)item.Tag, value, StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        public void Show(string folder, string filter)
        {
            m_folder = folder;
            m_filter = filter;
            m_list.BeginUpdate();
            m_list.Items.Clear();
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                try
                {
                    foreach (string dir in Directory.GetDirectories(folder))
                    {
                        m_list.Items.Add(NewItem(dir));
                    }
                }
                catch (Exception)
                {
                }
                foreach (string file in MusicFolder.GetFiles(folder, filter))
                {
                    m_list.Items.Add(NewItem(file));
                }
            }
            m_list.EndUpdate();
        }

        public void SelectAll()
        {
            foreach (ListViewItem item in m_list.Items)
            {
                item.Selected = true;
            }
        }

        private static ListViewItem NewItem(string path)
        {
            ListViewItem item = new ListViewItem(Path.GetFileName(path));
            item.Tag = path;
            return item;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SelectionChangedEventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, new SelectionChangedEventArgs());
            }
        }

        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            string path = SelectedItem;
            if (path == null)
            {
                return;
            }
            if (Directory.Exists(path))
            {
                DoubleClickStackEventHandler stack = DoubleClickStackChanged;
                if (stack != null)
                {
                    stack(this, new SelectionChangedEventArgs());
                }
                return;
            }
            DoubleClickEventHandler handler = DoubleClickChanged;
            if (handler != null)
            {
                handler(this, new SelectionChangedEventArgs());
            }
        }
    }
}
