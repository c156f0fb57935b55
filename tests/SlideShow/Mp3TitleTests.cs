/*
 * Writes small files of zero bytes, some ending in a 128-byte ID3v1 block, into a per-instance
 * temporary folder and checks what GetMp3Title returns. It expects the tag's title with trailing
 * spaces trimmed, an empty string when there is no tag or the file is shorter than one, and null
 * for a non-.mp3 file or a missing path.
 */
using System;
using System.IO;
using System.Text;
using Bravenia.UI.SliderShowSetting;
using Xunit;

namespace Tests.SlideShow
{
    // E20: the slideshow music page names each MP3 by the title of its ID3v1 tag (006 GetMp3Info).
    public class Mp3TitleTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "mp3title_" + Guid.NewGuid().ToString("N"));

        public Mp3TitleTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Writes audioBytes zero bytes first. A tag is appended only when tagStart is given, with
        /// the title at offset 3 and "Artist" at offset 33, and the rest left zero.
        /// </summary>
        private string WriteFile(string name, int audioBytes, string tagStart, string title)
        {
            string path = Path.Combine(m_dir, name);
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                stream.Write(new byte[audioBytes], 0, audioBytes);
                if (tagStart != null)
                {
                    // ID3v1: "TAG", a 30-byte title padded with NUL, then artist, album, year,
                    // comment and genre up to 128 bytes.
                    byte[] tag = new byte[128];
                    Encoding.ASCII.GetBytes(tagStart).CopyTo(tag, 0);
                    Encoding.ASCII.GetBytes(title).CopyTo(tag, 3);
                    Encoding.ASCII.GetBytes("Artist").CopyTo(tag, 33);
                    stream.Write(tag, 0, tag.Length);
                }
            }
            return path;
        }

        [Fact]
        public void TitleIsReadFromTheId3v1Tag()
        {
            // The trailing space in the title is trimmed, and the upper-case .MP3 extension is
            // still accepted.
            string path = WriteFile("song.MP3", 400, "TAG", "Summer Breeze ");
            Assert.Equal("Summer Breeze", new GetMp3Info().GetMp3Title(path));
        }

        [Fact]
        public void FileWithoutTagHasAnEmptyTitle()
        {
            string path = WriteFile("untagged.mp3", 400, null, null);
            Assert.Equal(string.Empty, new GetMp3Info().GetMp3Title(path));
        }

        [Fact]
        public void FileShorterThanATagHasAnEmptyTitle()
        {
            // Twenty bytes cannot hold the 128-byte tag.
            string path = WriteFile("short.mp3", 20, null, null);
            Assert.Equal(string.Empty, new GetMp3Info().GetMp3Title(path));
        }

        [Fact]
        public void OnlyMp3FilesHaveATitle()
        {
            string path = WriteFile("song.wav", 400, "TAG", "Summer Breeze");
            // The result is null, not empty, for a .wav file even with a valid tag, and for a path
            // that does not exist.
            Assert.Null(new GetMp3Info().GetMp3Title(path));
            Assert.Null(new GetMp3Info().GetMp3Title(Path.Combine(m_dir, "missing.mp3")));
        }
    }
}
