/*
 * Feeds lists of ErrorEvent into the single NetworkErrorManager instance and checks what comes
 * out: the message it words, the per-album list it fills, and the window and repeat state it
 * keeps. The expected strings are a message name followed by the values filled into it, such as an
 * album name, a count or the stored limit. Because the instance is shared, the Message helper sets
 * the album count and replaces the error list on every call. InWindow and IsReload stay as each
 * test leaves them. The last test drives a whole album refresh through OnlineServiceProxy against
 * folders named in OnlineAlbums.xml, then words its error with the same manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bravenia.Logic;
using Bravenia.Model;
using Bravenia.UI.Base;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;
using OnlineAlbumSetting;
using Temujin.Model;
using Xunit;

namespace Tests.OnlineAlbum
{
    // E22: the online album service's errors turned into messages (001 NetworkErrorManager), and
    // a web album read again from the service that OnlineAlbums.xml beside the program lists.
    [Collection("StateManager")]
    public class NetworkErrorManagerTests
    {
        /// <summary>
        /// A static constructor runs before any test of this class, so the value is in the registry
        /// before a test here first reaches the manager. The 500 is the number the over-limit
        /// message shows.
        /// </summary>
        static NetworkErrorManagerTests()
        {
            // Read once, when the manager is first made.
            new RegistryEditor().WriteValue(PelvovanProject.OnlineAlbum, TemujinModule.OAProcSet, "AlbumContentsMaxCount", 500);
        }

        private static ErrorEvent Error(OnlineServiceErrorEnum code, string album, int sdkId)
        {
            ErrorEvent ev = new ErrorEvent();
            ev.ErrorCode = code;
            ev.AlbumName = album;
            ev.SDKErrorID = sdkId;
            return ev;
        }

        private static string Message(int albums, params ErrorEvent[] errors)
        {
            // Every test shares this instance, so both inputs are set anew on each call.
            // GetErrorMessage words its result from the album count and the error list.
            NetworkErrorManager manager = NetworkErrorManager.Instance;
            manager.AlbumsCount = albums;
            manager.ErrorList = new List<ErrorEvent>(errors);
            return manager.GetErrorMessage();
        }

        [Fact]
        public void OneAlbumGetsTheServiceErrorMessage()
        {
            // With one album a server error gives just its message, with no album name or SDK id.
            Assert.Equal("ONLINE_ERR_CONNECT-ERROR", Message(1, Error(OnlineServiceErrorEnum.ServerUnreachable, "Trip", 3)));
            Assert.True(NetworkErrorManager.Instance.IsInfo);
            // The message is returned directly, so IsInfo is set and no per-album entries are
            // made.
            Assert.Empty(NetworkErrorManager.Instance.ErrorInfoList);
        }

        [Fact]
        public void SeveralAlbumsListTheirErrorsByAlbum()
        {
            string message = Message(2,
                Error(OnlineServiceErrorEnum.Unknown, "Trip", 7),
                Error(OnlineServiceErrorEnum.MediaNotFound, "Party", 0));

            // With more than one album nothing is returned. The errors go into ErrorInfoList
            // instead, one entry per error in list order, each titled with its album name.
            Assert.Equal(string.Empty, message);
            Assert.False(NetworkErrorManager.Instance.IsInfo);
            List<Bravenia.UI.ResourceLoad.FileErrorMessage> list = NetworkErrorManager.Instance.ErrorInfoList;
            Assert.Equal(2, list.Count);
            Assert.Equal("Trip", list[0].Title);
            // The SDK error id 7 ends the reason for the Unknown code. The MediaNotFound reason,
            // given SDK id 0, carries none.
            Assert.Equal("EXP_DI-EXP21_STR_R-Error-9 1001-7", list[0].Reason);
            Assert.Equal("Party", list[1].Title);
            Assert.Equal("EXP_DI-EXP21_STR_R-Error-3", list[1].Reason);
        }

        [Fact]
        public void RepeatedAlbumsAreCountedAndTheFirstMessageIsReturned()
        {
            string message = Message(3,
                Error(OnlineServiceErrorEnum.AlbumAlreadyExists, "Trip", 0),
                Error(OnlineServiceErrorEnum.AlbumAlreadyExists, "Party", 0));

            // With the album count at 3 and two album-exists errors, the returned message numbers
            // the first as 1. RepeatAlbumsMessage carries the count of such errors, 2.
            Assert.Equal("ONLINE_ALBUM_ERROR-LAP-2 1", message);
            Assert.Equal("ONLINE_ALBUM_ERROR-LAP-2 2", NetworkErrorManager.Instance.RepeatAlbumsMessage);

            // The count starts again with the next call.
            Assert.Equal("ONLINE_ALBUM_ERROR-LAP-2 1", Message(3, Error(OnlineServiceErrorEnum.AlbumAlreadyExists, "Trip", 0)));
        }

        [Fact]
        public void OverLimitMessageNamesTheStoredLimit()
        {
            // The limit placed after the album name is the AlbumContentsMaxCount value written by
            // the static constructor. ExceedsLimitMessage keeps the same text.
            Assert.Equal("ONLINE_ALBUM_Contents-Over-1 Trip 500",
                Message(1, Error(OnlineServiceErrorEnum.PackageExceedsLimit, "Trip", 0)));
            Assert.Equal("ONLINE_ALBUM_Contents-Over-1 Trip 500", NetworkErrorManager.Instance.ExceedsLimitMessage);
        }

        [Fact]
        public void LoginErrorIsShownOnlyInTheLoginWindowForOneCall()
        {
            // The login window is chosen before the call, and the authentication error gives the
            // login message only while that window is set.
            NetworkErrorManager.Instance.InWindow = ShowInWindow.UserLoginUI;
            Assert.Equal("ONLINE_ERR_LOGIN-ERROR", Message(1, Error(OnlineServiceErrorEnum.ServerAuthentication, "", 0)));

            // The window goes back to the main one, where a failed sign-in gives no message.
            Assert.Equal(ShowInWindow.MainUI, NetworkErrorManager.Instance.InWindow);
            Assert.Equal(string.Empty, Message(1, Error(OnlineServiceErrorEnum.ServerAuthentication, "", 0)));
        }

        [Fact]
        public void DeviceErrorOfOneAlbumTellsImportFromCreation()
        {
            // IsReload is set on the shared instance. With it, the two device errors give
            // different message names, each followed by the album name.
            NetworkErrorManager.Instance.IsReload = true;
            Assert.Equal("ONLINE_ALBUM_ERROR-21 Trip", Message(1, Error(OnlineServiceErrorEnum.DeviceNotConnected, "Trip", 0)));
            Assert.Equal("ONLINE_ALBUM_ERROR-10 Trip", Message(1, Error(OnlineServiceErrorEnum.DeviceTransferFailure, "Trip", 0)));
        }

        // As the BD-J content edit windows listen: OnlineAlbumAddContent hands the service's
        // notices to OnlineAlbumAddProgress, each picture joins the playlist through
        // ContentsEditor.AddOnlineContentsOneByOne, an error is worded as
        // TemujinBaseUI.ShowMessageWithOnlineAlbume words it.
        [Fact]
        public void AnAlbumsPicturesArriveInItsPlaylistAndAGoneFolderIsWordedAsNotFound()
        {
            // The albums file is read from beside the test program, so its shipped text is kept
            // here to be written back in the finally block.
            string albumsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OnlineAlbums.xml");
            string shipped = File.ReadAllText(albumsFile);
            // A fresh folder for each run. The Trip album holds two pictures and a text file, and
            // the Party album's folder is never made.
            string dir = Path.Combine(Path.GetTempPath(), "OnlineAlbum" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Trip"));
            File.WriteAllBytes(Path.Combine(dir, "Trip", "b.jpg"), new byte[] { 1 });
            File.WriteAllBytes(Path.Combine(dir, "Trip", "a.png"), new byte[] { 1 });
            File.WriteAllText(Path.Combine(dir, "Trip", "notes.txt"), "");
            // Each album points at its folder. The IDs trip and gone are what RefreshAlbumContent
            // is asked for below.
            File.WriteAllText(albumsFile, "<OnlineAlbums><Service Type=\"Picasa\" Address=\"" + dir + "\">" +
                "<Album ID=\"trip\" Name=\"Trip\" Folder=\"" + Path.Combine(dir, "Trip") + "\"/>" +
                "<Album ID=\"gone\" Name=\"Party\" Folder=\"" + Path.Combine(dir, "Party") + "\"/></Service></OnlineAlbums>");
            try
            {
                ContentsEditor editor = new ContentsEditor();
                editor.SetContentsModel(new ContentsModel());
                editor.SetIUndoRedo(new UndoRedo());
                PlaylistData playlist = editor.CreatePlaylist(FileType.OnlineAlbumPlaylist, "Trip", false);
                OnlineAlbumAddProgress progress = new OnlineAlbumAddProgress();
                List<string> steps = new List<string>();
                DataErrorEventArgs error = null;
                progress.BeginWorking += (sender, e) => steps.Add("begin");
                progress.ProgressWorking += (sender, e) => steps.Add("progress");
                // EnumerateWorking carries one OnlineFileProperty in Data for each file, and it is
                // added to the playlist at once.
                progress.EnumerateWorking += (sender, e) => editor.AddOnlineContentsOneByOne(playlist, (OnlineFileProperty)e.Data);
                // Only the last error is kept. It stays null while the Trip refresh succeeds.
                progress.ErrorWorking += (sender, e) => error = e;
                progress.EndWorking += (sender, e) => steps.Add("end");
                OnlineAlbumAddContent content = new OnlineAlbumAddContent();
                content.OnlineAlbumAddProgress = progress;
                // The proxy is a single instance, so the content handler attached here hears every
                // refresh that follows.
                OnlineServiceProxy.GetInstance().AttachNotify(content);

                OnlineServiceProxy.GetInstance().RefreshAlbumContent("trip", ServiceType.Picasa);

                // One progress comes per picture, with begin before and end after them. The text
                // file is not reported.
                Assert.Equal(new[] { "begin", "progress", "progress", "end" }, steps);
                // a.png comes first although b.jpg was written first, and each added item is
                // marked as online content.
                Assert.Equal(new[] { "a.png", "b.jpg" }, new[] { playlist.ContentsData[0].FileName, playlist.ContentsData[1].FileName });
                Assert.True(playlist.ContentsData[1].IsOnlineContent);
                Assert.Null(error);

                OnlineServiceProxy.GetInstance().RefreshAlbumContent("gone", ServiceType.Picasa);

                // The missing folder adds nothing to the playlist and raises ErrorWorking. Its
                // Data holds the ErrorEvent that the manager words as a not-found error.
                Assert.Equal(2, playlist.ContentsData.Count);
                Assert.Equal("ONLINE_ERR_HTTP-ERROR_404", Message(1, (ErrorEvent)error.Data));
            }
            finally
            {
                // This runs even when an assertion fails, so the shipped albums file is restored
                // and the temp folder and state manager are cleaned up.
                File.WriteAllText(albumsFile, shipped);
                Directory.Delete(dir, true);
                StateManager.GetStateManagerInstance().Dispose();
            }
        }
    }
}
