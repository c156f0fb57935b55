// Stand-in for the video player engine (the managed wrapper of the native preview engine). It
// keeps the timeline, position, speed and volume it is given and reports through the callback of
// its preview host; it decodes and draws nothing.
using System;
using System.Collections;
using System.IO;
using Bravenia.Utility;

namespace Bravenia.Logic.Player
{
    public class PlayerWrapper
    {
        /// <summary>Message sent through the callback once a timeline has started.</summary>
        public const uint NOTIFY_INITIALIZED = 0x0400 + 100;

        private string m_openedFile;
        private long m_openedFrameNum;
        private long m_frameNum;
        private long m_position;
        private bool m_started;
        private bool m_playing;
        private int m_speed = 1;
        private uint m_volume = 100;
        private bool m_mute;
        private bool m_loop;
        private bool m_mode;
        private int m_rotate;
        private bool m_powerStarted;
        private int m_errorSource;
        private int m_errorType;

        /// <summary>The preview host the player draws into (set by CPreviewHwndHost).</summary>
        internal CPreviewHwndHost OutputHost { get; set; }

        /// <summary>Where the player reports its messages (set by CPreviewHwndHost).</summary>
        internal CallbackFunc Callback { get; set; }

        /// <summary>The last failure: where it came from and its code (0, 0 when none).</summary>
        public void GetLastError(ref int errSource, ref int errType)
        {
            errSource = m_errorSource;
            errType = m_errorType;
        }

        #region Timeline
        public bool CreateTimeline()
        {
            m_frameNum = 0;
            m_position = 0;
            m_started = false;
            m_playing = false;
            return true;
        }

        public void InitTimeLine()
        {
            CreateTimeline();
            m_speed = 1;
            m_rotate = 0;
        }

        /// <summary>Opens one file; a file opened alone counts as one frame.</summary>
        public bool OpenMediaFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                // System error 2: the file was not found.
                m_errorSource = 1100;
                m_errorType = 2;
                return false;
            }
            m_openedFile = filePath;
            m_openedFrameNum = 1;
            return true;
        }

        public void CloseMediaFile()
        {
            m_openedFile = null;
            m_openedFrameNum = 0;
        }

        /// <summary>Frames of the open file, or of the timeline once one is built.</summary>
        public long GetFrameNum()
        {
            if (m_frameNum > 0)
            {
                return m_frameNum;
            }
            return m_openedFrameNum;
        }

        /// <summary>Puts the frames start..end of the open file on the timeline.</summary>
        public bool CreateMediaSourceByDivision(long start, long end)
        {
            if (m_openedFile == null || start < 0 || end < start)
            {
                return false;
            }
            m_frameNum += Math.Max(1, end - start);
            return true;
        }

        /// <summary>
        /// Puts each item (a tagPlayVideoInfo) on the timeline: the kept ranges of its file.
        /// </summary>
        public bool AllItemPreview(ArrayList infoList)
        {
            if (infoList == null || infoList.Count == 0)
            {
                return false;
            }
            long frames = 0;
            foreach (tagPlayVideoInfo info in infoList)
            {
                if (string.IsNullOrEmpty(info.filePath) || !File.Exists(info.filePath))
                {
                    return false;
                }
                if (info.cutInfo == null || info.cutInfo.Count == 0)
                {
                    // A file without cuts is played whole; like a file opened alone, it counts
                    // one frame here.
                    frames += 1;
                }
                else
                {
                    foreach (tagPlayCutInfo cut in info.cutInfo)
                    {
                        if (cut.state && cut.outPoint > cut.inPoint)
                        {
                            frames += cut.outPoint - cut.inPoint;
                        }
                    }
                }
            }
            m_frameNum = frames;
            return true;
        }
        #endregion

        #region Playback
        /// <summary>Starts the timeline paused at its first frame.</summary>
        public bool StartPlay()
        {
            if (GetFrameNum() <= 0)
            {
                return false;
            }
            m_started = true;
            m_playing = false;
            m_position = 0;
            m_speed = 1;
            Notify(NOTIFY_INITIALIZED, 0, 0);
            return true;
        }

        public void Play()
        {
            if (m_started)
            {
                m_playing = true;
                m_speed = 1;
            }
        }

        public void ContinuePlay()
        {
            Play();
        }

        public void Pause()
        {
            m_playing = false;
        }

        public void Stop()
        {
            m_playing = false;
            m_position = 0;
        }

        public void Forward()
        {
            if (m_started)
            {
                m_playing = true;
                m_speed = 2;
            }
        }

        public void Reverse()
        {
            if (m_started)
            {
                m_playing = true;
                m_speed = -2;
            }
        }

        /// <summary>Moves to frame, kept inside the timeline; returns the new position.</summary>
        public long Seek(long frame)
        {
            long last = Math.Max(0, GetFrameNum() - 1);
            m_position = Math.Max(0, Math.Min(frame, last));
            return m_position;
        }

        public void SetLoop(bool loop)
        {
            m_loop = loop;
        }

        /// <summary>Turns a still picture by degree.</summary>
        public void RotatePicture(int degree)
        {
            m_rotate = degree;
        }
        #endregion

        #region Output
        public void SetVolume(uint volume)
        {
            m_volume = volume;
        }

        public void SetMute(bool mute)
        {
            m_mute = mute;
        }

        /// <summary>Video output mode (true: the mode stored as "1" in the registry).</summary>
        public void SetMod(bool mode)
        {
            m_mode = mode;
        }

        public void SetPreviewRect(int x, int y, int width, int height)
        {
            if (OutputHost != null && width > 0 && height > 0)
            {
                OutputHost.Width = width;
                OutputHost.Height = height;
            }
        }
        #endregion

        #region Power
        public void StartPowerManager()
        {
            m_powerStarted = true;
        }

        public void StopPowerManager()
        {
            m_powerStarted = false;
        }

        /// <summary>Keeps the screen saver and display sleep off while playing.</summary>
        public void PreventScreen()
        {
            PowerManager.GetPowermanager().PreventScreen();
        }

        public void AllowScreen()
        {
            PowerManager.GetPowermanager().AllowScreen();
        }
        #endregion

        private void Notify(uint msgid, ulong param1, ulong param2)
        {
            CallbackFunc callback = Callback;
            if (callback != null)
            {
                callback(msgid, param1, param2);
            }
        }
    }
}
