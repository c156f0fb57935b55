using System.Collections;
using System.IO;
using Bravenia.Logic;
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
