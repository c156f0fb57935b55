using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Bravenia.Logic;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Bravenia.UI.Base;
using Bravenia.Utility.StateManagerLogic;
using Temujin.Model;
using Xunit;

namespace Tests.ContentAdding
{
    // The add-file flow and the content edit windows work on the program's ContentsEditor; the
    // windows themselves are WPF and are not loaded here. Edits mark the shared StateManager.
    [Collection("StateManager")]
    public class AddFileRulesTests : System.IDisposable
    {
        private readonly ContentsModel m_model = new ContentsModel();
        private readonly ContentsEditor m_editor = new ContentsEditor();
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "ContentAdding" + System.Guid.NewGuid().ToString("N"));

        public AddFileRulesTests()
        {
            m_editor.SetContentsModel(m_model);
            m_editor.SetIUndoRedo(new UndoRedo());
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
            StateManager.GetStateManagerInstance().Dispose();
        }

        // A window following the add, as the main window and its progress dialog register.
        private class AddWatcher : MediaFileAddInfo, ProgressInfo
        {
            public readonly List<int> Handled = new List<int>();
            public Collection<ErrorInfo> Errors;
            public int Ends;

            public void HandledFileNum(int number)
            {
                Handled.Add(number);
            }

            public void SourceAddErrorInfo(Collection<ErrorInfo> info)
            {
                Errors = info;
            }

            public void FinishedAddingFile()
            {
                Ends++;
            }
        }

