using Bravenia.Logic;
using Bravenia.Model;
using Bravenia.Utility.StateManagerLogic;
using Temujin.Model;
using Xunit;

namespace Tests.DiscPreview
{
    /// <summary>
    /// The inline title edit of the disc menu preview (TitleEditCommandProcesser) as far as it runs
    /// without WPF: the kind of the edited item that the contents editor tells picks the edit's
    /// path, and the rename is applied, or refused so that the old title is put back.
    /// </summary>
    [Collection("StateManager")]
    public class PreviewTitleEditTests : System.IDisposable
    {
        private readonly ContentsEditor m_editor = new ContentsEditor();

        public PreviewTitleEditTests()
        {
            m_editor.SetContentsModel(new ContentsModel());
            m_editor.SetIUndoRedo(new UndoRedo());
        }

        public void Dispose()
        {
            StateManager.GetStateManagerInstance().Dispose();
        }

        [Fact]
        public void PlaylistTitleEditIsAppliedAndADuplicateNameIsRefused()
        {
            PlaylistData trip = m_editor.CreatePlaylist(FileType.VIDEO, "Trip", false);
            PlaylistData beach = m_editor.CreatePlaylist(FileType.VIDEO, "Beach", false);
            FileType kind;

            Assert.True(m_editor.GetItemTypeById(trip.PlaylistID, out kind));
            Assert.Equal(FileType.ASPECT_VFILTER, kind);
            Assert.True(m_editor.RenamePlaylistByID(trip.PlaylistID, "Holiday", out kind));
            Assert.Equal("Holiday", trip.Name);

            Assert.False(m_editor.RenamePlaylistByID(trip.PlaylistID, "Beach", out kind));
            Assert.Equal("Holiday", trip.Name);
            Assert.Equal("Beach", beach.Name);
        }
    }
}
