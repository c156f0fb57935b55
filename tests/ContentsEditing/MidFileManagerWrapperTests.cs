/*
 * Two source files are queued on the converter wrapper and the conversion is started. A Recorder
 * collects every status notification until one reports completion, and then the test checks the
 * output files and the recorded progress. The recorder's Complete event lets the test thread block
 * until the wrapper reports the end. StopConvert runs before the using block disposes the wrapper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Bravenia.Logic.Convertor;
using Xunit;

namespace Tests.ContentsEditing
{
    public class MidFileManagerWrapperTests
    {
        /// <summary>
        /// Callback sink for the wrapper. Args is appended under a lock, so notifications arriving
        /// on another thread do not race on the list.
        /// </summary>
        private class Recorder : IMidFileManageCallbackWrapper
        {
            public readonly List<msNotifyArg> Args = new List<msNotifyArg>();
            public readonly ManualResetEvent Complete = new ManualResetEvent(false);

            public void OnNotifyStatus(msNotifyArg arg)
            {
                lock (Args)
                {
                    Args.Add(arg);
                }
                // Only the completion status releases the waiting test; every other status is just
                // recorded.
                if (arg.ulStatus == CFileDivider.STATUS_COMPLETE)
                {
                    Complete.Set();
                }
            }
        }

        [Fact]
        public void ConversionRunReportsProgressAndWritesTheIntermediateFiles()
        {
            // A fresh GUID-named folder keeps repeated or parallel runs apart; the finally block
            // removes it with all outputs.
            string dir = Path.Combine(Path.GetTempPath(), "midwrap_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string src1 = Path.Combine(dir, "a.dvr-ms");
                string src2 = Path.Combine(dir, "b.gif");
                // 200000 zero bytes; a.mpg must later have exactly this length.
                File.WriteAllBytes(src1, new byte[200000]);
                // b.mpg must come out with this same text, and its FILE_DONE report must carry
                // bGifRight.
                File.WriteAllText(src2, "GIF89a");
                Recorder recorder = new Recorder();

                using (MidFileManagerWrapper wrapper = new MidFileManagerWrapper())
                {
                    // The callback is set before any file is queued or started, so no early
                    // notification is lost.
                    wrapper.SetNotify(recorder);
                    wrapper.AddConvertFile(src1, Path.Combine(dir, "a.mpg"));
                    wrapper.AddConvertFile(src2, Path.Combine(dir, "b.mpg"));
                    wrapper.StartConvert();
                    // Waits at most 10 seconds, so a conversion that never completes fails the
                    // test instead of hanging it.
                    Assert.True(recorder.Complete.WaitOne(10000));
                    wrapper.StopConvert();
                }

                Assert.Equal(200000, new FileInfo(Path.Combine(dir, "a.mpg")).Length);
                Assert.Equal("GIF89a", File.ReadAllText(Path.Combine(dir, "b.mpg")));
                // The final report must describe the whole run: 100 percent, with 2 of 2 files
                // finished.
                msNotifyArg last = recorder.Args[recorder.Args.Count - 1];
                Assert.Equal(100u, last.ulWholePercent);
                Assert.Equal(2u, last.ulFinishedFilesNum);
                Assert.Equal(2u, last.ulFilesNum);
                // At least one progress report for the first of the two files must show the whole
                // run below 50 percent.
                Assert.Contains(recorder.Args, a => a.ulStatus == CFileDivider.STATUS_CONVERTING
                    && a.fileConverting == src1 && a.ulWholePercent < 50);
                Assert.Contains(recorder.Args, a => a.ulStatus == CFileDivider.STATUS_FILE_DONE
                    && a.fileConverting == src2 && a.bGifRight);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
