using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using PbApplication;
using PbCore;
using Xunit;

namespace Tests.StoryMaker
{
    /// <summary>
    /// What a later start hands to the running one (M1, M2): its command line, through the
    /// channels as AppManager and CommandInterpreter listen and send on them. The later start
    /// runs in an application domain of its own, which shares nothing with this one.
    /// </summary>
    public class SecondStartTests
    {
        private static void InLaterStart(CrossAppDomainDelegate start, object data)
        {
            AppDomain domain = AppDomain.CreateDomain("later start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("data", data);
                domain.DoCallBack(start);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void SendCommandLine()
        {
            new PbGuestProcessSharer().SetSharedData((string[])AppDomain.CurrentDomain.GetData("data"));
        }

        private static void SendNotice()
        {
            new PbProcessSharer().SetSharedData(null);
        }

        [Fact]
        public void LaterStartsFilesBecomeTheRunningStartsMaterialCommands()
        {
            string folder = Path.Combine(Path.GetTempPath(), "StoryMakerSecondStart_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string[] files = { Path.Combine(folder, "dog.jpg"), Path.Combine(folder, "beach.mp4") };
            foreach (string file in files)
            {
                File.WriteAllText(file, string.Empty);
            }
            ReadOnlyCollection<string> received = null;
            ManualResetEvent arrived = new ManualResetEvent(false);
            GuestReceivedEventHandler handler = (sender, e) => { received = e.CommandLine; arrived.Set(); };

            // As AppManager.CreateGuestListener (the first start) and SetSharedData (a later one).
            GuestHideWindow.GuestReceived += handler;
            PbGuestProcessSharer listener = new PbGuestProcessSharer();
            listener.StartListening();
            try
            {
                InLaterStart(SendCommandLine, files);

                Assert.True(arrived.WaitOne(5000));
                Collection<ICommandLineCmd> commands = new CommandLineMgr().GetCommandList(received);
                Assert.All(commands, c => Assert.Equal(CommandOption.Material, c.CommandOption));
                Assert.Equal(files, commands.Select(c => c.Parameter.CommandValue));
            }
            finally
            {
                listener.StopListening();
                GuestHideWindow.GuestReceived -= handler;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// AppCheckManager tells the running copy that another user started one; with no copy
        /// listening the notice goes nowhere and the start goes on.
        /// </summary>
        [Fact]
        public void AnotherUsersStartNoticeReachesTheListeningCopyOnly()
        {
            InLaterStart(SendNotice, null);

            ManualResetEvent arrived = new ManualResetEvent(false);
            PbProcessSharer listener = new PbProcessSharer();
            listener.DataReceived += (sender, e) => arrived.Set();
            listener.StartListening();
            try
            {
                InLaterStart(SendNotice, null);

                Assert.True(arrived.WaitOne(5000));
            }
            finally
            {
                listener.StopListening();
            }
        }
    }
}
