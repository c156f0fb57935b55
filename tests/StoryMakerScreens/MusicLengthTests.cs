using PbCore;
using Xunit;

namespace Tests.StoryMakerScreens
{
    /// <summary>
    /// A picked track's length is read from its play time text ("hh:mm:ss"); the music screen
    /// refuses tracks under 10 seconds or over 30 minutes by it.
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
    }
}
