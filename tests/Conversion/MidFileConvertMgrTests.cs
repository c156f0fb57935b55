/*
 * The mid-file conversion manager records a finished conversion in its table and hands the
 * converted file back in place of its source until the source's write time changes. The table path
 * is read from a registry value, so the test saves that value, points it at a new table in a temp
 * folder, and restores it in finally. The steps follow the progress window: GetMidFilePath, a copy
 * standing in for the converter, SetConvertedFile, and then two CheckFileState calls, before and
 * after the source is touched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Bravenia.UI.Base;
using Bravenia.Utility;
using Xunit;

namespace Tests.Conversion
{
    public class MidFileConvertMgrTests
    {
        [Fact]
        public void AConversionEnteredInTheTableIsReusedUntilItsSourceChanges()
        {
            string dir = Path.Combine(Path.GetTempPath(), "midconv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            RegistryEditor registry = new RegistryEditor();
            // The current value is read first so the finally block can put it back.
            string oldTable = registry.ReadValue(PelvovanProject.TMJ4, TemujinModule.NONE, "ConvertedFileManagementFilePath");
            try
            {
                // The table is made here: making it opens it to every Windows user, which Mono cannot.
                string table = Path.Combine(dir, "ConvertedFileList.xml");
                // An empty table with only its version attribute; the manager adds the entry to
                // it.
                File.WriteAllText(table, "<ConvertedFileList Version=\"1.0\"></ConvertedFileList>");
                registry.WriteValue(PelvovanProject.TMJ4, TemujinModule.NONE, "ConvertedFileManagementFilePath", table);
                string source = Path.Combine(dir, "clip.dvr-ms");
                File.WriteAllText(source, "movie");

                // What the progress window does for each file the converter reports done.
                MidFileConvertMgr mgr = MidFileConvertMgr.GetMidFileConvertMgr();
                // The path must land in the test folder, which holds both the table and the
                // source.
                string midFile = mgr.GetMidFilePath(source);
                Assert.Equal(dir, Path.GetDirectoryName(midFile));
                // The copy plays the converter's part, so the mid file exists before it is
                // registered.
                File.Copy(source, midFile);
                Assert.True(mgr.SetConvertedFile(source, midFile));

                ArrayList sources = new ArrayList { source };
                ArrayList toConvert = new ArrayList();
                // False means nothing needs converting, and the list is edited in place: its entry
                // is swapped for the mid file.
                Assert.False(mgr.CheckFileState(sources, new ArrayList(), toConvert, new List<int>()));
                Assert.Equal(midFile, sources[0]);

                // Moving the write time five minutes ahead makes the recorded entry no longer
                // match the source.
                File.SetLastWriteTime(source, DateTime.Now.AddMinutes(5));
                // A new list is needed because the call above replaced the entry with the mid file
                // path.
                sources = new ArrayList { source };
                Assert.True(mgr.CheckFileState(sources, new ArrayList(), toConvert, new List<int>()));
                Assert.Equal(source, toConvert[0]);
            }
            finally
            {
                // Restored even when an assertion fails, so the registry keeps pointing at the
                // table it held before.
                registry.WriteValue(PelvovanProject.TMJ4, TemujinModule.NONE, "ConvertedFileManagementFilePath", oldTable);
                Directory.Delete(dir, true);
            }
        }
    }
}
