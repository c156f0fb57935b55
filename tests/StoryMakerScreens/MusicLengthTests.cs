using System.IO;
using System.Text;
using PbCore;
using Xunit;

namespace Tests.StoryMakerScreens
{
    /// <summary>
    /// A picked track's length is read from its play time text ("hh:mm:ss"), or from the music
    /// library in milliseconds; the music screen refuses tracks under 10 seconds or over 30
    /// minutes by it.
    /// </summary>
    public class MusicLengthTests
    {
        [Fact]
        public void PlayTimeText_GivesItsMilliseconds()
        {
            Assert.Equal(3723000, TimeStringConverter.HHMMSSToMsec("01:02:03"));
        }

        [Fact]
        public void TextThatIsNoTime_GivesMinusOne()
        {
            Assert.Equal(-1, TimeStringConverter.HHMMSSToMsec("unknown"));
        }

        [Fact]
        public void OwnTwelveSecondTrack_IsTwelveSecondsLongInTheLibrary()
        {
            string file = Path.Combine(Path.GetTempPath(), "TwelveSeconds.wav");
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                // 8 kHz, 8 bits, mono: 8000 bytes a second.
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + 96000);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(8000);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(96000);
                writer.Write(new byte[96000]);
            }
            try
            {
                Assert.Equal(12000, PbChannelMgr.GetMusicInfo(file).Duration);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
