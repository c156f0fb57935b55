/*
 * Checks the named mutexes kept by PbMutexManager and the playlist reading of PlayListBuilder. A
 * mutex name made unique with a Guid shows that a second CreateMutex reports the mutex as not new
 * while the first holder keeps it, and as new again after Release. PopMutex is checked both for
 * looking an entry up without removing it and for removing it. Two temporary plist files show that
 * a file with the contents group layout yields its listed paths, and that a file without it yields
 * no playlist.
 */
using System;
using System.IO;
using PbCore;
using Xunit;

namespace Tests.StoryMaker
{
    /// <summary>
    /// The rules the start and the /input command rest on: one instance owns the program's mutex,
    /// and a photo manager playlist gives the files it lists.
    /// </summary>
    public class StartRulesTests
    {
        [Fact]
        public void SecondInstanceFindsTheMutexTakenUntilTheFirstReleasesIt()
        {
            string name = "StoryMakerTest_" + Guid.NewGuid().ToString("N");

            // Calls CreateMutex on a pool thread and waits on Result, then releases at once so
            // that each call starts from the same state.
            Func<bool> otherInstance = () => System.Threading.Tasks.Task.Run(() =>
            {
                MutexStruct other = PbMutexManager.CreateMutex(name);
                bool isNew = other.IsNew;
                other.Release();
                return isNew;
            }).Result;

            MutexStruct first = PbMutexManager.CreateMutex(name);
            bool firstIsNew = first.IsNew;
            bool secondIsNew = otherInstance();
            first.Release();

            Assert.True(firstIsNew);
            Assert.False(secondIsNew);
            Assert.True(otherInstance());
        }

        [Fact]
        public void PoppedMutexIsGoneWhenRemoved()
        {
            MutexStruct mutex = PbMutexManager.CreateMutex("StoryMakerTest_" + Guid.NewGuid().ToString("N"));

            // With false, PopMutex returns the registered entry and leaves it in place; with true,
            // it returns the entry and removes it, so the third lookup finds nothing.
            Assert.Same(mutex, PbMutexManager.PopMutex(mutex.Guid, false));
            Assert.Same(mutex, PbMutexManager.PopMutex(mutex.Guid, true));
            Assert.Null(PbMutexManager.PopMutex(mutex.Guid, true));
            mutex.Release();
        }

        [Fact]
        public void PlaylistGivesTheFilesItLists()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The paths sit under contentsgrouplist, contentslist and files, each path key
                // followed by its string; ReadFiles is expected to return them in file order.
                File.WriteAllText(file,
                    "<plist><dict><key>contentsgrouplist</key><array><dict><key>contentslist</key><array><dict>" +
                    "<key>files</key><array><dict><key>path</key><string>C:\\a.jpg</string></dict>" +
                    "<dict><key>path</key><string>C:\\b.mts</string></dict></array></dict></array></dict></array></dict></plist>");

                IPlayList playList = new PlayListBuilder(file).Build();

                Assert.Equal(new[] { "C:\\a.jpg", "C:\\b.mts" }, playList.ReadFiles());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileThatIsNoPlaylistGivesNone()
        {
            string file = Path.GetTempFileName();
            try
            {
                // This file has only a folderlist key and no contentsgrouplist, and Build is
                // expected to give null rather than an empty playlist.
                File.WriteAllText(file, "<plist><dict><key>folderlist</key><array/></dict></plist>");

                Assert.Null(new PlayListBuilder(file).Build());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
