/*
 * Checks how PlayListBuilder reads a plist playlist file and how the playlist it builds hands its
 * items to the editor's tray. Each test writes XML into its own temporary folder and parses it
 * with the real builder. PrepareData is called only after SetProjectManager, while GetDataList
 * also works without it and on paths that do not exist. Item and Build put together the XML;
 * NewFile makes the real files that decide whether an item is added, converted or lost.
 */
using System;
using System.Collections;
using System.IO;
using Bravenia.Logic.PMBPlayList;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Xunit;

namespace Tests.ContentsEditing
{
    public class PlayListBuilderTests : IDisposable
    {
        /// <summary>
        /// The GUID makes each test instance's folder unique, so tests never share files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pmbplaylist_" + Guid.NewGuid().ToString("N"));

        public PlayListBuilderTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Recursive delete, because each test leaves its playlist and media files behind.
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Builds one contentslist entry: a files array with a single path, DateTimeOriginal as a
        /// real, and MapDatum. Latitude or Longitude are left out entirely when null, which is the
        /// missing-position case.
        /// </summary>
        private static string Item(string path, string dateTime, string latitude, string longitude)
        {
            return "<dict><key>files</key><array><dict><key>path</key><string>" + path + "</string></dict></array>"
                + "<key>DateTimeOriginal</key><real>" + dateTime + "</real>"
                + (latitude == null ? "" : "<key>Latitude</key><real>" + latitude + "</real>")
                + (longitude == null ? "" : "<key>Longitude</key><real>" + longitude + "</real>")
                + "<key>MapDatum</key><string>WGS-84</string></dict>";
        }

        private IPlayList Build(params string[] items)
        {
            // Every item goes into a single contentsgrouplist group; tests that need several
            // groups write the XML themselves.
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
                + "<key>contentsgrouplist</key><array><dict><key>contentslist</key><array>"
                + string.Concat(items) + "</array></dict></array></dict></plist>";
            string file = Path.Combine(m_dir, "playlist.xml");
            File.WriteAllText(file, xml);
            return new PlayListBuilder(file).Build();
        }

