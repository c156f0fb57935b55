/*
 * Builds a DVD project with two playlists and checks the tree the preview manager makes from it.
 * The tree runs from RootMenu to TopMenu to PlayLists, with one PlayList folder per playlist. The
 * tests also check the commands and the button layout that GetCurrentNodeInfo returns for a
 * folder. StartPreviewReady has to succeed before the tree or any node is queried, and it needs an
 * authoring server set on the manager. The last test checks that the single work-thread controller
 * runs every queued work item even when many pile up behind a long one.
 */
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
            // The server is given a catalog path that is never created; the preview only needs its
            // work folder, set to the test folder.
            AuthoringServerProxy server = new AuthoringServerProxy(Path.Combine(m_dir, "none.xml"));
            server.SetWorkFolder(m_dir);
            m_preview = new DiscPreviewManager(m_manager);
            m_preview.SetAuthoringServerInterface(server);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Writes a one-byte file and returns its path. The name hides System.IO.File inside this
        /// class, so the write uses the full name.
        /// </summary>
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
            // Tray indices follow the order added: 0 is a.mpg, 1 is b.mpg, 2 is c.jpg.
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

            // Builds the tree; errCode and errType are set only on failure and are ignored here.
            Assert.True(m_preview.StartPreviewReady(ref errCode, ref errType));
            DiscPreviewTreeData tree = m_preview.GetDiscPreviewTreeData();

            DiscPreviewMenuFolder top = Assert.Single(tree.RootMenu.MenuFolderList);
            Assert.Equal("TopMenu", top.MenuFolderType);
            Assert.Equal("Holiday", top.MenuFolderCaption);
            DiscPreviewMenuFolder playlists = Assert.Single(top.MenuFolderList);
            Assert.Equal("PlayLists", playlists.MenuFolderType);
            Assert.Equal(new[] { "Trip", "Photos" }, new[] { playlists.MenuFolderList[0].MenuFolderCaption, playlists.MenuFolderList[1].MenuFolderCaption });
            Assert.All(playlists.MenuFolderList, p => Assert.Equal("PlayList", p.MenuFolderType));
            // The first playlist folder is the one marked as selected.
            Assert.True(playlists.MenuFolderList[0].SelectTable);
        }

        [Fact]
        public void PlaylistFolderPlaysItsOwnContentsAndAPictureListPlaysAsSlideshow()
        {
            TwoPlaylists();
            uint errCode = 0;
            DiscPreviewErrorType errType = DiscPreviewErrorType.SystemError;
            Assert.True(m_preview.StartPreviewReady(ref errCode, ref errType));
            // RootMenu, then TopMenu, then PlayLists, then the two PlayList folders, in playlist
            // order.
            Collection<DiscPreviewMenuFolder> playlists = m_preview.GetDiscPreviewTreeData().RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList;
            string image = null;
            Parts parts = new Parts();

            // A folder is queried by its ID; the image path and parts are filled through the ref
            // arguments.
            ObservableCollection<DiscPreviewSubOption> trip = m_preview.GetCurrentNodeInfo((uint)playlists[0].MenuFolderID, ref image, ref errCode, ref errType, ref parts, DISCTYPE.BD_ROM);
            ObservableCollection<DiscPreviewSubOption> photos = m_preview.GetCurrentNodeInfo((uint)playlists[1].MenuFolderID, ref image, ref errCode, ref errType, ref parts, DISCTYPE.BD_ROM);

            DiscPreviewCommand playTrip = Assert.Single(Assert.Single(trip).CommandList);
            Assert.Equal("PlaybackAll", playTrip.CommandType);
            Bravenia.Logic.DiscPreview.PlayContents tripContents = Assert.Single(playTrip.PlayContentsList);
            // One play entry holding both movies of Trip, in playlist order.
            Assert.Equal(2, tripContents.Count);
            Assert.Equal(new[] { Path.Combine(m_dir, "a.mpg"), Path.Combine(m_dir, "b.mpg") },
                new[] { tripContents.ContentDef[0].SourcePath, tripContents.ContentDef[1].SourcePath });
            Assert.IsType<PartsContenDefMovie>(tripContents.ContentDef[0]);
            DiscPreviewCommand playPhotos = Assert.Single(Assert.Single(photos).CommandList);
            Assert.Equal("PlaybackSlideShow", playPhotos.CommandType);
            // A slideshow play entry carries a play time of 5000.
            Assert.Equal(5000, playPhotos.SliderShowInfo.PlayTime);
            Assert.IsType<PartsContenDefStill>(Assert.Single(Assert.Single(playPhotos.PlayContentsList).ContentDef));
            Assert.NotEmpty(image);
        }

        [Fact]
        public void TopMenuButtonsAreTheDiscTitleAndEachPlaylistsTitleLinkAndPlayWithTheMoviesThumbnail()
        {
            TwoPlaylists();
            Collection<PlaylistData> lists = new Collection<PlaylistData>();
            m_manager.GetContentsModel().GetPlaylistData(lists);
            // A chapter with ID 7, marked cut, on Trip's first movie; it must come back as the
            // target of the thumbnail edit command.
            Bravenia.Model.Chapter scene = new Bravenia.Model.Chapter { ID = 7, CutState = true, EndPosition = 100 };
            lists[0].ContentsData[0].AddChapter(new Collection<Bravenia.Model.Chapter> { scene });
            uint errCode = 0;
            DiscPreviewErrorType errType = DiscPreviewErrorType.SystemError;
            Assert.True(m_preview.StartPreviewReady(ref errCode, ref errType));
            DiscPreviewMenuFolder top = m_preview.GetDiscPreviewTreeData().RootMenu.MenuFolderList[0];
            string image = null;
            Parts parts = new Parts();

            // Querying the top menu fills parts with its button layout; the top menu itself
            // carries no play command.
            m_preview.GetCurrentNodeInfo((uint)top.MenuFolderID, ref image, ref errCode, ref errType, ref parts, DISCTYPE.DISC_TYPE_NONE);

            Assert.Null(parts.commandData.playCommand);
            Assert.Equal(480, parts.rect.bottom);
            // Parts in order: 0 is the disc title edit, 1 is Trip's title, 2 links to Trip's
            // folder, 3 plays Trip with a thumbnail child, 4 is Photos' title and 6 plays Photos
            // as a slideshow.
            Assert.Equal(7, parts.partsList.Count);
            Assert.True(parts.partsList[0].commandData.discTitleEditCommand.enable);
            TitleEditCommand tripTitle = parts.partsList[1].commandData.titleEditCommand;
            Assert.Equal("Trip", tripTitle.currentValue);
            Assert.Equal(top.MenuFolderList[0].MenuFolderList[0].MenuFolderID, parts.partsList[2].commandData.transitCommand.linkedMenuFolderID);
            PlayCommand playTrip = parts.partsList[3].commandData.playCommand;
            Assert.Equal("PlaybackAll", playTrip.type);
            // The second content of Trip's play entry is b.mpg.
            Assert.Equal(Path.Combine(m_dir, "b.mpg"), playTrip.playContents[0].partsContenDef[1].SourcePath);
            ThumbnailEditCommand thumbnail = Assert.Single(parts.partsList[3].partsList).commandData.thumbnailEditCommand;
            Bravenia.Model.Chapter edited;
            m_manager.GetContentsModel().GetChapterByID(playTrip.playContents[0].playlistId, thumbnail.matchingId, out edited);
            // The thumbnail's matching ID, looked up in Trip, resolves to the chapter object added
            // above.
            Assert.Same(scene, edited);
            Assert.Equal("Photos", parts.partsList[4].commandData.titleEditCommand.currentValue);
            Assert.Equal("PlaybackSlideShow", parts.partsList[6].commandData.playCommand.type);
            Assert.Null(parts.partsList[6].partsList);
            // Buttons are stacked: the disc title's bottom edge is where Trip's title starts.
            Assert.Equal(parts.partsList[0].rect.bottom, parts.partsList[1].rect.top);
            FileType kind;
            // The title command's matching ID is the playlist ID, so renaming through it changes
            // the PlaylistData already held in lists.
            Assert.True(m_manager.GetContentsModel().RenamePlaylistByID(tripTitle.matchingId, "Beach", out kind));
            Assert.Equal("Beach", lists[0].Name);
        }

        [Fact]
        public void PlaylistPageHasItsTitleAndPlayButNoLinkToItself()
        {
            TwoPlaylists();
            uint errCode = 0;
            DiscPreviewErrorType errType = DiscPreviewErrorType.SystemError;
            Assert.True(m_preview.StartPreviewReady(ref errCode, ref errType));
            DiscPreviewMenuFolder photos = m_preview.GetDiscPreviewTreeData().RootMenu.MenuFolderList[0].MenuFolderList[0].MenuFolderList[1];
            string image = null;
            Parts parts = new Parts();

            m_preview.GetCurrentNodeInfo((uint)photos.MenuFolderID, ref image, ref errCode, ref errType, ref parts, DISCTYPE.DISC_TYPE_NONE);

            // A playlist page has only its title and its play button, and no transit command,
            // since it would link to itself.
            Assert.Equal(2, parts.partsList.Count);
            Assert.Equal("Photos", parts.partsList[0].commandData.titleEditCommand.currentValue);
            Assert.Equal("PlaybackSlideShow", parts.partsList[1].commandData.playCommand.type);
            Assert.All(parts.partsList, p => Assert.Null(p.commandData.transitCommand));
        }

        [Fact]
        public void PreviewWithoutAnAuthoringServerIsAConnectError()
        {
            TwoPlaylists();
            DiscPreviewManager preview = new DiscPreviewManager(m_manager);
            uint errCode = 0;
            // Started as NoError so the assert shows that the call set the error type.
            DiscPreviewErrorType errType = DiscPreviewErrorType.NoError;

            // This manager was never given an authoring server, so StartPreviewReady reports a
            // connect error.
            Assert.False(preview.StartPreviewReady(ref errCode, ref errType));
            Assert.Equal(DiscPreviewErrorType.ConnectError, errType);
        }

        [Fact]
        public void RebuildsQueuedBehindALongOneAreAllRun()
        {
            // The main window queues a preview rebuild on each change; 60 pile up while the
            // first is still running.
            Bravenia.UI.Base.SingleWorkThreadControler controler = new Bravenia.UI.Base.SingleWorkThreadControler();
            System.Threading.ManualResetEvent running = new System.Threading.ManualResetEvent(false);
            System.Threading.ManualResetEvent finish = new System.Threading.ManualResetEvent(false);
            int done = 0;
            // The first work item signals that it has started and then blocks on finish; done is
            // shared with the worker thread, so it is updated atomically.
            controler.AddNewWork(delegate { running.Set(); finish.WaitOne(); System.Threading.Interlocked.Increment(ref done); });
            controler.Start();
            try
            {
                // Waits until the blocking item really runs, so the 60 items below queue up behind
                // it.
                Assert.True(running.WaitOne(10000));
                for (int i = 0; i < 60; i++)
                {
                    controler.AddNewWork(delegate { System.Threading.Interlocked.Increment(ref done); });
                }
                finish.Set();
                // Polls up to 200 times at 50 ms, about 10 seconds, for all 61 items: the blocked
                // one plus the 60 queued.
                for (int wait = 0; wait < 200 && System.Threading.Volatile.Read(ref done) < 61; wait++)
                {
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Equal(61, System.Threading.Volatile.Read(ref done));
            }
            finally
            {
                // Set again in case an assertion failed before the earlier Set, so the blocked
                // item can finish before Release.
                finish.Set();
                controler.Release();
            }
        }
    }
}
