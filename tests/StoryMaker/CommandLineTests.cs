/*
 * Feeds argument lists to CommandLineMgr.GetCommandList and checks the commands it returns and the
 * mode it records in CurrentCommandOption. Each test gets its own empty temporary folder, made in
 * the constructor and deleted with its contents in Dispose. Files named on a command line are
 * created there first because the parser looks at the disk: a listed playlist that does not exist
 * is left out. The cases cover media files, folders, project files, the /input, /TMP, /delete and
 * quit switches, which argument wins when several are given, unknown switches and Reset.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using PbApplication;
using Xunit;

namespace Tests.StoryMaker
{
    /// <summary>
    /// Command lines parsed by the movie story maker's CommandLineMgr into the commands it runs.
    /// </summary>
    public class CommandLineTests : IDisposable
    {
        /// <summary>
        /// Unique for each test instance, and xUnit builds a new instance for every test, so no
        /// test sees another's files.
        /// </summary>
        private readonly string m_Folder;

        public CommandLineTests()
        {
            m_Folder = Path.Combine(Path.GetTempPath(), "StoryMakerCommandLine_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        /// <summary>
        /// Creates an empty file in the test folder and returns its full path; none of these tests
        /// read the file's content.
        /// </summary>
        private string MakeFile(string name)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllText(path, string.Empty);
            return path;
        }

        /// <summary>
        /// Wraps the arguments in the read-only collection that GetCommandList takes.
        /// </summary>
        private static Collection<ICommandLineCmd> Parse(CommandLineMgr manager, params string[] args)
        {
            return manager.GetCommandList(new ReadOnlyCollection<string>(args));
        }

        [Fact]
        public void MediaFileBecomesMaterialCommand()
        {
            string movie = MakeFile("clip.mp4");
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, movie);

            Assert.Single(commands);
            Assert.Equal(CommandOption.Material, commands[0].CommandOption);
            Assert.Equal(movie, commands[0].Parameter.CommandValue);
            Assert.Equal(CommandOption.Material, manager.CurrentCommandOption);
        }

        [Fact]
        public void FolderGivesItsMaterialFilesAndCountsAsMaterial()
        {
            string picture = MakeFile("b.jpg");
            string movie = MakeFile("a.mp4");
            MakeFile("notes.txt");
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, m_Folder);

            Assert.Single(commands);
            Assert.Equal(CommandOption.Directory, commands[0].CommandOption);
            // The expected list is a.mp4 then b.jpg, the reverse of the order they were created
            // in, and it leaves out notes.txt.
            Assert.Equal(new object[] { movie, picture }, ((ArrayList)commands[0].Parameter.CommandValue).ToArray());
            // A folder gives a Directory command, yet the mode recorded for it is Material.
            Assert.Equal(CommandOption.Material, manager.CurrentCommandOption);
        }

        [Fact]
        public void FolderWithoutMaterialGivesNoCommand()
        {
            MakeFile("notes.txt");

            Collection<ICommandLineCmd> commands = Parse(new CommandLineMgr(), m_Folder);

            // A folder holding only a non-material file gives no command at all, not an empty
            // Directory command.
            Assert.Empty(commands);
        }

        [Fact]
        public void ProjectFileOpensTheProjectAndIgnoresTheRest()
        {
            string project = MakeFile("story.vmp");
            string movie = MakeFile("clip.mp4");
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, project, movie);

            // The project comes first here, and the media file after it yields no command.
            Assert.Single(commands);
            Assert.Equal(CommandOption.Project, commands[0].CommandOption);
            Assert.Equal(project, commands[0].Parameter.CommandValue.ToString());
            Assert.Equal(CommandOption.Project, manager.CurrentCommandOption);
        }

        [Fact]
        public void ProjectAfterMaterialIsDropped()
        {
            string movie = MakeFile("clip.mp4");
            string project = MakeFile("story.vmp");
            CommandLineMgr manager = new CommandLineMgr();

            // The order is reversed from the test above, and now the project is dropped: in these
            // two cases only the kind of the first file counts.
            Collection<ICommandLineCmd> commands = Parse(manager, movie, project);

            Assert.Single(commands);
            Assert.Equal(CommandOption.Material, commands[0].CommandOption);
            Assert.Equal(CommandOption.Material, manager.CurrentCommandOption);
        }

        [Fact]
        public void InputSwitchTakesThePlaylistsThatFollow()
        {
            string first = MakeFile("first.xml");
            string second = MakeFile("second.xml");
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, "/input", first, Path.Combine(m_Folder, "missing.xml"), second);

            Assert.Equal(CommandOption.Input, manager.CurrentCommandOption);
            Assert.Equal(CommandOption.Input, commands[0].CommandOption);
            // missing.xml is named inside the test folder but never created, so the expected list
            // holds only first and second.
            Assert.Equal(new object[] { first, second }, ((ArrayList)commands[0].Parameter.CommandValue).ToArray());
        }

        [Fact]
        public void TmpSwitchOpensTheTemporaryProject()
        {
            string project = MakeFile("temp.vmp");
            CommandLineMgr manager = new CommandLineMgr();

            // "/TMP": on this file system "/tmp" is a real folder, which wins over the switch.
            Collection<ICommandLineCmd> commands = Parse(manager, "/TMP", project);

            // With two arguments the temporary project is opened, and IsDeleteProject stays false.
            Assert.Equal(CommandOption.TempProject, manager.CurrentCommandOption);
            TempProjectParameterArgs args = (TempProjectParameterArgs)commands[0].Parameter.CommandValue;
            Assert.Equal(project, args.FileName);
            Assert.False(args.IsDeleteProject);
        }

        [Fact]
        public void TmpSwitchWithThreeArgumentsDeletesTheProjectAfterwards()
        {
            string project = MakeFile("temp.vmp");

            // The extra "viewer" argument makes three, and the test expects IsDeleteProject to be
            // true while the file name is still the project given last.
            Collection<ICommandLineCmd> commands = Parse(new CommandLineMgr(), "/TMP", "viewer", project);

            TempProjectParameterArgs args = (TempProjectParameterArgs)commands[0].Parameter.CommandValue;
            Assert.Equal(project, args.FileName);
            Assert.True(args.IsDeleteProject);
        }

        [Fact]
        public void DeleteSwitchNamesTheProjectToDelete()
        {
            string project = MakeFile("temp.vmp");
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, "/delete", project);

            Assert.Equal(CommandOption.DeleteProject, manager.CurrentCommandOption);
            Assert.Equal(CommandOption.DeleteProject, commands[0].CommandOption);
            Assert.Equal(project, commands[0].Parameter.CommandValue.ToString());
        }

        /// <summary>
        /// Four spellings are tried: bare, with a dash, with a slash in capitals and with a
        /// backslash, and each must be read as quit.
        /// </summary>
        [Theory]
        [InlineData("quit")]
        [InlineData("-quit")]
        [InlineData("/QUIT")]
        [InlineData("\\quit")]
        public void QuitInEachFormGoesFirst(string quit)
        {
            string movie = MakeFile("clip.mp4");
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, movie, quit);

            Assert.Equal(CommandOption.Quit, manager.CurrentCommandOption);
            // Quit is given after the media file but comes first in the list, with the Material
            // command after it.
            Assert.Equal(2, commands.Count);
            Assert.Equal(CommandOption.Quit, commands[0].CommandOption);
            Assert.Equal(CommandOption.Material, commands[1].CommandOption);
        }

        [Fact]
        public void UnknownSwitchGivesNoCommand()
        {
            CommandLineMgr manager = new CommandLineMgr();

            Collection<ICommandLineCmd> commands = Parse(manager, "/nosuchswitch");

            Assert.Empty(commands);
            // When nothing is recognised, the mode stays UnKnown.
            Assert.Equal(CommandOption.UnKnown, manager.CurrentCommandOption);
        }

        [Fact]
        public void ResetForgetsTheMode()
        {
            CommandLineMgr manager = new CommandLineMgr();
            Parse(manager, "quit");

            // Reset after a run that parsed quit puts CurrentCommandOption back to UnKnown.
            manager.Reset();

            Assert.Equal(CommandOption.UnKnown, manager.CurrentCommandOption);
        }
    }
}
