using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using ASProxy;
using Bravenia.Logic.DiscPreview;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Bravenia.Utility;
using Temujin.Model;
using Xunit;

namespace Tests.DiscPreview
{
    public class DiscPreviewTreeTests : IDisposable
    {
        private readonly string m_dir;
        private readonly ProjectManager m_manager = new ProjectManager();
        private readonly DiscPreviewManager m_preview;

        public DiscPreviewTreeTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "discpreview-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            AuthoringServerProxy server = new AuthoringServerProxy(Path.Combine(m_dir, "none.xml"));
            server.SetWorkFolder(m_dir);
            m_preview = new DiscPreviewManager(m_manager);
            m_preview.SetAuthoringServerInterface(server);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string File(string name)
        {
            string path = Path.Combine(m_dir, name);
            System.IO.File.WriteAllBytes(path, new byte[] { 0 });
            return path;
        }

        /// <summary>A DVD project: playlist "Trip" (two movies) and playlist "Photos" (one picture).</summary>
        private void TwoPlaylists()
        {
            ContentsModel contents = m_manager.GetContentsModel();
            SourceAddError error = SourceAddError.None;
            contents.AddMediaSource(new ArrayList { File("a.mpg"), File("b.mpg"), File("c.jpg") }, null, false, false, ref error);
            Collection<MediaFileProperty> tray = contents.GetTrayBindingData();
            PlaylistData trip = contents.CreatePlaylist(FileType.VIDEO, "Trip", false);
            contents.AddMediaFile(new ArrayList { tray[0].ID, tray[1].ID }, trip, false);
            PlaylistData photos = contents.CreatePlaylist(FileType.PICTURE, "Photos", false);
            contents.AddMediaFile(new ArrayList { tray[2].ID }, photos, false);
            m_manager.GetDiscModel().GetDiscFormat().SetDiscFormat(DISC_FORMAT.DVD);
            m_manager.GetDiscModel().SetDiscTitle("Holiday");
        }

        [Fact]
        public void PreviewTreeHoldsTheTopMenuWithOneFolderForEachPlaylist()
        {
            TwoPlaylists();
            uint errCode = 0;
            DiscPreviewErrorType errType = DiscPreviewErrorType.SystemError;

            Assert.True(m_preview.StartPreviewReady(ref errCode, ref errType));
            DiscPreviewTreeData tree = m_preview.GetDiscPreviewTreeData();

            DiscPreviewMenuFolder top = Assert.Single(tree.RootMenu.MenuFolderList);
            Assert.Equal("TopMenu", top.MenuFolderType);
            Assert.Equal("Holiday", top.MenuFolderCaption);
            DiscPreviewMenuFolder playlists = Assert.Single(top.MenuFolderList);
            Assert.Equal("PlayLists", playlists.MenuFolderType);
            Assert.Equal(new[] { "Trip", "Photos" }, new[] { playlists.MenuFolderList[0].MenuFolderCaption, playlists.MenuFolderList[1].MenuFolderCaption });
            Assert.All(playlists.MenuFolderList, p => Assert.Equal("PlayList", p.MenuFolderType));
            Assert.True(playlists.MenuFolderList[0].SelectTable);
        }

        [Fact]
        public void PlaylistFolderPlaysItsOwnContentsAndAPictureListPlaysAsSlideshow()
        {
            TwoPlaylists();
            uint errCode = 0;
            DiscPreviewErrorType errType = DiscPreviewErrorType.SystemError;
            Assert.True(m_preview.StartPreviewReady(ref errCode, ref errType));
            Collection<DiscPreviewMenuFolder> playlists = m_preview.GetDiscPreviewTreeData().RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList;
            string image = null;
            Parts parts = new Parts();

            ObservableCollection<DiscPreviewSubOption> trip = m_preview.GetCurrentNodeInfo((uint)playlists[0].MenuFolderID, ref image, ref errCode, ref errType, ref parts, DISCTYPE.BD_ROM);
            ObservableCollection<DiscPreviewSubOption> photos = m_preview.GetCurrentNodeInfo((uint)playlists[1].MenuFolderID, ref image, ref errCode, ref errType, ref parts, DISCTYPE.BD_ROM);

            DiscPreviewCommand playTrip = Assert.Single(Assert.Single(trip).CommandList);
            Assert.Equal("PlaybackAll", playTrip.CommandType);
            Bravenia.Logic.DiscPreview.PlayContents tripContents = Assert.Single(playTrip.PlayContentsList);
            Assert.Equal(2, tripContents.Count);
            Assert.Equal(new[] { Path.Combine(m_dir, "a.mpg"), Path.Combine(m_dir, "b.mpg") },
                new[] { tripContents.ContentDef[0].SourcePath, tripContents.ContentDef[1].SourcePath });
            Assert.IsType<PartsContenDefMovie>(tripContents.ContentDef[0]);
            DiscPreviewCommand playPhotos = Assert.Single(Assert.Single(photos).CommandList);
            Assert.Equal("PlaybackSlideShow", playPhotos.CommandType);
            Assert.Equal(5000, playPhotos.SliderShowInfo.PlayTime);
            Assert.IsType<PartsContenDefStill>(Assert.Single(Assert.Single(playPhotos.PlayContentsList).ContentDef));
            Assert.Equal(string.Empty, image);
        }

        [Fact]
        public void PreviewWithoutAnAuthoringServerIsAConnectError()
        {
            TwoPlaylists();
            DiscPreviewManager preview = new DiscPreviewManager(m_manager);
            uint errCode = 0;
            DiscPreviewErrorType errType = DiscPreviewErrorType.NoError;

            Assert.False(preview.StartPreviewReady(ref errCode, ref errType));
            Assert.Equal(DiscPreviewErrorType.ConnectError, errType);
        }
    }
}
