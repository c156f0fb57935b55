/*
 * Builds a one-playlist DVD project and drives the disc exporter against a DiscBurner.xml
 * rewritten for each test. That file lists a single drive, E, whose Folder is a temp directory, so
 * whatever the export writes "to the disc" lands there and can be inspected. Each test chooses the
 * authoring server, the detector and drive E, then calls an export method. Success or failure is
 * judged from the return value, an ExportWatcher's callbacks and the contents of the disc folder.
 * The free-space tests call CheckDiskSpace directly, and the second makes a sparse source larger
 * than the drive's free space.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using ASProxy;
using Bravenia.Logic.DiscExportor;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Temujin.Model;
using Xunit;

namespace Tests.DiscCreation
{
    /// <summary>
    /// The disc export of the editor (E18): the export definition of a DVD project (016
    /// ProjectConverter) handed by the disc exporter to the authoring server, and the burner
    /// drive listed in DiscBurner.xml beside the program; the local free space check.
    /// </summary>
    public class DiscExportTests : IDisposable
    {
        /// <summary>
        /// SelectDrive takes the letter as an sbyte; 'E' must match the Letter attribute written to
        /// DiscBurner.xml.
        /// </summary>
        private const sbyte DRIVE_E = (sbyte)'E';

        private readonly string m_dir;
        private readonly string m_disc;
        /// <summary>
        /// The file sits in the program's base directory, so tests overwrite the copy the program
        /// ships with.
        /// </summary>
        private readonly string m_burnerFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DiscBurner.xml");
        private readonly string m_shippedBurnerFile;

        public DiscExportTests()
        {
            // The existing content is kept so Dispose can restore it; null means there was none,
            // and Dispose deletes the test's file.
            m_shippedBurnerFile = File.Exists(m_burnerFile) ? File.ReadAllText(m_burnerFile) : null;
            m_dir = Path.Combine(Path.GetTempPath(), "discexporttest-" + Guid.NewGuid().ToString("N"));
            m_disc = Path.Combine(m_dir, "disc");
            Directory.CreateDirectory(m_disc);
            // The single Drive entry maps letter E to m_disc, which is the folder the tests
            // inspect after writing.
            File.WriteAllText(m_burnerFile,
                "<DiscBurner><Drive Letter=\"E\" Name=\"E:\\ DVD-RW\" Folder=\"" + m_disc + "\" MediaType=\"DVD5_DVDM_R\" Capacity=\"4700372992\"/></DiscBurner>");
        }

        /// <summary>
        /// xUnit calls this after every test, because it builds a new instance for each test.
        /// </summary>
        public void Dispose()
        {
            if (m_shippedBurnerFile != null)
            {
                File.WriteAllText(m_burnerFile, m_shippedBurnerFile);
            }
            else
            {
                File.Delete(m_burnerFile);
            }
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Ended is set by both ExportCompleted and ExportFailed, so a signal alone does not mean
        /// success; Completed tells them apart. ImageMade becomes true once the file conversion's
        /// total percent reaches 100.
        /// </summary>
        private class ExportWatcher : IDiscExportCallbackRef
        {
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);
            public bool Completed;
            public bool ImageMade;

            public void FileConvertProgress(uint state, uint percent, uint totalPercent)
            {
                if (totalPercent == 100)
                {
                    ImageMade = true;
                }
            }

            public void DiscWriteProgress(uint percent, uint totalPercent)
            {
            }

            public void ExportCompleted()
            {
                Completed = true;
                Ended.Set();
            }

            public void ExportFailed(DiscExportResult result)
            {
                Ended.Set();
            }
        }

        /// <summary>A DVD project with one playlist holding the movie.</summary>
        private static ProjectManager DvdProject(string movie)
        {
            // The project is new, so the movie added below is the only tray item, at index 0.
            ProjectManager manager = new ProjectManager();
            ContentsModel contents = manager.GetContentsModel();
            SourceAddError error = SourceAddError.None;
            contents.AddMediaSource(new ArrayList { movie }, null, false, false, ref error);
            MediaFileProperty file = contents.GetTrayBindingData()[0];
            // Gives the tray item a duration and an out point before it is put into the playlist.
            file.OriDuration = 10000;
            file.OutPointFrame = 300;
            PlaylistData playlist = contents.CreatePlaylist(FileType.VIDEO, "Trip", false);
            contents.AddMediaFile(new ArrayList { file.ID }, playlist, false);
            // The format and title are set after the contents; the preview and export tests read
            // both from the disc model.
            manager.GetDiscModel().GetDiscFormat().SetDiscFormat(DISC_FORMAT.DVD);
            manager.GetDiscModel().SetDiscTitle("Holiday");
            return manager;
        }

        private static DiscExport ExporterWithDriveE(ProjectManager manager)
        {
            DiscExport exporter = new DiscExport(manager);
            // Order matters: the authoring server and the detector exist before SelectDrive asks
            // for drive E.
            exporter.CreateAuthoringServer2(LangType.LANG_EN);
            exporter.CreateDetector();
            Assert.Equal(AuthoringServerResult.ASR_OK, exporter.SelectDrive(DRIVE_E));
            return exporter;
        }

        [Fact]
        public void DvdProjectIsMadeIntoAnImageAndWrittenToTheDisc()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            File.WriteAllBytes(movie, new byte[] { 1, 2, 3 });
            DiscExport exporter = ExporterWithDriveE(DvdProject(movie));
            ExportWatcher watcher = new ExportWatcher();

            // The call returns success at once; the rest of the export is reported through the
            // watcher.
            Assert.Equal(DiscExportResult.DISC_EXPORT_SUCCESS, exporter.ExportDisc(false, watcher));

            Assert.True(watcher.Ended.WaitOne(10000));
            Assert.True(watcher.ImageMade);
            Assert.True(watcher.Completed);
            // The written file keeps the movie's name after a prefix that the test does not check.
            Assert.Contains(Directory.GetFiles(m_disc), file => file.EndsWith("_trip.mpg"));
        }

        [Fact]
        public void ProjectNamingAMissingFileIsRefusedBeforeTheDiscIsTouched()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            File.WriteAllBytes(movie, new byte[] { 1, 2, 3 });
            DiscExport exporter = ExporterWithDriveE(DvdProject(movie));
            // Deleted after the project is built, so the project names a file that is gone.
            File.Delete(movie);
            ExportWatcher watcher = new ExportWatcher();

            // The export is refused synchronously: FAIL_SDK, with ERROR_FILE as the last error. No
            // callback arrives within 500 ms, and the disc folder stays empty.
            Assert.Equal(DiscExportResult.DISC_EXPORT_FAIL_SDK, exporter.ExportDisc(false, watcher));

            Assert.Equal((uint)AuthoringServerResult.ERROR_FILE, exporter.GetLastError());
            Assert.False(watcher.Ended.WaitOne(500));
            Assert.Empty(Directory.GetFileSystemEntries(m_disc));
        }

        [Fact]
        public void BdjUpdateIsAddedToWhatTheDiscHolds()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            File.WriteAllBytes(movie, new byte[] { 1, 2, 3 });
            // A file already on the disc, which the BD-J update has to leave in place.
            File.WriteAllText(Path.Combine(m_disc, "earlier.m2ts"), "earlier");
            DiscExport exporter = ExporterWithDriveE(DvdProject(movie));
            ExportWatcher watcher = new ExportWatcher();

            Assert.Equal(DiscExportResult.DISC_EXPORT_SUCCESS, exporter.UpdateBDJDisc(watcher));

            Assert.True(watcher.Ended.WaitOne(10000));
            Assert.True(watcher.Completed);
            Assert.True(File.Exists(Path.Combine(m_disc, "earlier.m2ts")));
            Assert.True(File.Exists(Path.Combine(m_disc, "Definition.xml")));
        }

        [Fact]
        public void DiskSpaceCheckPassesAProjectThatFitsTheWorkDrive()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            File.WriteAllBytes(movie, new byte[] { 1, 2, 3 });
            DiscExport exporter = new DiscExport(DvdProject(movie));

            // A three-byte movie fits, so no drive is reported as short of space.
            Assert.Equal(DiscExportResult.DISC_EXPORT_SUCCESS, exporter.CheckDiskSpace(0));
            Assert.Equal(0, exporter.GetErrorDriveCount());
        }

        [Fact]
        public void DiskSpaceCheckReportsTheWorkDriveWithTheSpaceStillMissing()
        {
            string movie = Path.Combine(m_dir, "trip.mpg");
            DriveInfo tempDrive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Path.GetTempPath())));
            using (FileStream stream = new FileStream(movie, FileMode.Create))
            {
                // A sparse file larger than the free space of the drive by 1 GB.
                stream.SetLength(tempDrive.AvailableFreeSpace + (1L << 30));
            }
            DiscExport exporter = new DiscExport(DvdProject(movie));

            Assert.Equal(DiscExportResult.DISC_EXPORT_LOCAL_NOSPACE, exporter.CheckDiskSpace(0));

            // Only the temp drive, which holds the movie, is reported.
            Assert.Equal(1, exporter.GetErrorDriveCount());
            DiskSpaceCheckErrorInfo errorInfo = new DiskSpaceCheckErrorInfo();
            exporter.GetErrorDriveInfo(0, errorInfo);
            Assert.Equal(tempDrive.Name, errorInfo.drive);
            // About 1 GB (in KB) is missing; the free space moves a little while the test runs.
            Assert.InRange(errorInfo.requiredDiskSpace, 1000000u, 1100000u);
        }
    }
}
