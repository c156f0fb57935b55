/*
 * The constructor lays out the window, copies the folder and play options from the parameter, and
 * fills the list, which is refilled whenever the folder box loses focus. Accept, from OK or a
 * double click, does nothing without a selection; otherwise it writes the results into the same
 * parameter object the caller passed in. The IMessageBoxParent members give the window's handle in
 * WPF and Windows Forms form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PbCore;

namespace Poolbar.FileSelect
{
    /// <summary>
    /// The music picker: the music files of a folder, a box to change the folder, and the play
    /// options. OK (or a double click) writes the chosen file, the folder and the options back
    /// to the parameter and closes with DialogResult true.
    /// </summary>
    public class MusicBox : Window, IMessageBoxParent
    {
        /// <summary>
        /// Compared with the lower-cased extension, so "Song.MP3" is listed; any other extension is
        /// left out.
        /// </summary>
        private static readonly string[] s_MusicExtensions = { ".mp3", ".wma", ".wav", ".m4a", ".aac" };

        private readonly MusicBoxInitializeParam m_Param;
        private readonly TextBox m_Folder = new TextBox();
        private readonly ListBox m_Files = new ListBox();
        private readonly CheckBox m_AutoPlay = new CheckBox { Content = "Play when selected" };
        private readonly CheckBox m_PlaySabi = new CheckBox { Content = "Play the chorus" };

        public MusicBox(MusicBoxInitializeParam param)
        {
            m_Param = param;
            Width = 480;
            Height = 400;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(m_Folder, Dock.Top);
            panel.Children.Add(m_Folder);

            StackPanel bottom = new StackPanel();
            DockPanel.SetDock(bottom, Dock.Bottom);
            bottom.Children.Add(m_AutoPlay);
            bottom.Children.Add(m_PlaySabi);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += delegate { Accept(); };
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = "Cancel", IsCancel = true });
            bottom.Children.Add(buttons);
            panel.Children.Add(bottom);
            // Added last so the DockPanel gives the list all the space the top and bottom parts
            // leave.
            panel.Children.Add(m_Files);
            Content = panel;

            // A null folder becomes an empty box, which leaves the list empty.
            m_Folder.Text = param.PathLocation ?? string.Empty;
            m_AutoPlay.IsChecked = param.IsAutoPlay;
            m_PlaySabi.IsChecked = param.IsPlaySabi;
            m_Folder.LostFocus += delegate { FillFiles(); };
            m_Files.MouseDoubleClick += delegate { Accept(); };
            FillFiles();
        }

        private void FillFiles()
        {
            m_Files.Items.Clear();
            string folder = m_Folder.Text;
            // An empty or missing folder leaves the list cleared rather than failing.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }
            // Items are the full paths, sorted, so the chosen item is also the path written back.
            foreach (string file in Directory.GetFiles(folder).Where(f => s_MusicExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f))
            {
                m_Files.Items.Add(file);
            }
        }

        private void Accept()
        {
            // Also reached by a double click anywhere in the list, so it returns quietly when
            // nothing is selected.
            string file = m_Files.SelectedItem as string;
            if (file == null)
            {
                return;
            }
            m_Param.SelectedFileName = file;
            // The folder written back is the box's text, and the play options are read only here,
            // so Cancel leaves the parameter untouched.
            m_Param.PathLocation = m_Folder.Text;
            m_Param.SelectedTabIndex = 1;
            m_Param.IsAutoPlay = m_AutoPlay.IsChecked == true;
            m_Param.IsPlaySabi = m_PlaySabi.IsChecked == true;
            DialogResult = true;
        }

        public IntPtr Handle
        {
            // WindowInteropHelper gives IntPtr.Zero until the window has been shown.
            get { return new System.Windows.Interop.WindowInteropHelper(this).Handle; }
        }

        public System.Windows.Forms.IWin32Window WinForm
        {
            // A new wrapper on each call, for Windows Forms code that needs an owner window.
            get { return new Win32WindowWrapper(Handle); }
        }

        public Window WPFWindow
        {
            get { return this; }
        }

        private class Win32WindowWrapper : System.Windows.Forms.IWin32Window
        {
            private readonly IntPtr m_Handle;

            public Win32WindowWrapper(IntPtr handle)
            {
                m_Handle = handle;
            }

            public IntPtr Handle
            {
                get { return m_Handle; }
            }
        }
    }
}