        private string NewFile(string name)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllBytes(path, new byte[] { 1 });
            return path;
        }

        // E12: files dropped on a playlist; a file that is gone is refused under the code that the
        // add error message reads (OF_FILE_NOT_EXISTS), and the others are added.
        [Fact]
        public void AMissingFileIsRefusedUnderTheCodeTheErrorMessageReads()
        {
            PlaylistData playlist = m_editor.CreatePlaylist(FileType.StillMap, null, false);
            ArrayList files = new ArrayList { NewFile("a.jpg"), Path.Combine(m_dir, "gone.jpg") };
            SourceAddError error = SourceAddError.None;

            m_editor.DragDropAdd(files, playlist, ref error);

            Assert.Equal(SourceAddError.OF_FILE_NOT_EXISTS, error);
            Assert.Single(playlist.ContentsData);
            Assert.Equal(FileType.Picture, playlist.ContentsData[0].Type);
            Assert.Single(m_editor.GetTrayBindingData());
        }

        // E12: the add tells its windows each file it handled (the progress dialog adds them up),
        // its errors with their files, and its end once.
        [Fact]
        public void TheAddTellsItsWindowsEachFileItsErrorsAndItsEnd()
        {
            AddWatcher watcher = new AddWatcher();
            m_editor.SetFileAddInfoIf(watcher);
            m_editor.AttachProgressObj(watcher);
            string gone = Path.Combine(m_dir, "gone.jpg");
            SourceAddError error = SourceAddError.None;

            m_editor.AddMediaSource(new ArrayList { NewFile("a.jpg"), gone, NewFile("b.jpg") }, null, false, false, ref error);

            Assert.Equal(new[] { 1, 1, 1 }, watcher.Handled);
            ErrorInfo missing = Assert.Single(watcher.Errors);
            Assert.Equal(SourceAddError.SAD_OPEN_FILE_NOT_FOUND, missing.Error);
            Assert.Equal(gone, Assert.Single(missing.RelateFiles));
            Assert.Equal(1, watcher.Ends);
        }

        // E12: a file of a kind the editor does not take, sent along with pictures, is refused
        // under the error the windows report.
        [Fact]
        public void AnUnsupportedFileIsRefusedBesideSupportedOnes()
        {
            PlaylistData playlist = m_editor.CreatePlaylist(FileType.StillMap, null, false);
            SourceAddError error = SourceAddError.None;

            m_editor.AddMediaSource(new ArrayList { NewFile("c.jpg"), NewFile("d.jpg"), NewFile("notes.txt") }, playlist, false, false, ref error);

            Assert.Equal(SourceAddError.UNSUPPORTED_FILE, error);
            Assert.Equal(new[] { "c.jpg", "d.jpg" }, new[] { playlist.ContentsData[0].FileName, playlist.ContentsData[1].FileName });
            Assert.Equal(2, m_editor.GetTrayBindingData().Count);
        }

        // E12: File > Import: the importer's output, read as importProcess_Exited reads it
        // (XmlFileReader.GetFileList), puts its files in the tray and makes its playlist of them.
        [Fact]
        public void TheImportersFilesGoToTheTrayAndItsPlaylistIsMade()
        {
            string[] files = { NewFile("a.jpg"), NewFile("b.png"), NewFile("c.mpg") };
            string output = Path.Combine(m_dir, "ImportedFiles.txt");
            File.WriteAllText(output, "<import><contents>" + string.Concat(files.Select(file => "<content sourcePath=\"" + file +
                "\"><metadata groupGuid=\"g1\"/></content>")) + "</contents><sceneList type=\"movieAndImage\" name=\"Trip\"><content sourcePath=\"" +
                files[2] + "\"/><content sourcePath=\"" + files[0] + "\"/></sceneList></import>");
            SourceAddError error = SourceAddError.None;

            m_editor.AddMediaSource(new XmlFileReader().GetFileList(output), null, true, false, ref error);

            Assert.Equal(SourceAddError.None, error);
            Assert.Equal(3, m_editor.GetTrayBindingData().Count);
            PlaylistData playlist = Assert.Single(m_editor.GetUIBindingData(FileType.MovieAndImage));
            Assert.Equal("Trip", playlist.Name);
            Assert.Equal(new[] { "c.mpg", "a.jpg" }, playlist.ContentsData.Select(file => file.FileName));
        }

        // E15: added .gif files wait for conversion; as the conversion leaves their paths, one
        // intermediate file takes its source's place in the playlist, and one not made leaves it.
        [Fact]
        public void AnAddedGifIsTakenBackAsItsIntermediateFile()
        {
            PlaylistData playlist = m_editor.CreatePlaylist(FileType.StillMap, null, false);
            string gif = NewFile("b.gif");
            SourceAddError error = SourceAddError.None;

            ArrayList waiting = m_editor.AddMediaSource(new ArrayList { NewFile("a.jpg"), gif, NewFile("c.gif") }, playlist, false, false, ref error);
            Assert.Equal(SourceAddError.NeedConvertMid, error);
            Assert.Equal(new ArrayList { gif, Path.Combine(m_dir, "c.gif") }, waiting);

            waiting[0] = NewFile("b_mid.gif");
            waiting[1] = string.Empty;
            m_editor.AddConvertedMediaSource(waiting, playlist);

            Assert.Equal(2, playlist.ContentsData.Count);
            Assert.Equal("b_mid.gif", playlist.ContentsData[1].FileName);
            Assert.Equal(gif, playlist.ContentsData[1].PreConvertedPath);
            Assert.Equal(2, m_editor.GetTrayBindingData().Count);
        }

        // E11: contents cut from one playlist (the windows keep them in an ArrayList) are pasted
        // into another and leave the first.
        [Fact]
        public void CutContentsPastedIntoAnotherPlaylistLeaveTheFirst()
        {
            PlaylistData from = m_editor.CreatePlaylist(FileType.VideoData, null, false);
            PlaylistData to = m_editor.CreatePlaylist(FileType.VideoData, null, false);
            SourceAddError error = SourceAddError.None;
            m_editor.AddMediaSource(new ArrayList { NewFile("a.mpg"), NewFile("b.mpg") }, from, false, false, ref error);
            ArrayList cut = new ArrayList { from.ContentsData[0] };

            int pasted = m_editor.CutPasteContents(cut, from, to);

            Assert.Equal(1, pasted);
            Assert.Single(from.ContentsData);
            Assert.Equal("a.mpg", to.ContentsData[0].FileName);
        }
    }
}