        private string NewFile(string name)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, name);
            return path;
        }

        [Fact]
        public void PrepareDataReadsTheFilesAndFlagsConversionAndLostFiles()
        {
            string picture = NewFile("a.jpg");
            string gif = NewFile("b.gif");
            string lost = Path.Combine(m_dir, "c.jpg");
            IPlayList playlist = Build(
                Item(picture, "43831.5", "35.5", "139.75"),
                Item(gif, "43832.25", "36", "140"),
                Item(lost, "43833", "37", "141"));
            // PrepareData needs a project manager.
            playlist.SetProjectManager(new ProjectManager());

            ArrayList tray = new ArrayList();
            ArrayList ids = new ArrayList();
            ArrayList needConvert = new ArrayList();
            Assert.Equal(PROJECT_ERROR.SUCCESS, playlist.PrepareData(ref tray, ref ids, ref needConvert));

            Assert.Equal(2, tray.Count);
            // Only the two added items get ids, numbered from zero; the lost item takes none.
            Assert.Equal(new ArrayList { 0, 1 }, ids);
            MediaFileProperty first = (MediaFileProperty)tray[0];
            Assert.Equal(picture, first.FileFullPath);
            // The real's fraction is the time of day: 43831.5 reads as 12:00:00.
            Assert.Equal("2020/01/01 12:00:00", first.TakenTime);
            Assert.Equal(35.5, first.Latitude);
            Assert.Equal(139.75, first.Longitude);
            Assert.Equal("WGS-84", first.MapDatum);
            // A .gif is still put in the tray, but it keeps its source as PreConvertedPath and has
            // no FileFullPath until it is converted.
            MediaFileProperty second = (MediaFileProperty)tray[1];
            Assert.Equal(gif, second.PreConvertedPath);
            Assert.Null(second.FileFullPath);

            // needConvert holds both items that are not ready, in playlist order: the gif marked
            // FT_Convert and the file that is not on disk marked FT_Lost.
            Assert.Equal(2, needConvert.Count);
            Assert.Equal(gif, ((tagFileInfo)needConvert[0]).filePath);
            Assert.Equal(enumFileType.FT_Convert, ((tagFileInfo)needConvert[0]).fileType);
            Assert.Equal(lost, ((tagFileInfo)needConvert[1]).filePath);
            Assert.Equal(enumFileType.FT_Lost, ((tagFileInfo)needConvert[1]).fileType);
        }

        [Fact]
        public void MissingPositionIsStoredAsTheNoPositionMarker()
        {
            string picture = NewFile("a.jpg");
            IPlayList playlist = Build(Item(picture, "43831", null, null));
            playlist.SetProjectManager(new ProjectManager());

            ArrayList tray = new ArrayList();
            ArrayList ids = new ArrayList();
            ArrayList needConvert = new ArrayList();
            Assert.Equal(PROJECT_ERROR.SUCCESS, playlist.PrepareData(ref tray, ref ids, ref needConvert));

            MediaFileProperty prop = (MediaFileProperty)Assert.Single(tray);
            // With no Latitude or Longitude keys, both are stored as 32767.
            Assert.Equal(32767d, prop.Latitude);
            Assert.Equal(32767d, prop.Longitude);
        }

        [Fact]
        public void GetDataListGivesThePathsOfThePlaylist()
        {
            // These paths do not exist and no project manager is set, yet GetDataList still lists
            // them in order.
            IPlayList playlist = Build(Item("/x/a.jpg", "43831", "1", "2"), Item("/x/b.mpg", "43832", "1", "2"));

            ArrayList paths;
            Assert.True(playlist.GetDataList(out paths));
            Assert.Equal(new ArrayList { "/x/a.jpg", "/x/b.mpg" }, paths);
        }

        // E14: the material tray reads a playlist file whose groups hold no item or one item each.
        [Fact]
        public void GroupsOfNoneOrOneItemAreRead()
        {
            // The group template's {0} is replaced by one item, or by nothing for an empty group.
            string group = "<dict><key>contentslist</key><array>{0}</array></dict>";
            string file = Path.Combine(m_dir, "groups.xml");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
                + "<key>contentsgrouplist</key><array>" + string.Format(group, Item("/x/a.jpg", "43831", "1", "2"))
                + string.Format(group, Item("/x/b.jpg", "43832", "1", "2")) + string.Format(group, "") + "</array></dict></plist>");

            ArrayList paths;
            Assert.True(new PlayListBuilder(file).Build().GetDataList(out paths));
            // The file has groups holding one, one and zero items; it must still read, with the
            // first group's path first.
            Assert.Equal("/x/a.jpg", paths[0]);
        }

        [Fact]
        public void EveryGroupOfThePlaylistIsRead()
        {
            string group = "<dict><key>contentslist</key><array>{0}</array></dict>";
            string file = Path.Combine(m_dir, "twogroups.xml");
            string first = NewFile("a.jpg");
            string second = NewFile("b.jpg");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
                + "<key>contentsgrouplist</key><array>" + string.Format(group, Item(first, "43831", "1", "2"))
                + string.Format(group, Item(second, "43832", "3", "4")) + "</array></dict></plist>");

            ArrayList paths;
            PlayListBuilder builder = new PlayListBuilder(file);
            Assert.True(builder.Build().GetDataList(out paths));
            Assert.Equal(new ArrayList { first, second }, paths);
            // The count covers the items of both groups.
            Assert.Equal(2, builder.GetContentCount());

            // A second Build on the same builder leaves the count at 2, so building again does not
            // add the items twice.
            IPlayList playlist = builder.Build();
            Assert.Equal(2, builder.GetContentCount());
            playlist.SetProjectManager(new ProjectManager());
            ArrayList tray = new ArrayList();
            ArrayList ids = new ArrayList();
            ArrayList needConvert = new ArrayList();
            Assert.Equal(PROJECT_ERROR.SUCCESS, playlist.PrepareData(ref tray, ref ids, ref needConvert));
            Assert.Equal(2, tray.Count);
            // Latitude 3 was written in the second group, so the second tray entry comes from that
            // group.
            Assert.Equal(3d, ((MediaFileProperty)tray[1]).Latitude);
        }

        [Fact]
        public void DocumentWithoutContentsGroupListIsNoPlaylist()
        {
            string file = Path.Combine(m_dir, "other.xml");
            File.WriteAllText(file, "<plist><dict><key>folderlist</key><array/></dict></plist>");

            // A document with no contentsgrouplist key is not a playlist, so Build gives null
            // rather than an empty one.
            Assert.Null(new PlayListBuilder(file).Build());
        }
    }
}
