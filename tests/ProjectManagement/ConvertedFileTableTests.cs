/*
 * Exercises XmlFileWriter and XmlFileReader on files in a folder of their own for each test. The
 * first subject is the converted-file table, where each record ties a source file and its date to
 * the output made from it. The second is a media file's info with its chapters. xUnit makes a new
 * instance for each test, so the constructor gives every test a fresh folder holding an empty
 * table. Dispose deletes that folder with everything in it.
 */
using System;
using System.Collections;
using System.IO;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Xunit;

namespace Tests.ProjectManagement
{
    public class ConvertedFileTableTests : IDisposable
    {
        private readonly string m_dir;
        private readonly string m_table;

        public ConvertedFileTableTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "midtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            // SetMidFileFormXml makes a missing table itself and then opens it to every Windows
            // user account (WMI); that step does not run under Mono, so the table starts here.
            m_table = Path.Combine(m_dir, "ConvertedFileList.xml");
            // The root element with its Version attribute and no records is the empty table the
            // writer adds to.
            File.WriteAllText(m_table, "<ConvertedFileList Version=\"1.0\"></ConvertedFileList>");
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Builds one record from a source path, its output path and the source's date string.
        /// </summary>
        private static MidFileInfo Entry(string source, string mid, string date)
        {
            MidFileInfo info = new MidFileInfo();
            info.sourceFile = source;
            info.midFile = mid;
            info.SourceDate = date;
            return info;
        }

        private ArrayList ReadTable()
        {
            ArrayList list = new ArrayList();
            // The read is asserted to succeed, so a test stops here if the table cannot be read.
            Assert.True(new XmlFileWriter().GetMidFileFormXml(list, m_table));
            return list;
        }

        [Fact]
        public void ConvertedFilesAreRecordedUpdatedAndRemoved()
        {
            Assert.True(new XmlFileWriter().SetMidFileFormXml(Entry("c:\\a.dvr-ms", "d:\\a.m2ts", "2009/01/01"), m_table));
            Assert.True(new XmlFileWriter().SetMidFileFormXml(Entry("c:\\b.gif", "d:\\b.jpg", "2009/01/02"), m_table));
            // The same source with the same date points the record at the new output.
            Assert.True(new XmlFileWriter().SetMidFileFormXml(Entry("c:\\a.dvr-ms", "d:\\a2.m2ts", "2009/01/01"), m_table));

            // Three writes leave two records. The third write matched the first by source and
            // date, so only that record's output changed and it kept its place first.
            ArrayList list = ReadTable();
            Assert.Equal(2, list.Count);
            Assert.Equal("d:\\a2.m2ts", ((MidFileInfo)list[0]).midFile);
            // A path that does not exist is reported as absent.
            Assert.False(new XmlFileWriter().IsExsitFilePath(Path.Combine(m_dir, "none.xml")));

            // Records are removed by their output path, which leaves the b.gif record.
            Assert.True(new XmlFileWriter().RemoveRecord("d:\\a2.m2ts", m_table));
            list = ReadTable();
            Assert.Equal("c:\\b.gif", ((MidFileInfo)Assert.Single(list)).sourceFile);
        }

        [Fact]
        public void ASourceChangedSinceItsConversionGetsANewRecord()
        {
            new XmlFileWriter().SetMidFileFormXml(Entry("c:\\a.dvr-ms", "d:\\a.m2ts", "2009/01/01"), m_table);
            // Same source with a new date, so the old record stays and a second one follows it.
            new XmlFileWriter().SetMidFileFormXml(Entry("c:\\a.dvr-ms", "d:\\a-new.m2ts", "2010/05/05"), m_table);

            ArrayList list = ReadTable();
            Assert.Equal(new[] { "d:\\a.m2ts", "d:\\a-new.m2ts" }, new[] { ((MidFileInfo)list[0]).midFile, ((MidFileInfo)list[1]).midFile });
        }

        [Fact]
        public void MediaFileInfoWrittenIsReadBackWithItsScenes()
        {
            MediaFileProperty written = new MediaFileProperty();
            written.FileFullPath = "c:\\trip.mpg";
            written.AddChapter(new System.Collections.ObjectModel.Collection<Chapter>
            {
                new Chapter { StartPosition = 0, EndPosition = 150, CutState = true },
                new Chapter { StartPosition = 150, EndPosition = 300, CutState = false }
            });
            string path = Path.Combine(m_dir, "TempVCE.vce");
            // The path goes by ref, so the read below uses whatever path the writer leaves in it.
            Assert.True(new XmlFileWriter().WriteMediaFileInfo(written, ref path));

            MediaFileProperty read = new MediaFileProperty();
            Assert.True(new XmlFileReader().GetMediaFileInfo(read, path));

            Assert.Equal("c:\\trip.mpg", read.FileFullPath);
            Assert.Equal(2, read.ChapterList.Count);
            // Both chapters come back in order with their end positions and cut states.
            Assert.Equal(new long[] { 150, 300 }, new[] { read.ChapterList[0].EndPosition, read.ChapterList[1].EndPosition });
            Assert.Equal(new[] { true, false }, new[] { read.ChapterList[0].CutState, read.ChapterList[1].CutState });
        }
    }
}
