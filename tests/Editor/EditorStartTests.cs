/*
 * Checks the editor's start-up logic with plain inputs. CommandLineManager judges and reads
 * argument lists built by Args, while ProjectHelper and VMPFileAnalyzer read small XML files
 * written to one temp folder. ProjectNameManager numbers default project names. Its name counter
 * outlives a single manager, because a fresh manager shows the number the previous one moved on
 * to. So both counter tests call ResetProjetNamecounter first, and the numbering test resets it
 * again at its end. Each run rewrites the temp files with File.WriteAllText, so files left from an
 * earlier run do not change the outcome.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Bravenia.UI.Base;
using Bravenia.UI.ctdeDefinition;
using Xunit;

namespace Tests.Editor
{
    /// <summary>
    /// The editor's start (E2 command line, E3/E16 project files, E7 default project names):
    /// the parts of it that touch no WPF type.
    /// </summary>
    public class EditorStartTests
    {
        /// <summary>
        /// Wraps the arguments in the read-only collection the command line manager takes. Called
        /// with none, params gives an empty array, which is the editor started with no arguments.
        /// </summary>
        private static ReadOnlyCollection<string> Args(params string[] args)
        {
            return new ReadOnlyCollection<string>(args);
        }

        [Fact]
        public void CommandLine_AcceptsTheFormsTheEditorIsStartedWith()
        {
            Assert.True(CommandLineManager.IsNormalCommandLine(Args()));
            Assert.True(CommandLineManager.IsNormalCommandLine(Args(@"C:\p\disc.ctde")));
            Assert.True(CommandLineManager.IsNormalCommandLine(Args("/input", @"C:\t\story.vmp")));
            Assert.True(CommandLineManager.IsNormalCommandLine(Args("/bd", "x", "y")));
        }

        [Fact]
        public void CommandLine_RefusesOtherFiles()
        {
            // One argument: only a lower-case ".ctde" project is taken.
            Assert.False(CommandLineManager.IsNormalCommandLine(Args(@"C:\p\disc.CTDE")));
            // A lone argument is matched case-sensitively on ".ctde", so an upper-case extension
            // is refused as well as a media file.
            Assert.False(CommandLineManager.IsNormalCommandLine(Args(@"C:\p\movie.mp4")));
            // "/input" takes a movie story project, a project or a media list, nothing else.
            Assert.False(CommandLineManager.IsNormalCommandLine(Args("/input", @"C:\t\movie.mp4")));
            // A switch other than /input in front of a movie story project is refused, even though
            // the same file is accepted after /input.
            Assert.False(CommandLineManager.IsNormalCommandLine(Args("/output", @"C:\t\story.vmp")));
            // Three arguments need "/bd", "/dvd" or "/input" with a media list.
            Assert.False(CommandLineManager.IsNormalCommandLine(Args("x", "/input", "list.txt")));
            // Here "/input" is the middle of three arguments. The same form with a .txt list is
            // refused, so the list's extension decides.
            Assert.True(CommandLineManager.IsNormalCommandLine(Args("x", "/input", "list.xml")));
            // Four arguments fit none of the accepted forms.
            Assert.False(CommandLineManager.IsNormalCommandLine(Args("a", "b", "c", "d")));
        }

        [Fact]
        public void CommandLine_InputTakesTheFileThatFollowsIt()
        {
            StartedData data = new StartedData();
            // ReadCommandLine fills the StartedData it is given rather than returning a result.
            // The file name is the argument after /input, not the first argument "x".
            CommandLineManager.ReadCommandLine(Args("x", "/input", "list.xml"), data);
            Assert.Equal("list.xml", data.sdInputFileName);
            // Reading /input with a media list also sets the start source to OpenPMB.
            Assert.Equal(NewStartSource.OpenPMB, data.sdStartSource);
        }

        [Fact]
        public void ProjectHelper_TellsABDJProjectByItsDiscInformation()
        {
            // All files go into one fixed folder under the temp path, and CreateDirectory does
            // nothing if it already exists.
            string dir = Path.Combine(Path.GetTempPath(), "EditorStartTests");
            Directory.CreateDirectory(dir);
            string bdj = Path.Combine(dir, "bdj.ctde");
            string dvd = Path.Combine(dir, "dvd.ctde");
            string noType = Path.Combine(dir, "notype.ctde");
            string broken = Path.Combine(dir, "broken.ctde");
            File.WriteAllText(bdj, "<project><disc><discInformation type=\"BD-J\"/></disc></project>");
            File.WriteAllText(dvd, "<project><disc><discInformation type=\"DVD-Video\"/></disc></project>");
            // The first discInformation element here has no type attribute, and a BD-J one follows
            // it.
            File.WriteAllText(noType, "<project><discInformation/><discInformation type=\"BD-J\"/></project>");
            File.WriteAllText(broken, "<project><discInformation type=\"BD-J\">");

            Assert.True(ProjectHelper.IsBDJProjectFile(bdj));
            Assert.False(ProjectHelper.IsBDJProjectFile(dvd));
            // An element without a type ends the search as "not BD-J", even if a later one is.
            Assert.False(ProjectHelper.IsBDJProjectFile(noType));
            // Unparsable XML, a missing file and a null path all come back as false rather than
            // throwing.
            Assert.False(ProjectHelper.IsBDJProjectFile(broken));
            Assert.False(ProjectHelper.IsBDJProjectFile(Path.Combine(dir, "missing.ctde")));
            Assert.False(ProjectHelper.IsBDJProjectFile(null));
        }

        [Fact]
        public void ProjectNameManager_NumbersDefaultNamesAndMovesOnOnceOneIsSaved()
        {
            ProjectNameManager names = new ProjectNameManager();
            // The counter is kept beyond one manager, so it is reset first to start from 1
            // whatever earlier runs left.
            names.ResetProjetNamecounter();
            // The default name is "Untitled", then the counter zero-padded to four digits, then
            // .ctde. A counter of 1 gives Untitled0001.ctde.
            Assert.Equal("Untitled0001.ctde", names.GetDisPlayProjectName());

            // Saving under the default name moves the counter on, so the next new project gets
            // the next number.
            names.SettringProjectName(Path.Combine(Path.GetTempPath(), "Untitled0001.ctde"));
            // The counter moves on in SettingProjectNamecounter, with the counter start flag set
            // before it.
            names.SetIsCounterStart(true);
            names.SettingProjectNamecounter();
            // The project was saved as Untitled0001, so the counter goes from 1 to 2.
            // CurrentProjectName holds the name without folder or extension.
            Assert.Equal(2, names.ProjectNamecounter);
            Assert.Equal("Untitled0001", names.CurrentProjectName);

            ProjectNameManager next = new ProjectNameManager();
            // A new manager picks up 2, so the counter is stored outside the instance. The reset
            // after it puts it back to 1.
            Assert.Equal("Untitled0002.ctde", next.GetDisPlayProjectName());
            next.ResetProjetNamecounter();
        }

        [Fact]
        public void VMPFileAnalyzer_ReadsTheMaterialsOfAMovieStoryProject()
        {
            // The project as the movie story maker saves it before handing it over with /input.
            string dir = Path.Combine(Path.GetTempPath(), "EditorStartTests");
            Directory.CreateDirectory(dir);
            string vmp = Path.Combine(dir, "story.vmp");
            // The project uses an XML namespace and lists two materials under contents. One more
            // file is named only in the scene list.
            File.WriteAllText(vmp,
                "<project xmlns=\"http://xmlns.sony.net/pelvovan/vcm\" uuid=\"1\"><settings template=\"\"/>" +
                "<contents><material file=\"C:/m/a.jpg\" dateTime=\"\"/><material file=\"C:/m/b.mp4\" dateTime=\"\"/></contents>" +
                "<sceneList><scene file=\"C:/m/x.mp4\" begin=\"0\" duration=\"1\"/></sceneList></project>");
            string noContents = Path.Combine(dir, "empty.vmp");
            File.WriteAllText(noContents, "<project xmlns=\"http://xmlns.sony.net/pelvovan/vcm\"><settings/></project>");

            var materials = new System.Collections.Generic.Dictionary<string, VMPContentInfo>();
            Assert.True(new VMPFileAnalyzer().VMPFileParser(vmp, materials));
            // Only the two material elements become entries, keyed by their file attribute in the
            // order they appear. The file named in the scene list is not taken.
            Assert.Equal(new[] { "C:/m/a.jpg", "C:/m/b.mp4" }, materials.Keys);
            // A material with no manual 3D type leaves m_ManualSet3DType null.
            Assert.Null(materials["C:/m/a.jpg"].m_ManualSet3DType);

            var none = new System.Collections.Generic.Dictionary<string, VMPContentInfo>();
            // A project without a contents element gives false, and so does a file that does not
            // exist.
            Assert.False(new VMPFileAnalyzer().VMPFileParser(noContents, none));
            Assert.False(new VMPFileAnalyzer().VMPFileParser(Path.Combine(dir, "missing.vmp"), none));
        }

        [Fact]
        public void ProjectNameManager_KeepsTheCounterForAnOtherName()
        {
            ProjectNameManager names = new ProjectNameManager();
            names.ResetProjetNamecounter();
            names.SettringProjectName(Path.Combine(Path.GetTempPath(), "Holiday.ctde"));
            names.SetIsCounterStart(true);
            names.SettingProjectNamecounter();
            // Saving under a name that is not a default one leaves the counter at the 1 set by the
            // reset, and the saved name is what gets displayed.
            Assert.Equal(1, names.ProjectNamecounter);
            Assert.Equal("Holiday", names.GetDisPlayProjectName().Replace(".ctde", string.Empty));
        }
    }
}
