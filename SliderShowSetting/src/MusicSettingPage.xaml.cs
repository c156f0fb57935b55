/*
 * Edits the slideshow's music list on a page owned by the settings window. The rows live in an
 * observable list bound to the list view, and each row's No is its one-based position, rewritten
 * by Renumber after every delete or move. Added files have their titles read on a background
 * thread, one file at a time, while a flag blocks adding, deleting and moving. The flag turns back
 * on, and the window is marked changed, only after the last row is in. SetAutoFile and GetAutoFile
 * convert between the rows and MusicInfo items for the window.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Temujin.Model;

namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// The slideshow's music page: the music files in playing order with their titles (the MP3
    /// title where the file has one), added through the music picker, removed, moved and renamed;
    /// and, for DVD, the shuffle choice.
    /// </summary>
    public partial class MusicSettingPage : Page
    {
        /// <summary>
        /// The owning window supplies the disc format, the player for the file dialog, and the
        /// IsChanged flag that edits set.
        /// </summary>
        private SliderShowSettingUI m_mainWin;
        private ObservableCollection<MediaInfo> m_musicList = new ObservableCollection<MediaInfo>();
        private ShowShufCheckBox m_showShufCheckBox;
        private GetMp3Info m_mp3Info = new GetMp3Info();

        /// <summary>
        /// False while the titles of added files are still being read.
        /// </summary>
        private bool m_isReadingMusicSign = true;

        public MusicSettingPage(SliderShowSettingUI mainWin)
        {
            InitializeComponent();
            m_mainWin = mainWin;
            m_showShufCheckBox = new ShowShufCheckBox(mainWin.CurrentDiscFormat);
            chkShuf.DataContext = m_showShufCheckBox;
            lsvMusic.ItemsSource = m_musicList;
        }

        /// <summary>
        /// True when no file is being read, so the settings can be taken.
        /// </summary>
        public bool IsReadingMusicSign
        {
            get { return m_isReadingMusicSign; }
        }

        public bool GetShufState()
        {
            // IsChecked is a nullable bool, so an indeterminate box counts as off.
            return chkShuf.IsChecked == true;
        }

        /// <summary>
        /// The music in playing order, as MusicInfo items.
        /// </summary>
        public ArrayList GetAutoFile()
        {
            ArrayList audioFile = new ArrayList();
            foreach (MediaInfo info in m_musicList)
            {
                MusicInfo music = new MusicInfo();
                music.MusicPath = info.FilePath;
                music.MusicTitle = info.TitleName;
                audioFile.Add(music);
            }
            return audioFile;
        }

        public void SetAutoFile(ArrayList audioFile)
        {
            // Rows are cleared first, so null gives an empty list. Items that are not MusicInfo
            // are skipped, and numbering by Count + 1 leaves no gaps: [A, a string, B] gives rows
            // 1 A and 2 B.
            m_musicList.Clear();
            if (audioFile == null)
            {
                return;
            }
            foreach (object item in audioFile)
            {
                MusicInfo music = item as MusicInfo;
                if (music != null)
                {
                    m_musicList.Add(new MediaInfo((m_musicList.Count + 1).ToString(), music.MusicTitle, Path.GetFileName(music.MusicPath), music.MusicPath, string.Empty));
                }
            }
        }

        public void OnTitleChangeForF2(object sender, RoutedEventArgs e)
        {
            ChangeSelectedTitle();
        }

        private void OnAdd(object sender, RoutedEventArgs e)
        {
            // Refuses while an earlier batch is still being read, so two batches never add rows at
            // once.
            if (!m_isReadingMusicSign)
            {
                return;
            }
            FileOpenManager fileOpenManager = new FileOpenManager(m_mainWin.CurrentDiscFormat, m_mainWin.GetPlayer());
            string filter = global::ResourceLoad.SelectAtracFiler.SelectAtracFilerSingleton.SetFileOpenDialogFileType();
            if (fileOpenManager.OpenFileDialog(m_mainWin, filter) && fileOpenManager.FileList.Count > 0)
            {
                AddMusicFiles(new ArrayList(fileOpenManager.FileList));
            }
        }

        /// <summary>
        /// Reads the titles on a worker thread and adds the rows in order on the UI thread.
        /// </summary>
        private void AddMusicFiles(ArrayList files)
        {
            // Cleared on the UI thread before the worker starts, so the controls are blocked from
            // the first moment.
            m_isReadingMusicSign = false;
            Dispatcher dispatcher = this.Dispatcher;
            Thread thread = new Thread(() =>
            {
                try
                {
                    foreach (object file in files)
                    {
                        string path = file as string;
                        if (string.IsNullOrEmpty(path))
                        {
                            continue;
                        }
                        string title = m_mp3Info.GetMp3Title(path);
                        if (string.IsNullOrEmpty(title))
                        {
                            // Without an MP3 title the file name is used: C:\Music\song.mp3
                            // becomes song.
                            title = Path.GetFileNameWithoutExtension(path);
                        }
                        // Invoke waits for the row to be added before the next file is read, so
                        // rows keep the file order and Count + 1 numbers them correctly.
                        dispatcher.Invoke(new Action(() =>
                        {
                            m_musicList.Add(new MediaInfo((m_musicList.Count + 1).ToString(), title, Path.GetFileName(path), path, string.Empty));
                        }));
                    }
                }
                finally
                {
                    // In finally so the flag comes back even if a read throws; it is queued after
                    // the last Invoke, so it runs once every row is in.
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        m_isReadingMusicSign = true;
                        m_mainWin.IsChanged = true;
                    }));
                }
            });
            // A background thread does not keep the process alive when the program exits.
            thread.IsBackground = true;
            thread.Start();
        }

        private void OnDelete(object sender, RoutedEventArgs e)
        {
            int index = lsvMusic.SelectedIndex;
            if (index < 0 || !m_isReadingMusicSign)
            {
                return;
            }
            m_musicList.RemoveAt(index);
            Renumber();
            // Keeps the selection at the same position or on the new last row: deleting the last
            // of three rows (index 2) selects index 1, and an emptied list gives -1, meaning no
            // selection.
            lsvMusic.SelectedIndex = Math.Min(index, m_musicList.Count - 1);
            m_mainWin.IsChanged = true;
        }

        private void OnUp(object sender, RoutedEventArgs e)
        {
            MoveSelected(-1);
        }

        private void OnDown(object sender, RoutedEventArgs e)
        {
            MoveSelected(1);
        }

        private void MoveSelected(int step)
        {
            int index = lsvMusic.SelectedIndex;
            int newIndex = index + step;
            // A move past either end, no selection, or a read in progress does nothing.
            if (index < 0 || newIndex < 0 || newIndex >= m_musicList.Count || !m_isReadingMusicSign)
            {
                return;
            }
            // Move keeps the row objects; Renumber then rewrites No to match the new positions.
            m_musicList.Move(index, newIndex);
            Renumber();
            lsvMusic.SelectedIndex = newIndex;
            m_mainWin.IsChanged = true;
        }

        private void OnTitleChange(object sender, RoutedEventArgs e)
        {
            ChangeSelectedTitle();
        }

        private void OnItemDoubleClick(object sender, RoutedEventArgs e)
        {
            ChangeSelectedTitle();
        }

        /// <summary>
        /// TitleChangeUI reports an unchanged title as empty, which leaves the row as it is.
        /// </summary>
        private void ChangeSelectedTitle()
        {
            MediaInfo info = lsvMusic.SelectedItem as MediaInfo;
            if (info == null)
            {
                return;
            }
            TitleChangeUI titleChange = new TitleChangeUI(m_mainWin, info.TitleName);
            titleChange.Owner = m_mainWin;
            titleChange.ShowDialog();
            if (!string.IsNullOrEmpty(titleChange.MusicTitle))
            {
                info.TitleName = titleChange.MusicTitle;
            }
        }

        private void OnShufClick(object sender, RoutedEventArgs e)
        {
            m_mainWin.IsChanged = true;
        }

        private void Renumber()
        {
            for (int i = 0; i < m_musicList.Count; i++)
            {
                m_musicList[i].No = (i + 1).ToString();
            }
        }
    }
}
