/*
 * Exercises FolderBrowser's private folder checks through reflection. CanSelecte must refuse a
 * folder that does not exist and a drive root. CheckRightsTOFolder must pass a writable folder
 * while leaving the files already in it untouched.
 */
using System;
using System.IO;
using System.Reflection;
using Bravenia.UI.DiscDetailSetting;
using Xunit;

namespace Tests.DetailSetting
{
    // The work folder check of the detail settings' folder picker (014 FolderBrowser).
    public class FolderBrowserTests
    {
        /// <summary>
        /// Looks up a non-public instance method by name and invokes it on a new FolderBrowser,
        /// with the folder as its only argument. If the name does not match, GetMethod returns null
        /// and the Invoke line throws.
        /// </summary>
        private static bool Call(string method, string folder)
        {
            MethodInfo check = typeof(FolderBrowser).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            return (bool)check.Invoke(new FolderBrowser(), new object[] { folder });
        }

        [Fact]
        public void AMissingFolderIsRefused()
        {
            // A GUID-named path under the temp folder, so it cannot already exist.
            Assert.False(Call("CanSelecte", Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N"))));
        }

        [Fact]
        public void ADriveRootIsRefused()
        {
            // The root of the drive holding the temp folder, for example "C:\" on Windows or "/"
            // elsewhere.
            Assert.False(Call("CanSelecte", Path.GetPathRoot(Path.GetTempPath())));
        }

        [Fact]
        public void AWritableFolderPassesTheWriteCheckAndKeepsItsFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "work-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // This file takes a name the write probe might use, so the probe has to move on to
            // another name.
            string existing = Path.Combine(folder, "temp.tmp0");
            File.WriteAllText(existing, "kept");

            Assert.True(Call("CheckRightsTOFolder", folder));

            // The probe file goes to a free name and is removed; the file already there stays.
            Assert.Equal(new[] { existing }, Directory.GetFiles(folder));
            Assert.Equal("kept", File.ReadAllText(existing));
            // Not in a finally block, so a failed assertion above leaves the folder behind.
            Directory.Delete(folder, true);
        }
    }
}
