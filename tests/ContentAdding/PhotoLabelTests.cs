/*
 * Runs the photo-manager label add end to end: it writes a label list beside the test binaries
 * that labels two of three new pictures, checks that the editor sees label info for the files,
 * makes the label playlists and then adds the files. The file as shipped is read first and written
 * back in finally, where the temporary folder and the shared StateManager also go, so later tests
 * see neither the labels nor the edits.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Bravenia.Logic;
using Bravenia.Model;
using Bravenia.Utility.StateManagerLogic;
using Temujin.Model;
using Xunit;

namespace Tests.ContentAdding
{
    // E12: pictures dragged from the photo manager and added "by label", as FileAddControler does
    // (IsPMBLabelInfo, then CreatePlaylistByLabelFromPMB and AddMediaSourceFromPMB), with the
    // labels listed in PMBLabels.xml beside the program.
    [Collection("StateManager")]
    public class PhotoLabelTests
    {
        [Fact]
        public void EachLabelGetsAPlaylistOfItsPicturesAndTheUnlabelledOnesTheNoLabelPlaylist()
        {
            string labelsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PMBLabels.xml");
            string shipped = File.ReadAllText(labelsFile);
            string dir = Path.Combine(Path.GetTempPath(), "PhotoLabel" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ArrayList files = new ArrayList();
            foreach (string name in new[] { "beach.jpg", "family.jpg", "street.jpg" })
            {
                files.Add(Path.Combine(dir, name));
                File.WriteAllBytes((string)files[files.Count - 1], new byte[] { 1 });
            }
            // beach.jpg has Holiday, family.jpg has Holiday and Family, and street.jpg has none;
            // the paths written are the same strings that are added below.
            File.WriteAllText(labelsFile, "<PMBLabels><File Path=\"" + files[0] + "\"><Label>Holiday</Label></File>" +
                "<File Path=\"" + files[1] + "\"><Label>Holiday</Label><Label>Family</Label></File></PMBLabels>");
            try
            {
                ContentsEditor editor = new ContentsEditor();
                editor.SetContentsModel(new ContentsModel());
                editor.SetIUndoRedo(new UndoRedo());
                editor.SetNoLableStringResource("No label");
                SourceAddError error = SourceAddError.None;

                Assert.True(editor.IsPMBLabelInfo(files));
                editor.SetPlaylistNumRule(FileType.IMAGE, 10);
                editor.CreatePlaylistByLabelFromPMB(FileType.IMAGE, files, false, ref error);
                editor.AddMediaSourceFromPMB(FileType.IMAGE, files, false, false, ref error);

                Assert.Equal(SourceAddError.None, error);
                Assert.Equal(3, editor.GetTrayBindingData().Count);
                // Three files give three tray entries although family.jpg is in two playlists; the
                // test expects the label playlists in the order the labels first appear, then
                // street.jpg alone in the playlist named by the no-label string set above.
                Assert.Equal(new[] { "Holiday:beach.jpg,family.jpg", "Family:family.jpg", "No label:street.jpg" },
                    editor.GetUIBindingData(FileType.IMAGE).Select(playlist => playlist.Name + ":" + string.Join(",", playlist.ContentsData.Select(file => file.FileName))));
            }
            finally
            {
                // Writes back the shipped label list even when an assertion fails.
                File.WriteAllText(labelsFile, shipped);
                Directory.Delete(dir, true);
                StateManager.GetStateManagerInstance().Dispose();
            }
        }
    }
}
