/*
 * Drives the export path end to end: each test builds a project through ProjectManager and its
 * ContentsModel, marks scenes kept or cut, and then either exports it with ProjectConverter and
 * reads the XML back with XPath, or calls a single converter or model step directly. The model
 * calls run in a fixed order: add the source file, set the length fields and chapters, run
 * UpdateVideoCutInfo, create a playlist and add the file by ID, set the disc format, and only then
 * hand the project data to the converter. The last two tests give XmlFileReader two small XML
 * files and check how their menu folders are joined.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Temujin.Model;
using Xunit;

namespace Tests.ProjectManagement
{
    public class ExportXmlTests : IDisposable
    {
        /// <summary>
        /// A folder unique to this test instance, named with a GUID in "N" form (32 hex digits, no
        /// hyphens). xUnit builds a new instance for each test, so each test writes into its own
        /// folder, and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string m_dir;

        public ExportXmlTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "exporttest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Builds one scene for AddChapter. kept becomes CutState, where true keeps the scene and
        /// false cuts it. start and end are on the same frame scale as OutPointFrame.
        /// </summary>
        private static Chapter Scene(long start, long end, bool kept)
        {
            Chapter chapter = new Chapter();
            chapter.StartPosition = start;
            chapter.EndPosition = end;
            chapter.CutState = kept;
            return chapter;
        }

        [Fact]
        public void DvdExportXmlHoldsEachKeptRunOfAnEditedMovie()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            // The file only has to exist for AddMediaSource; its length fields are set by hand
            // below rather than taken from it.
            File.WriteAllBytes(movie, new byte[] { 0 });
            ProjectManager manager = new ProjectManager();
            ContentsModel contents = manager.GetContentsModel();
            SourceAddError error = SourceAddError.None;
            contents.AddMediaSource(new ArrayList { movie }, null, false, false, ref error);
            MediaFileProperty file = contents.GetTrayBindingData()[0];
            file.OriDuration = 13333;
            file.OutPointFrame = 400;
            // Four scenes with the second one cut leave two kept runs: 0–100, and 200–400. The
            // adjacent kept scenes 200–300 and 300–400 are exported as one run, which is why the
            // asserts expect two VideoContent elements and two chapters in the second.
            file.AddChapter(new Collection<Chapter> { Scene(0, 100, true), Scene(100, 200, false), Scene(200, 300, true), Scene(300, 400, true) });
            // Runs after the chapters are in place so that the file's cut information reflects
            // them; the CuttingScenes test shows this call sets Duration and marks the file
            // changed.
            contents.UpdateVideoCutInfo(file);
            PlaylistData playlist = contents.CreatePlaylist(FileType.VIDEO, "Trip", false);
            contents.AddMediaFile(new ArrayList { file.ID }, playlist, false);
            manager.GetDiscModel().GetDiscFormat().SetDiscFormat(DISC_FORMAT.DVD);
            manager.GetDiscModel().SetDiscTitle("Holiday");

            ProjectConverter converter = new ProjectConverter();
            converter.SetProjectData(manager.GetProjectData());
            string exportPath = null;
            // exportPath starts null, and MakeExporterFile fills it with where it wrote the XML.
            Assert.True(converter.MakeExporterFile(ref exportPath));

            XmlDocument doc = new XmlDocument();
            doc.Load(exportPath);
            Assert.Equal("AuthoringDefinition", doc.DocumentElement.Name);
            Assert.Equal("Holiday", doc.SelectSingleNode("/AuthoringDefinition/DiscInformation/@Title").Value);
            // The video list is picked by the playlist name given to CreatePlaylist, and each kept
            // run becomes one VideoContent under it.
            XmlNodeList videos = doc.SelectNodes("/AuthoringDefinition/ContentList/VideoContentList[@Title='Trip']/VideoContent");
            Assert.Equal(2, videos.Count);
            Assert.Equal("0", videos[0].SelectSingleNode("BurnInformation/@InPointFrame").Value);
            Assert.Equal("100", videos[0].SelectSingleNode("BurnInformation/@OutPointFrame").Value);
            Assert.Equal("200", videos[1].SelectSingleNode("BurnInformation/@InPointFrame").Value);
            Assert.Equal("400", videos[1].SelectSingleNode("BurnInformation/@OutPointFrame").Value);
            Assert.Equal(2, videos[1].SelectNodes("ChapterList/Chapter").Count);
            // Each run still names the original movie as its source; only the in and out frames
            // differ.
            Assert.Equal(movie, videos[1].SelectSingleNode("Source/@FilePath").Value);
        }

        // E8, E18: a BD-J disc takes the tray files that a playlist holds, as the playlists
        // stand after files were added, moved between playlists and taken out of one.
        [Fact]
        public void BdjExportXmlHoldsTheFilesThePlaylistsHold()
        {
            ProjectManager manager = new ProjectManager();
            ContentsModel contents = manager.GetContentsModel();
            ArrayList files = new ArrayList();
            foreach (string name in new[] { "a.mpg", "b.jpg", "c.mpg" })
            {
                files.Add(Path.Combine(m_dir, name));
                File.WriteAllBytes((string)files[files.Count - 1], new byte[] { 0 });
            }
            SourceAddError error = SourceAddError.None;
            contents.AddMediaSource(files, null, false, false, ref error);
            ObservableCollection<MediaFileProperty> tray = contents.GetTrayBindingData();
            PlaylistData first = contents.CreatePlaylist(FileType.BDJ, "First", false);
            PlaylistData second = contents.CreatePlaylist(FileType.BDJ, "Second", false);
            // All three tray files go into First. The next two calls then leave a in First, move b
            // to Second, and take c out of First while c stays on the tray.
            contents.AddMediaFile(new ArrayList { tray[0].ID, tray[1].ID, tray[2].ID }, first, false);
            contents.CutPasteContents(new Collection<MediaFileProperty> { tray[1] }, first, second);
            contents.DeleteMediaFile(new ArrayList { tray[2] }, first);
            manager.GetDiscModel().GetDiscFormat().SetDiscFormat(DISC_FORMAT.BD);

            ProjectConverter converter = new ProjectConverter();
            converter.SetProjectData(manager.GetProjectData());
            string exportPath = null;
            Assert.True(converter.MakeExporterFile(ref exportPath));

            XmlDocument doc = new XmlDocument();
            doc.Load(exportPath);
            // This format writes the attribute as lowercase filePath, unlike FilePath in the DVD
            // export. c is absent because no playlist holds it any more.
            XmlNodeList sources = doc.SelectNodes("//ContentTray/ContentDef/Source/@filePath");
            Assert.Equal(new[] { files[0], files[1] }, new[] { sources[0].Value, sources[1].Value });
            Assert.Equal(2, sources.Count);
            // The moved file's playlist icons name only Second, so CutPasteContents also dropped
            // its link to First.
            Assert.Equal("Second", Assert.Single(tray[1].PlayListIcons).PlaylistName);
        }

        [Fact]
        public void AMovieWhoseOnlySceneIsCutLeavesNothingToExport()
        {
            MediaFileProperty file = new MediaFileProperty();
            file.State = FileState.changed;
            file.FileFullPath = Path.Combine(m_dir, "trip.mpg");
            // The only scene is cut, so no kept run remains for AddDataToVideoList to append.
            file.AddChapter(new Collection<Chapter> { Scene(0, 400, false) });
            ArrayList videos = new ArrayList();
            new ProjectConverter().AddDataToVideoList(videos, file, "", "Trip");
            Assert.Empty(videos);
        }

        [Fact]
        public void EstimateTakesOnlyTheKeptRunWhenTheLastTwoScenesAreCut()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            File.WriteAllBytes(movie, new byte[] { 0 });
            ProjectManager manager = new ProjectManager();
            ContentsModel contents = manager.GetContentsModel();
            SourceAddError error = SourceAddError.None;
            contents.AddMediaSource(new ArrayList { movie }, null, false, false, ref error);
            MediaFileProperty file = contents.GetTrayBindingData()[0];
            file.OriDuration = 30000;
            file.OutPointFrame = 300;
            // Only 0–100 is kept while OutPointFrame is 300, and the estimate still yields one
            // entry for the movie.
            file.AddChapter(new Collection<Chapter> { Scene(0, 100, true), Scene(100, 200, false), Scene(200, 300, false) });
            contents.UpdateVideoCutInfo(file);
            PlaylistData playlist = contents.CreatePlaylist(FileType.VIDEO, "Trip", false);
            contents.AddMediaFile(new ArrayList { file.ID }, playlist, false);

            ProjectConverter converter = new ProjectConverter();
            converter.SetProjectData(manager.GetProjectData());
            ArrayList videoData = new ArrayList();
            Assert.True(converter.GetEstimateData(videoData, new ArrayList()));
            Assert.Equal(movie, Assert.IsType<EstimateVideoData>(Assert.Single(videoData)).sourcePath);
        }

        [Fact]
        public void CuttingScenesShortensTheMovieByTheirShare()
        {
            ContentsModel contents = new ContentsModel();
            MediaFileProperty file = new MediaFileProperty();
            file.OriDuration = 40000;
            file.OutPointFrame = 400;
            file.AddChapter(new Collection<Chapter> { Scene(0, 100, true), Scene(100, 400, false) });
            Assert.Equal(CutOpeError.NoError, contents.UpdateVideoCutInfo(file));
            // Duration scales OriDuration by the kept share of OutPointFrame: 40000 × 100 / 400 =
            // 10000.
            Assert.Equal(10000, file.Duration);
            Assert.Equal(FileState.changed, file.State);
        }

        [Fact]
        public void PreviewDefinitionJoinsTheMenuFoldersOfBothFiles()
        {
            string detail = Path.Combine(m_dir, "detail.xml");
            File.WriteAllText(detail,
                "<PreviewDetail><ContentTray>" +
                "<ContentDef contentId=\"3\" type=\"movie\" inPointFrame=\"0\" outPointFrame=\"90\"><Source filePath=\"c:\\trip.mpg\"/><Metadata rotate=\"0\"/></ContentDef>" +
                "</ContentTray><MenuFolder id=\"1\" type=\"Top\" visible=\"Yes\" selectable=\"No\" caption=\"Top\"/></PreviewDetail>");
            string definition = Path.Combine(m_dir, "definition.xml");
            File.WriteAllText(definition,
                "<PreviewDefinition><MenuFolder id=\"2\" type=\"PlayList\" matchingId=\"7\" visible=\"Yes\" selectable=\"Yes\" caption=\"Trip\"/></PreviewDefinition>");

            // The detail file supplies the content tray and the menu folder with id 1, and the
            // definition file supplies the one with id 2. The joined list keeps the detail's
            // folder first, maps matchingId to matchid and reads selectable "Yes" as true.
            Bravenia.Utility.PreviewDefinition preview = new XmlFileReader().ReadPreviewXMLFile(detail, definition);

            Assert.NotNull(preview);
            Assert.Equal(new[] { 1, 2 }, new[] { preview.menuFolderList[0].id, preview.menuFolderList[1].id });
            Assert.Equal(7, preview.menuFolderList[1].matchid);
            Assert.True(preview.menuFolderList[1].selectable);
            Assert.Equal("c:\\trip.mpg", preview.contentTray.contensDef[0].source.filePath);
        }

        [Fact]
        public void PreviewDefinitionWithoutMenuFoldersIsRefused()
        {
            string detail = Path.Combine(m_dir, "detail.xml");
            File.WriteAllText(detail, "<PreviewDetail><MenuFolder id=\"1\" type=\"Top\"/></PreviewDetail>");
            string definition = Path.Combine(m_dir, "definition.xml");
            // Here the detail holds only a menu folder and the definition only an empty tray, and
            // the reader returns null instead of a partial result.
            File.WriteAllText(definition, "<PreviewDefinition><ContentTray/></PreviewDefinition>");

            Assert.Null(new XmlFileReader().ReadPreviewXMLFile(detail, definition));
        }
    }
}
