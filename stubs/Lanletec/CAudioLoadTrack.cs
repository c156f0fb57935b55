// Stand-in for the third-party music library (Lanletec.MusicAccessFacade): loads tracks on a
// thread, one at a time. After each track the loader waits on the wait event: the receiver resets
// it (Unsigned) while it still handles the track and sets it (Signed) when done.
using System;
using System.Collections.Generic;
using System.Threading;
using Lanletec.DataSource.MusicData;

namespace Lanletec.MusicAccessFacade
{
    public static class CAudioLoadTrack
    {
        private static ManualResetEvent s_waitEvent;

        public static IntPtr CreateWaitEvent()
        {
            if (s_waitEvent == null)
            {
                s_waitEvent = new ManualResetEvent(true);
            }
            return s_waitEvent.SafeWaitHandle.DangerousGetHandle();
        }

        public static void DeleteWaitEvent()
        {
            ManualResetEvent waitEvent = s_waitEvent;
            s_waitEvent = null;
            if (waitEvent != null)
            {
                waitEvent.Set();
                waitEvent.Close();
            }
        }

        public static void Signed()
        {
            ManualResetEvent waitEvent = s_waitEvent;
            if (waitEvent != null)
            {
                waitEvent.Set();
            }
        }

        public static void Unsigned()
        {
            ManualResetEvent waitEvent = s_waitEvent;
            if (waitEvent != null)
            {
                waitEvent.Reset();
            }
        }

        /// <summary>
        /// Hands the tracks to the receiver on a background thread.
        /// </summary>
        public static void LoadTracks(IAudioLoadTrack receiver, IList<MusicData> musics)
        {
            IntPtr created = receiver.WaitEvent;
            Thread thread = new Thread(() => Load(receiver, musics));
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Load(IAudioLoadTrack receiver, IList<MusicData> musics)
        {
            AudioLoadHandler handler = receiver.LoadEvent;
            handler.RaiseLoadStart(receiver, new AudioLoadEventArgs());
            foreach (MusicData music in musics)
            {
                MusicLoadEventArgs param = new MusicLoadEventArgs(music);
                handler.RaiseLoading(receiver, param);
                if (param.Cancel)
                {
                    break;
                }
                ManualResetEvent waitEvent = s_waitEvent;
                if (waitEvent != null)
                {
                    try
                    {
                        waitEvent.WaitOne();
                    }
                    catch (ObjectDisposedException)
                    {
                        break;
                    }
                }
            }
            handler.RaiseLoadEnd(receiver, new AudioLoadEventArgs());
        }
    }
}
