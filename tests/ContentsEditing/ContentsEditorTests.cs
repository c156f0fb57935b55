/*
 * Checks the editor's undo and redo of picture rotation, taken-time sorting and event clustering,
 * the limit on the history and what empties it, and playlist renaming. Each test wires one editor
 * to its own model and UndoRedo, edits through the editor and drives undo and redo through that
 * same UndoRedo. PlaylistOf fills playlists with in-memory file properties that carry only a kind
 * and a taken time, so no files are needed. Undo returns how many edits are left to undo, and Do
 * redoes.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Bravenia.Logic;
using Bravenia.Model;
using Bravenia.Utility.StateManagerLogic;
using Temujin.Model;
using Xunit;

namespace Tests.ContentsEditing
{
    // Every edit marks the project changed on the shared StateManager, which the Utility tests
    // read: they run one after the other, and each test here ends with a fresh StateManager.
    [Collection("StateManager")]
    public class ContentsEditorTests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty model and
        /// history.
        /// </summary>
        private readonly ContentsModel m_model = new ContentsModel();
        private readonly UndoRedo m_undoRedo = new UndoRedo();
        private readonly ContentsEditor m_editor = new ContentsEditor();

        public ContentsEditorTests()
        {
            m_editor.SetContentsModel(m_model);
            m_editor.SetIUndoRedo(m_undoRedo);
        }

        public void Dispose()
        {
            StateManager.GetStateManagerInstance().Dispose();
        }

        /// <summary>
        /// Makes a playlist named "List" and adds one property per taken time, in the order given;
        /// the clustering test expects that name back after its undo.
        /// </summary>
        private PlaylistData PlaylistOf(FileType type, params string[] takenTimes)
        {
            PlaylistData playlist = m_editor.CreatePlaylist(type, "List", false);
            ArrayList files = new ArrayList();
            foreach (string taken in takenTimes)
            {
                MediaFileProperty prop = new MediaFileProperty();
                prop.Type = type;
                prop.TakenTime = taken;
                files.Add(prop);
            }
            SourceAddError error = SourceAddError.None;
            m_editor.AddMediaSource(files, playlist, false, false, ref error);
            return playlist;
        }

        [Fact]
        public void RotateIsUndoneAndRedone()
        {
            PlaylistData playlist = PlaylistOf(FileType.IMAGE, "2020/01/01 10:00:00");
            MediaFileProperty picture = playlist.ContentsData[0];

            Assert.True(m_editor.PictureRotate(new ArrayList { picture }, 90));
            Assert.Equal(90, picture.Direction);

            // With one edit in the history, Undo returns 0 edits left; GetCmdType still names the
            // rotation after it is undone.
            Assert.Equal(0, m_undoRedo.Undo());
            Assert.Equal(0, picture.Direction);
            Assert.Equal(UndoRedoType.PictureRotate, m_undoRedo.GetCmdType());

            m_undoRedo.Do();
            Assert.Equal(90, picture.Direction);
        }

        [Fact]
        public void AutoSortIsUndoneAndRedone()
        {
            // Taken times go in as March, January, February, so the sort moves every item and the
            // undo must give back this exact order.
            PlaylistData playlist = PlaylistOf(FileType.IMAGE,
                "2020/03/01 10:00:00", "2020/01/01 10:00:00", "2020/02/01 10:00:00");
            MediaFileProperty march = playlist.ContentsData[0];
            MediaFileProperty january = playlist.ContentsData[1];
            MediaFileProperty february = playlist.ContentsData[2];

            m_editor.PlaylistContentsAutoSort(playlist, SortType.TakenTime);
            Assert.Equal(new[] { january, february, march }, playlist.ContentsData);

            m_undoRedo.Undo();
            Assert.Equal(new[] { march, january, february }, playlist.ContentsData);
            Assert.Equal(UndoRedoType.AutoSort, m_undoRedo.GetCmdType());

            m_undoRedo.Do();
            Assert.Equal(new[] { january, february, march }, playlist.ContentsData);
        }

        [Fact]
        public void HistoryKeepsOnlyTheLevelPlusOneNewestEdits()
        {
            MediaFileProperty picture = PlaylistOf(FileType.IMAGE, "2020/01/01 10:00:00").ContentsData[0];
            // With 2 undo levels the history keeps 3 edits: the first of the 4 rotations drops
            // out, and the three undos below report 2, 1 and 0 left.
            m_undoRedo.SetUndoLevels(2);
            for (int i = 0; i < 4; i++)
            {
                m_editor.PictureRotate(new ArrayList { picture }, 90);
            }

            Assert.Equal(2, m_undoRedo.Undo());
            Assert.Equal(1, m_undoRedo.Undo());
            Assert.Equal(0, m_undoRedo.Undo());
            Assert.Equal(90, picture.Direction);

            // The first rotation fell out of the history: nothing is left to undo.
            Assert.Equal(0, m_undoRedo.Undo());
            Assert.Equal(90, picture.Direction);
        }

        [Fact]
        public void NewEditAfterUndoDropsTheRedo()
        {
            MediaFileProperty picture = PlaylistOf(FileType.IMAGE, "2020/01/01 10:00:00").ContentsData[0];
            m_editor.PictureRotate(new ArrayList { picture }, 90);
            m_editor.PictureRotate(new ArrayList { picture }, 90);
            m_undoRedo.Undo();
            // The undo left Direction at 90; rotating by -90 brings it to 0 and drops the undone
            // rotation, so the Do below returns 0 and changes nothing.
            m_editor.PictureRotate(new ArrayList { picture }, -90);
            Assert.Equal(0, picture.Direction);

            Assert.Equal(0, m_undoRedo.Do());
            Assert.Equal(0, picture.Direction);

            // Undo goes back through the -90 rotation to 90, then through the first rotation to 0.
            m_undoRedo.Undo();
            Assert.Equal(90, picture.Direction);
            m_undoRedo.Undo();
            Assert.Equal(0, picture.Direction);
        }

        [Fact]
        public void PlaylistEditClearsTheHistory()
        {
            MediaFileProperty picture = PlaylistOf(FileType.IMAGE, "2020/01/01 10:00:00").ContentsData[0];
            m_editor.PictureRotate(new ArrayList { picture }, 90);
            // Making a playlist empties the history, so the undo below leaves the rotation in
            // place.
            m_editor.CreatePlaylist(FileType.IMAGE, "Other", false);

            m_undoRedo.Undo();
            Assert.Equal(90, picture.Direction);
        }

        [Fact]
        public void EventClusteringIsUndoneToThePlaylistsBefore()
        {
            // Taken times are May 2 morning, May 1 evening and May 2 evening; clustering splits
            // them by day into a playlist named "2020/05/01" with one picture and one with the two
            // May 2 pictures.
            PlaylistData playlist = PlaylistOf(FileType.IMAGE,
                "2020/05/02 09:00:00", "2020/05/01 18:00:00", "2020/05/02 20:00:00");

            Assert.Equal(EvcOpeError.NoError, m_editor.EventClustering(playlist, FileType.IMAGE));
            ObservableCollection<PlaylistData> clustered = m_editor.GetUIBindingData(FileType.IMAGE);
            Assert.Equal(2, clustered.Count);
            Assert.Equal("2020/05/01", clustered[0].Name);
            Assert.Single(clustered[0].ContentsData);
            Assert.Equal(2, clustered[1].ContentsData.Count);
            // ContentsData[1] is the May 1 picture; its one icon names the clustered playlist, and
            // after the undo it names "List" again.
            Assert.Equal("2020/05/01", Assert.Single(playlist.ContentsData[1].PlayListIcons).PlaylistName);

            m_undoRedo.Undo();
            ObservableCollection<PlaylistData> restored = m_editor.GetUIBindingData(FileType.IMAGE);
            Assert.Same(playlist, Assert.Single(restored));
            Assert.Equal(3, playlist.ContentsData.Count);
            Assert.Equal("List", Assert.Single(playlist.ContentsData[1].PlayListIcons).PlaylistName);
        }

        [Fact]
        public void RenameToANameOfTheSameKindIsRefused()
        {
            m_editor.CreatePlaylist(FileType.IMAGE, "Summer", false);
            PlaylistData other = m_editor.CreatePlaylist(FileType.IMAGE, "Winter", false);
            PlaylistData movie = m_editor.CreatePlaylist(FileType.VIDEO, "Autumn", false);

            // A name held by another playlist of the same kind, matched here without regard to
            // case, returns 2 and keeps the old name; one held only by another kind returns 1 and
            // renames.
            Assert.Equal(2, m_editor.RenamePlaylist(other, "summer"));
            Assert.Equal("Winter", other.Name);
            Assert.Equal(1, m_editor.RenamePlaylist(movie, "Summer"));
            Assert.Equal("Summer", movie.Name);
        }
    }
}
