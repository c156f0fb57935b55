/*
 * Tests for shared services: string lookup, the project save dialog's result handling, the XML
 * trace log file, registry round trips and the state manager's change flags. The save dialog test
 * calls a private method through reflection with a hand-built native structure, so no dialog is
 * shown. The trace log tests share the singleton log and its file and delete that file first, and
 * the state manager test ends by disposing the shared instance.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;
using VistaFileOpenDialog;
using Xunit;

namespace Tests.Utility
{
    // E27: strings, file dialogs, trace log, registry and state (parts 005, 013 and 015).
    [Collection("StateManager")]
    public class SharedServicesTests
    {
        [Fact]
        public void StringLoaderReadsTheShippedTable()
        {
            // The expected text is the ID itself, and an unknown ID gives null rather than
            // throwing.
            Assert.Equal("DISC_COMMON_PROGRAM_NAME", new StringLoader().GetString("DISC_COMMON_PROGRAM_NAME"));
            Assert.Null(new StringLoader().GetString("NO_SUCH_STRING_ID"));
        }

        /// <summary>
        /// Matches the private SaveFileResult signature so it can be bound and called directly with
        /// a pointer to the structure.
        /// </summary>
        private unsafe delegate IList SaveFileResult(tagOFNW* result);

        [Fact]
        public unsafe void ProjectSaveDialogGivesAPlainNameTheProjectExtension()
        {
            ISaveFileDialog dialog = OpenFileDialogManager.GetProjectFileSaveDialog(IntPtr.Zero, Path.GetTempPath());
            Assert.NotNull(dialog.Title);
            // 005 finds the extension in the filter text that the save dialog hands back.
            string filter = (string)dialog.GetType().GetProperty("Filter").GetValue(dialog) + "\0\0";
            // Left without an extension so the method has to add one from the filter.
            string name = Path.Combine(Path.GetTempPath(), "proj");
            // Pinning keeps both pointers valid while the structure holds them.
            fixed (char* pFilter = filter)
            fixed (char* pFile = name)
            {
                // The filter index counts from 1, so 1 picks the first filter; the offset marks
                // where the four-character "proj" starts, e.g. 5 in "/tmp/proj".
                tagOFNW ofn = new tagOFNW { lpstrFilter = pFilter, lpstrFile = pFile, nFilterIndex = 1, nFileOffset = (ushort)(name.Length - 4) };
                MethodInfo method = typeof(VistaFileDialgEx).GetMethod("SaveFileResult", BindingFlags.NonPublic | BindingFlags.Instance);
                SaveFileResult saveFileResult = (SaveFileResult)Delegate.CreateDelegate(typeof(SaveFileResult), VistaFileDialgEx.GetInstance(), method);
                Assert.Equal(name + ".ctde", saveFileResult(&ofn)[0]);
            }
        }

        [Fact]
        public void FileTraceLogAppendsNumberedTraces()
        {
            FileTraceLog log = FileTraceLog.TraceLogFile;
            // Deleting the file first lets the counts and ids below start from an empty log.
            File.Delete(log.LogFileName);
            log.WriteLog("first {0}", 1);
            log.WriteLog("second");

            XmlDocument doc = new XmlDocument();
            doc.Load(log.LogFileName);
            XmlNodeList traces = doc.DocumentElement.SelectNodes("Trace");
            Assert.Equal(2, traces.Count);
            Assert.Equal("first 1", traces[0].FirstChild.Value);
            // "first {0}" with 1 became "first 1", and the second entry is numbered 2, so ids
            // count from 1 in a new file.
            Assert.Equal("2", traces[1].Attributes["id"].Value);
        }

        [Fact]
        public void FileTraceLogKeepsTheEntriesOfAnEarlierRun()
        {
            FileTraceLog log = FileTraceLog.TraceLogFile;
            File.Delete(log.LogFileName);
            log.WriteLog("earlier run");
            // A separate instance writing to the same file must append after the earlier entry,
            // not replace it.
            new FileTraceLog().WriteLog("this run");

            XmlDocument doc = new XmlDocument();
            doc.Load(log.LogFileName);
            XmlNodeList traces = doc.DocumentElement.SelectNodes("Trace");
            Assert.Equal(2, traces.Count);
            Assert.Equal("earlier run", traces[0].FirstChild.Value);
        }

        [Fact]
        public void FileTraceLogGoesOnAfterAMessageItCannotSave()
        {
            FileTraceLog log = FileTraceLog.TraceLogFile;
            File.Delete(log.LogFileName);
            // The write may throw ArgumentException; the test only needs the log to stay loadable
            // and accept the next write.
            try
            {
                log.WriteLog("copy -- done");
            }
            catch (ArgumentException)
            {
            }
            log.WriteLog("next");

            XmlDocument doc = new XmlDocument();
            doc.Load(log.LogFileName);
            XmlNodeList traces = doc.DocumentElement.SelectNodes("Trace");
            Assert.Equal("next", traces[traces.Count - 1].FirstChild.Value);
        }

        [Fact]
        public void TraceLogWritesAnExceptionThatWasNeverThrown()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Log/>");
            // An exception that was never thrown has no stack trace, and the node must still carry
            // its message.
            XmlNode node = new TraceLogExceptionArgument(new InvalidOperationException("not thrown"), "memo").CreateNode(doc);
            Assert.Equal("not thrown", node.SelectSingleNode("ErrorSource/Message").InnerText);
        }

        [Fact]
        public void RegistryEditorReadsBackWhatItWrote()
        {
            RegistryEditor editor = new RegistryEditor();
            // A GUID suffix keeps each run clear of values left in the registry by earlier runs.
            string name = "TestValue" + Guid.NewGuid().ToString("N");
            Assert.True(editor.WriteValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.UI_MainWindow, name, 5));
            Assert.True(editor.WriteValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.UI_MainWindow, name + "s", "text"));

            // The integer written as 5 reads back as the string "5".
            Assert.Equal("5", editor.ReadValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.UI_MainWindow, name));
            Assert.Equal("text", editor.ReadValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.UI_MainWindow, name + "s"));
            // A name never written under this module reads as an empty string, not null.
            Assert.Equal(string.Empty, editor.ReadValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.UI_ListPlay, name));
        }

        [Fact]
        public void StateManagerChangeFlagsCascadeDownward()
        {
            StateManager state = StateManager.GetStateManagerInstance();
            // Setting preview change raises project data change but leaves project change false.
            state.SetProjectDataChange(false);
            state.SetPreviewChange(true);
            Assert.False(state.GetProjectChange());
            Assert.True(state.GetProjectDataChange());

            state.SetProjectChange(true);
            // Clearing project change does not clear the preview change set earlier.
            state.SetProjectChange(false);
            Assert.False(state.GetProjectChange());
            Assert.True(state.GePreviewChange());

            state.SetDiscType(DISCENUM.DISC_FORMAT_BDJ);
            Assert.Equal(DISCENUM.DISC_FORMAT_BDJ, state.GetDiscType());
            // After disposal, the instance obtained again reports no disc type, so earlier state
            // does not carry over.
            state.Dispose();
            Assert.Null(StateManager.GetStateManagerInstance().GetDiscType());
        }
    }
}
