// Stand-in for the native file divider engine that makes intermediate files of sources the
// editor cannot use directly. It takes (source, intermediate file) pairs; installing a
// notification sink starts the run on a worker thread, which writes each intermediate file as a
// plain copy of its source and reports progress to the sink; removing the sink stops the run.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Bravenia.Logic.Convertor
{
    public unsafe struct CFileDivider
    {
        public const UInt32 STATUS_CONVERTING = 1;
        public const UInt32 STATUS_FILE_DONE = 2;
        public const UInt32 STATUS_COMPLETE = 3;
        public const UInt32 STATUS_STOPPED = 4;

        public const UInt32 ERROR_NONE = 0;
        public const UInt32 ERROR_SOURCE_NOT_FOUND = 1;
        public const UInt32 ERROR_WRITE_FAILED = 2;

        private IntPtr m_state;

        private sealed class State
        {
            public List<string[]> Files = new List<string[]>();
            public string[][] Running;
            public Thread Worker;
            public volatile bool Stop;
            public IntPtr Sink;
        }

        private State GetState()
        {
            if (m_state == IntPtr.Zero)
            {
                m_state = GCHandle.ToIntPtr(GCHandle.Alloc(new State()));
            }
            return (State)GCHandle.FromIntPtr(m_state).Target;
        }

        /// <summary>Queues one source and the intermediate file to write for it.</summary>
        public void AddFile(UInt16* sourceFile, UInt16* midFile)
        {
            GetState().Files.Add(new string[] {
                Marshal.PtrToStringAuto((IntPtr)sourceFile), Marshal.PtrToStringAuto((IntPtr)midFile) });
        }

        public void InstallNotificationSink(MidFileManageCallback* sink)
        {
            State state = GetState();
            RemoveNotificationSink();
            state.Sink = (IntPtr)sink;
            state.Stop = false;
            state.Running = state.Files.ToArray();
            state.Files.Clear();
            state.Worker = new Thread(Run);
            state.Worker.IsBackground = true;
            state.Worker.Start(state);
        }

        public void RemoveNotificationSink()
        {
            State state = GetState();
            state.Stop = true;
            if (state.Worker != null && state.Worker != Thread.CurrentThread)
            {
                state.Worker.Join();
            }
            state.Worker = null;
            state.Sink = IntPtr.Zero;
        }

        public void Release()
        {
            if (m_state != IntPtr.Zero)
            {
                RemoveNotificationSink();
                GCHandle.FromIntPtr(m_state).Free();
                m_state = IntPtr.Zero;
            }
        }

        private static void Run(object arg)
        {
            State state = (State)arg;
            MidFileManageCallback* sink = (MidFileManageCallback*)state.Sink;
            string[][] files = state.Running;
            UInt32 total = (UInt32)files.Length;
            UInt32 finished = 0;
            Stopwatch watch = Stopwatch.StartNew();

            for (int i = 0; i < files.Length; i++)
            {
                string source = files[i][0];
                string midFile = files[i][1];
                bool isGif = source.EndsWith(".gif", StringComparison.OrdinalIgnoreCase);
                UInt32 error = ERROR_NONE;

                if (!File.Exists(source))
                {
                    error = ERROR_SOURCE_NOT_FOUND;
                }
                else
                {
                    try
                    {
                        using (FileStream input = File.OpenRead(source))
                        using (FileStream output = File.Create(midFile))
                        {
                            byte[] buffer = new byte[64 * 1024];
                            long length = input.Length;
                            long done = 0;
                            int read;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                if (state.Stop)
                                {
                                    break;
                                }
                                output.Write(buffer, 0, read);
                                done += read;
                                UInt32 single = (UInt32)(length == 0 ? 100 : done * 100 / length);
                                sink->OnNotify(STATUS_CONVERTING, ERROR_NONE, single,
                                    (finished * 100 + single) / total, total, finished,
                                    RemainTime(watch, finished, total), source, isGif);
                            }
                        }
                    }
                    catch (IOException)
                    {
                        error = ERROR_WRITE_FAILED;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        error = ERROR_WRITE_FAILED;
                    }
                }

                if (state.Stop)
                {
                    if (File.Exists(midFile) && error == ERROR_NONE)
                    {
                        File.Delete(midFile);
                    }
                    sink->OnNotify(STATUS_STOPPED, ERROR_NONE, 0, finished * 100 / total, total, finished, 0, source, isGif);
                    return;
                }

                finished++;
                sink->OnNotify(STATUS_FILE_DONE, error, error == ERROR_NONE ? 100u : 0u, finished * 100 / total,
                    total, finished, RemainTime(watch, finished, total), source, isGif && error == ERROR_NONE);
            }

            sink->OnNotify(STATUS_COMPLETE, ERROR_NONE, 100, 100, total, finished, 0, string.Empty, true);
        }

        private static UInt32 RemainTime(Stopwatch watch, UInt32 finished, UInt32 total)
        {
            if (finished == 0)
            {
                return 0;
            }
            return (UInt32)(watch.Elapsed.TotalSeconds * (total - finished) / finished);
        }
    }
}
