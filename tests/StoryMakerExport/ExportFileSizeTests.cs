/*
 * Checks the byte estimates of CaculateFileSize for one minute of movie at each MPEG-2, MPEG-4 and
 * AVCHD 1080i quality, and for HDV 1080i. Each expected size is 60 times a per-second rate:
 * 61920000 / 60 = 1032000 bytes a second for NINEMBPS.
 */
using Briradex.Export;
using Xunit;

namespace Tests.StoryMakerExport
{
    /// <summary>
    /// The size a movie file will take, estimated by the file export's detail settings from the
    /// movie length and the chosen quality (video plus audio bytes per second).
    /// </summary>
    public class ExportFileSizeTests
    {
        /// <summary>
        /// The movie length is in milliseconds, and 60000 ms is one minute.
        /// </summary>
        private const double ONE_MINUTE = 60000;

        [Theory]
        [InlineData(MPEG2Videoquality.NINEMBPS, 61920000)]
        [InlineData(MPEG2Videoquality.SIXMBPS, 39420000)]
        [InlineData(MPEG2Videoquality.THREEEMBPS, 20670000)]
        public void Mpeg2SizeFollowsTheQuality(MPEG2Videoquality quality, double bytes)
        {
            Assert.Equal(bytes, CaculateFileSize.ConvertToMpeg2(quality, ONE_MINUTE));
        }

        /// <summary>
        /// AVC_HP_15M minus AVC_MP_9M is 45000000 bytes a minute, which is 750000 a second for 6
        /// steps, or 125000 per step.
        /// </summary>
        [Theory]
        [InlineData(MPEG4Videoquality.AVC_HP_15M, 113460000)]
        [InlineData(MPEG4Videoquality.AVC_MP_9M, 68460000)]
        [InlineData(MPEG4Videoquality.AVC_MP_3M, 23460000)]
        [InlineData(MPEG4Videoquality.HIGHT, 6720000)]
        [InlineData(MPEG4Videoquality.LOW, 3840000)]
        public void Mpeg4SizeFollowsTheQuality(MPEG4Videoquality quality, double bytes)
        {
            Assert.Equal(bytes, CaculateFileSize.ConvertToMpeg4(quality, ONE_MINUTE));
        }

        /// <summary>
        /// HP24 minus HP16 is 60000000 bytes a minute, which is 1000000 a second for 8 steps, again
        /// 125000 per step.
        /// </summary>
        [Theory]
        [InlineData(AVCHD1080iVideoquality.HP24, 181920000)]
        [InlineData(AVCHD1080iVideoquality.HP16, 121920000)]
        [InlineData(AVCHD1080iVideoquality.HP14, 106920000)]
        [InlineData(AVCHD1080iVideoquality.HP9, 69420000)]
        [InlineData(AVCHD1080iVideoquality.HP7, 54420000)]
        [InlineData(AVCHD1080iVideoquality.HP5, 39420000)]
        public void AvchdSizeFollowsTheQuality(AVCHD1080iVideoquality quality, double bytes)
        {
            Assert.Equal(bytes, CaculateFileSize.ConvertToAVCHD1080i(quality, ONE_MINUTE));
        }

        [Fact]
        public void HdvHasOneRate()
        {
            // 190380000 / 60 = 3173000 bytes a second, the only HDV rate.
            Assert.Equal(190380000, CaculateFileSize.ConvertToHDV1080i(ONE_MINUTE));
        }
    }
}
