using System;
using System.Collections.Generic;
using System.IO;
using Bravenia.UI.MusicBox;
using Lanletec.DataSource.MusicData;
using ResourceLoad;
using Xunit;

namespace Tests.SlideShow
{
    // E20: the music picker's file type filter (009 MusicFilter from 015's dialog filter) choosing
    // the files of a folder.
    public class MusicFilterTests
    {
        [Fact]
        public void MusicFilterChoosesTheMusicFilesOfAFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "musicfilter_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Path.Combine(dir, "album.mp3"));
            foreach (string name in new string[] { "a.mp3", "b.WAV", "c.txt", "d.oma", "e.m4a" })
            {
                File.WriteAllText(Path.Combine(dir, name), name);
            }
            try
            {
                // Without the ATRAC library the music types are wav, mp3, ac3 and m4a.
                string pattern = string.Empty;
                SelectAtracFiler.SelectAtracFilerSingleton.SetFileOpenDialogFileType(ref pattern);
                IMusicFilter filter = new MusicFilter("music", pattern);

                List<string> names = new List<string>();
                foreach (string file in MusicFolder.GetFiles(dir, filter.Filter))
                {
                    names.Add(Path.GetFileName(file));
                }
                Assert.Equal(new string[] { "a.mp3", "b.WAV", "e.m4a" }, names.ToArray());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
