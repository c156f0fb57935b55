using System;
using System.Collections;
using System.Windows.Controls;
using Bravenia.Logic.Player;
using Bravenia.Model;
using Bravenia.UI.ctdeControls;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Plays what a menu command of the disc menu preview names, in the main window's place of the
    /// preview: the files of the command's playlists (the kept chapters of each movie, each
    /// picture whole) one after another through the video player engine, starting at the given
    /// file and chapter. Previous / Next move between the files; Stop goes back to the menu.
    /// </summary>
    public class ListPlayDiscPreview : Page, ITemujinPlayer
    {
        private PlayerWrapper m_player;
        private readonly ArrayList m_files = new ArrayList();
        private int m_current;
        private int m_startChapter = -1;
        private bool m_isPlaying;

        public event PlayerStateEventHandler StateChange;

        public event Action Back;

        public ListPlayDiscPreview()
        {
            Content = new Grid();
        }

        public virtual void Initialize(Bravenia.Logic.TemujinApp.TemujinApp temujinApp)
        {
            m_player = temujinApp == null ? null : temujinApp.GetPlayerInterface();
        }

        /// <summary>
        /// source: the files to play, as lists (one per playlist) of MediaFileProperty, nested at
        /// any depth; startContentIndex / startChapterIndex: the file and chapter to start at
        /// (-1: the first).
        /// </summary>
        public void SetSource(object source, int startContentIndex, int startChapterIndex)
        {
            m_files.Clear();
            Collect(source, m_files);
            m_current = (startContentIndex >= 0 && startContentIndex < m_files.Count) ? startContentIndex : 0;
            m_startChapter = startChapterIndex;
            PlayCurrent();
        }

        private static void Collect(object source, ArrayList files)
        {
            MediaFileProperty file = source as MediaFileProperty;
            if (file != null)
            {
                files.Add(file);
                return;
            }
            IEnumerable list = source as IEnumerable;
            if (list != null && !(source is string))
            {
                foreach (object item in list)
                {
                    Collect(item, files);
                }
            }
        }

        private void PlayCurrent()
        {
            m_isPlaying = false;
            if (m_player != null && m_current < m_files.Count)
            {
                MediaFileProperty file = (MediaFileProperty)m_files[m_current];
                tagPlayVideoInfo info = new tagPlayVideoInfo();
                info.filePath = file.FileFullPath;
                info.cutInfo = new ArrayList();
                for (int i = 0; i < file.ChapterList.Count; i++)
                {
                    if (i < m_startChapter)
                    {
                        continue;
                    }
                    tagPlayCutInfo cut = new tagPlayCutInfo();
                    cut.inPoint = (uint)file.ChapterList[i].StartPosition;
                    cut.outPoint = (uint)file.ChapterList[i].EndPosition + 1;
                    cut.state = file.ChapterList[i].CutState;
                    info.cutInfo.Add(cut);
                }
                m_startChapter = -1;
                m_player.InitTimeLine();
                if (m_player.AllItemPreview(new ArrayList { info }) && m_player.StartPlay())
                {
                    m_player.Play();
                    m_isPlaying = true;
                }
            }
            RaiseState();
        }

        private void RaiseState()
        {
            PlayerStateEventHandler handler = StateChange;
            if (handler != null)
            {
                handler(new PlayerStateEventArgs(m_isPlaying, m_current > 0, m_current < m_files.Count - 1));
            }
        }

        public void ExecuteAcion(PlayControlButton btnState, double volume, bool isMute)
        {
            if (m_player == null)
            {
                return;
            }
            switch (btnState)
            {
                case PlayControlButton.Play:
                    m_player.Play();
                    m_isPlaying = true;
                    RaiseState();
                    break;
                case PlayControlButton.Pause:
                    m_player.Pause();
                    m_isPlaying = false;
                    RaiseState();
                    break;
                case PlayControlButton.Stop:
                    Stop();
                    Action back = Back;
                    if (back != null)
                    {
                        back();
                    }
                    break;
                case PlayControlButton.Previous:
                    if (m_current > 0)
                    {
                        m_current--;
                        PlayCurrent();
                    }
                    break;
                case PlayControlButton.Next:
                    if (m_current < m_files.Count - 1)
                    {
                        m_current++;
                        PlayCurrent();
                    }
                    break;
                case PlayControlButton.Volume:
                    m_player.SetVolume((uint)Math.Max(0, volume));
                    break;
                case PlayControlButton.Mute:
                    m_player.SetMute(isMute);
                    break;
            }
        }

        public void Stop()
        {
            if (m_player != null)
            {
                m_player.Stop();
            }
            m_isPlaying = false;
            RaiseState();
        }
    }
}
