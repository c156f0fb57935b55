/*
 * Checks how ProjectManager writes and reads project files. A two-file project with one playlist
 * is saved as .ctde and read back. Older files, a .vec project with a cut list and a recorder XML
 * project, are converted into the same tray, playlist and disc model. Each test works in its own
 * temporary folder, and before each read the test gives the manager the shared dispatcher from
 * UiDispatcher through SetDispatcher. The readers report files that need attention in
 * needConverted as tagFileInfo entries; a missing source comes back as CONTENT_NOT_EXIST and stays
 * out of the playlists. JudgeProjectType tells saved, old, broken and absent files apart.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Temujin.Model;
using Xunit;

namespace Tests.ProjectManagement
{
    public class ProjectFileTests : IDisposable
    {
        /// <summary>
        /// A folder for this test, named with a GUID. Dispose removes it recursively, including the
        /// saved project files.
        /// </summary>
        private readonly string m_dir;

        public ProjectFileTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "prjtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string MakeFile(string name)
        {
            string path = Path.Combine(m_dir, name);
            // Four arbitrary bytes: the tests need the path to exist, not a playable file.
            File.WriteAllBytes(path, new byte[] { 0, 1, 2, 3 });
            return path;
        }

        /// <summary>
        /// Finds a tray file by exact full path with a linear scan and returns null when none
        /// matches, so the tests need not rely on the tray's order.
        /// </summary>
        private static MediaFileProperty TrayFile(ContentsModel model, string path)
        {
            foreach (MediaFileProperty file in model.GetTrayBindingData())
            {
                if (file.FileFullPath == path)
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>A project with two files and a playlist, saved by the project manager.</summary>
        private ProjectManager MakeProject(out string movie, out string picture)
        {
            movie = MakeFile("trip.mpg");
            picture = MakeFile("beach.jpg");
            ProjectManager manager = new ProjectManager();
            ContentsModel contents = manager.GetContentsModel();
            SourceAddError error = SourceAddError.None;
            contents.AddMediaSource(new ArrayList { movie, picture }, null, false, false, ref error);
            PlaylistData playlist = contents.CreatePlaylist(FileType.VIDEO, "Summer", false);
            // The picture is added before the movie, which is the order the read-back test expects
            // in the playlist.
            contents.AddMediaFile(new ArrayList { TrayFile(contents, picture).ID, TrayFile(contents, movie).ID }, playlist, false);
            manager.GetDiscModel().GetDiscFormat().SetDiscFormat(DISC_FORMAT.DVD);
            manager.GetDiscModel().SetDiscTitle("Holiday");
            return manager;
        }

        [Fact]
        public void SavedProjectReadsBackWithItsFilesAndPlaylist()
        {
            string movie, picture;
            ProjectManager saved = MakeProject(out movie, out picture);
            string projectPath = Path.Combine(m_dir, "holiday.ctde");
            Assert.Equal(PROJECT_ERROR.SUCCESS, saved.SaveProject(projectPath));

            ProjectManager read = new ProjectManager();
            // SetDispatcher has to come before ReadCtdeProject; every read in these tests follows
            // that order.
            read.SetDispatcher(UiDispatcher.Shared);
            ArrayList needConverted = new ArrayList();
            Assert.Equal(PROJECT_ERROR.SUCCESS, read.ReadCtdeProject(projectPath, ref needConverted));

            // An empty list means no saved file needed reporting, since both files still exist.
            Assert.Empty(needConverted);
            Assert.Equal(2, read.GetContentsModel().GetTrayBindingData().Count);
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            read.GetContentsModel().GetPlaylistData(playlists);
            Assert.Single(playlists);
            Assert.Equal("Summer", playlists[0].Name);
            Assert.Equal(FileType.VIDEO, playlists[0].Type);
            // Playlist order survives the round trip: the picture comes first, then the movie, as
            // MakeProject added them.
            Assert.Equal(new[] { picture, movie }, new[] { playlists[0].ContentsData[0].FileFullPath, playlists[0].ContentsData[1].FileFullPath });
            Assert.Equal("Holiday", read.GetDiscModel().GetDiscTitle());
            Assert.Equal(DISC_FORMAT.DVD, read.GetDiscModel().GetDiscFormat().GetDiscFormat());
            Assert.True(read.IsHavingProjectData());
        }

        [Fact]
        public void ReadingAProjectWhoseFileIsGoneReportsItAndLeavesItOutOfThePlaylist()
        {
            string movie, picture;
            ProjectManager saved = MakeProject(out movie, out picture);
            string projectPath = Path.Combine(m_dir, "holiday.ctde");
            Assert.Equal(PROJECT_ERROR.SUCCESS, saved.SaveProject(projectPath));
            // The picture is deleted after saving, so the project refers to a file that is gone
            // when it is read.
            File.Delete(picture);

            ProjectManager read = new ProjectManager();
            read.SetDispatcher(UiDispatcher.Shared);
            ArrayList needConverted = new ArrayList();
            // The result is not asserted here; the test checks only what was reported and what the
            // playlist keeps.
            read.ReadCtdeProject(projectPath, ref needConverted);

            tagFileInfo missing = Assert.IsType<tagFileInfo>(Assert.Single(needConverted));
            Assert.Equal(picture, missing.filePath);
            Assert.Equal(enumFileType.CONTENT_NOT_EXIST, missing.fileType);
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            read.GetContentsModel().GetPlaylistData(playlists);
            // The playlist keeps the movie alone: the missing picture is reported but not added.
            Assert.Equal(movie, Assert.Single(playlists[0].ContentsData).FileFullPath);
        }

        [Fact]
        public void SavingIntoAFolderThatIsMissingFailsWithoutAFile()
        {
            string movie, picture;
            ProjectManager saved = MakeProject(out movie, out picture);
            string projectPath = Path.Combine(m_dir, "no-such-folder", "holiday.ctde");
            // SaveProject does not create the missing subfolder. It returns
            // CANT_ACCESS_AND_WRITE_FOLDER and leaves no file behind.
            Assert.Equal(PROJECT_ERROR.CANT_ACCESS_AND_WRITE_FOLDER, saved.SaveProject(projectPath));
            Assert.False(File.Exists(projectPath));
        }

        [Fact]
        public void ProjectTypeIsToldFromTheFile()
        {
            string movie, picture;
            ProjectManager manager = MakeProject(out movie, out picture);
            string projectPath = Path.Combine(m_dir, "holiday.ctde");
            manager.SaveProject(projectPath);
            string oldProject = Path.Combine(m_dir, "old.vec");
            // A root element named ClickToDvdProject is enough for JudgeProjectType to answer
            // CLICKTODVD. The content decides, not only the extension, as the broken .ctde shows.
            File.WriteAllText(oldProject, "<ClickToDvdProject><ThemeInfomation content_title=\"Old\"/></ClickToDvdProject>");
            string broken = Path.Combine(m_dir, "broken.ctde");
            // The unclosed elements make this file unreadable as XML, which JudgeProjectType
            // reports as FILE_RUINED.
            File.WriteAllText(broken, "<vcmxml><sceneList>");

            // flag starts true, so the assert below shows that JudgeProjectType cleared it for the
            // saved project; its value after the other calls is not checked.
            bool flag = true;
            Assert.Equal(PROJECT_TYPE.TEMUJIN, manager.JudgeProjectType(projectPath, ref flag));
            Assert.False(flag);
            Assert.Equal(PROJECT_TYPE.CLICKTODVD, manager.JudgeProjectType(oldProject, ref flag));
            Assert.Equal(PROJECT_TYPE.FILE_RUINED, manager.JudgeProjectType(broken, ref flag));
            Assert.Equal(PROJECT_TYPE.FILE_NOT_EXIST, manager.JudgeProjectType(Path.Combine(m_dir, "none.ctde"), ref flag));
        }

        private string MakeClickToDvdProject(string movie, string systemInformation)
        {
            // Always writes old.vec in the test folder, so a second call in the same test would
            // overwrite the first. The cut list has two cuts of the same movie, 0–300 and 600–900,
            // with date fields on the first. A third cut points to gone.mpg, which is never
            // created.
            string path = Path.Combine(m_dir, "old.vec");
            File.WriteAllText(path,
                "<ClickToDvdProject>" +
                "<ThemeInfomation content_title=\"Old trip\"/>" +
                "<Dvd system_information=\"" + systemInformation + "\"/>" +
                "<CutList>" +
                "<Cut><Video source=\"" + movie + "\" in_point=\"0\" out_point=\"300\" year=\"108\" month=\"6\" day=\"14\" hour=\"10\"/></Cut>" +
                "<Cut><Video source=\"" + movie + "\" in_point=\"600\" out_point=\"900\"/></Cut>" +
                "<Cut><Video source=\"" + Path.Combine(m_dir, "gone.mpg") + "\" in_point=\"0\" out_point=\"10\"/></Cut>" +
                "</CutList></ClickToDvdProject>");
            return path;
        }

        [Fact]
        public void ClickToDvdProjectBecomesOneMoviePlaylistWithItsCuts()
        {
            string movie = MakeFile("old.mpg");
            string projectPath = MakeClickToDvdProject(movie, "ntsc");
            ProjectManager manager = new ProjectManager();
            manager.SetDispatcher(UiDispatcher.Shared);
            ArrayList needConverted = new ArrayList();
            // The read still succeeds although gone.mpg is missing.
            Assert.Equal(PROJECT_ERROR.SUCCESS, manager.ReadCtdProject(projectPath, ref needConverted));

            Assert.Equal(enumFileType.CONTENT_NOT_EXIST, ((tagFileInfo)Assert.Single(needConverted)).fileType);
            // Both cuts of the same source become one tray file whose two chapters start at the
            // cuts' in points, 0 and 600.
            MediaFileProperty file = Assert.Single(manager.GetContentsModel().GetTrayBindingData());
            Assert.Equal(new long[] { 0, 600 }, new[] { file.ChapterList[0].StartPosition, file.ChapterList[1].StartPosition });
            // The expected date shows how the stored fields are read: year 108 gives 2008 and
            // month 6 gives July, while day 14 and hour 10 carry over. The text is parsed with
            // en-US rules so the test does not depend on the machine's culture.
            Assert.Equal(new DateTime(2008, 7, 14, 10, 0, 0), DateTime.Parse(file.TakenTime, System.Globalization.CultureInfo.GetCultureInfo("en-US")));
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            manager.GetContentsModel().GetPlaylistData(playlists);
            // The single playlist takes its name from content_title and holds that same tray file
            // instance.
            Assert.Equal("Old trip", Assert.Single(playlists).Name);
            Assert.Same(file, Assert.Single(playlists[0].ContentsData));
        }

        [Fact]
        public void ClickToDvdProjectOfAnotherVideoStandardIsReportedButStillRead()
        {
            string movie = MakeFile("old.mpg");
            string projectPath = MakeClickToDvdProject(movie, "pal");
            ProjectManager manager = new ProjectManager();
            manager.SetDispatcher(UiDispatcher.Shared);
            ArrayList needConverted = new ArrayList();
            // A "pal" project is reported with this code instead of SUCCESS, yet the disc stays
            // NTSC and the tray is still filled.
            Assert.Equal(PROJECT_ERROR.DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN, manager.ReadCtdProject(projectPath, ref needConverted));
            Assert.Equal(VIDEO_SYSTEM_MODEL.NTSC, manager.GetDiscModel().GetDetailSetting().GetVideoSystemModel());
            Assert.Single(manager.GetContentsModel().GetTrayBindingData());
        }
        [Fact]
        public void RecorderProjectGivesItsDiscSettingsAndPlaylists()
        {
            string movie = MakeFile("rec.mpg");
            string picture = MakeFile("rec.jpg");
            string projectPath = Path.Combine(m_dir, "recorder.xml");
            // The recorder file uses a default namespace. The contentTray list names both files,
            // the movie list named Recorded names only the movie, and discInformation gives the
            // title and a DVD-VIDEO type.
            File.WriteAllText(projectPath,
                "<vcmxml xmlns=\"http://xmlns.vendor.example/vcm\">" +
                "<sceneList type=\"contentTray\" unit=\"frame\"><item sourcePath=\"" + movie + "\"/><item sourcePath=\"" + picture + "\"/></sceneList>" +
                "<sceneList type=\"movie\" name=\"Recorded\" unit=\"frame\"><item sourcePath=\"" + movie + "\"/></sceneList>" +
                "<operationList><operation><parameters><discInformation title=\"From the recorder\" type=\"DVD-VIDEO\" mediaFormat=\"Format\"/></parameters></operation></operationList>" +
                "</vcmxml>");

            ProjectManager manager = new ProjectManager();
            manager.SetDispatcher(UiDispatcher.Shared);
            ArrayList needConverted = new ArrayList();
            Assert.Equal(PROJECT_ERROR.SUCCESS, manager.ReadOnimushaProject(projectPath, ref needConverted));

            DiscModel disc = manager.GetDiscModel();
            // The DVD-VIDEO type maps to DVD, and the disc state reads back as DT_Format.
            Assert.Equal(DISC_FORMAT.DVD, disc.GetDiscFormat().GetDiscFormat());
            Assert.Equal("From the recorder", disc.GetDiscTitle());
            Assert.Equal(DISC_STATE.DT_Format, disc.GetDiscState());
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            manager.GetContentsModel().GetPlaylistData(playlists);
            Assert.Equal("Recorded", Assert.Single(playlists).Name);
            // The picture is on no movie list, so the playlist holds only the movie.
            Assert.Equal(movie, Assert.Single(playlists[0].ContentsData).FileFullPath);
        }
        [Fact]
        public void ClickToDvdProjectDroppedAsMaterialJoinsTheOpenProject()
        {
            string movie, picture;
            ProjectManager manager = MakeProject(out movie, out picture);
            string oldMovie = MakeFile("old.mpg");
            string projectPath = MakeClickToDvdProject(oldMovie, "ntsc");
            Collection<PlaylistData> playlists = new Collection<PlaylistData>();
            manager.GetContentsModel().GetPlaylistData(playlists);

            manager.SetDispatcher(UiDispatcher.Shared);
            ArrayList needConverted = new ArrayList();
            // ReadCtdProjectVEC adds the old project's files to the given open playlist instead of
            // replacing the project.
            Assert.Equal(PROJECT_ERROR.SUCCESS, manager.ReadCtdProjectVEC(projectPath, playlists[0], ref needConverted));

            // The open project's title stays; the old content_title does not replace it.
            Assert.Equal("Holiday", manager.GetDiscModel().GetDiscTitle());
            Assert.Equal(3, manager.GetContentsModel().GetTrayBindingData().Count);
            Assert.Equal(3, playlists[0].ContentsData.Count);
            // GetVECData holds just the file this import added. That file is appended after the
            // playlist's two existing entries, with both of its chapters.
            MediaFileProperty added = (MediaFileProperty)Assert.Single(manager.GetVECData());
            Assert.Same(added, playlists[0].ContentsData[2]);
            Assert.Equal(2, added.ChapterList.Count);
            // There are three distinct IDs: the imported file gets a new ID rather than one
            // already used in the project.
            Assert.Equal(3, new System.Collections.Generic.HashSet<int>(new[] { playlists[0].ContentsData[0].ID, playlists[0].ContentsData[1].ID, added.ID }).Count);
        }
    }
}
