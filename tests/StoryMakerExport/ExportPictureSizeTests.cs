/*
 * Checks the width and height that PbExportManager.InitializeWidthAndHeight works out from
 * PBEnvironment.UseFor, ExportFileType, AVCHDQuality and MP4AVCQuality, all of them static
 * settings. Each case sets all four through Size before reading the result. PBEnvironment.UseFor
 * is saved in the constructor and restored in Dispose, because xUnit runs each case on a new
 * instance while the value is shared by the whole process.
 */
using System;
using Briradex.Export;
using PbCore;
using Poolbar.DataSource.RenderData;
using Xunit;

namespace Tests.StoryMakerExport
{
    /// <summary>
    /// The picture size of an exported movie file, worked out by PbExportManager from what the
    /// movie is for (PBEnvironment.UseFor), its file type and its quality.
    /// </summary>
    public class ExportPictureSizeTests : IDisposable
    {
        private readonly int m_UseFor;

        public ExportPictureSizeTests()
        {
            m_UseFor = PBEnvironment.UseFor;
        }

        public void Dispose()
        {
            PBEnvironment.UseFor = m_UseFor;
        }

        /// <summary>
        /// InitializeWidthAndHeight is called last, after all four inputs have been set.
        /// </summary>
        private static void Size(Define.ExportUseFor useFor, ExportMediaType fileType, RenderAVCHDQuality avchd, RenderMP4AVCQuality mp4)
        {
            PBEnvironment.UseFor = (int)useFor;
            PbExportManager.ExportFileType = fileType;
            PbExportManager.AVCHDQuality = avchd;
            PbExportManager.MP4AVCQuality = mp4;
            PbExportManager.InitializeWidthAndHeight();
        }

        /// <summary>
        /// In HD mode the height is always 1080 and only the width changes: 1080i at high quality
        /// and 1080p at low give 1440, while 1080p at high and at normal give 1920.
        /// </summary>
        [Theory]
        [InlineData(Define.MEDIA_AVCHD_1080I, Define.RENDER_AVCHD_HIGH, 1440)]
        [InlineData(Define.MEDIA_AVCHD_1080P, Define.RENDER_AVCHD_HIGH, 1920)]
        [InlineData(Define.MEDIA_AVCHD_1080P, Define.RENDER_AVCHD_NORMAL, 1920)]
        [InlineData(Define.MEDIA_AVCHD_1080P, Define.RENDER_AVCHD_LOW, 1440)]
        public void HdMoviesAre1080HighAndAsWideAsTheirTypeAndQuality(ExportMediaType fileType, RenderAVCHDQuality quality, uint width)
        {
            Size(Define.ExportUseFor.ExportUseForHD, fileType, quality, Define.RENDER_MP4AVC_NONE);

            Assert.Equal(width, PbExportManager.VideoWidth);
            Assert.Equal(1080u, PbExportManager.VideoHeight);
        }

        [Theory]
        [InlineData(Define.RENDER_MP4AVC_MP4_1080P, 1920, 1080)]
        [InlineData(Define.RENDER_MP4AVC_MP4_720P, 1280, 720)]
        [InlineData(Define.RENDER_MP4AVC_MP4_480P, 640, 480)]
        [InlineData(Define.RENDER_MP4AVC_PC_CINEMA_HIGH, 320, 240)]
        public void WebMoviesTakeTheSizeOfTheirQuality(RenderMP4AVCQuality quality, uint width, uint height)
        {
            // In web mode with MP4, the size follows the MP4 quality alone, and the AVCHD quality
            // is NONE.
            Size(Define.ExportUseFor.ExportUseForWeb, Define.MEDIA_MP4, Define.RENDER_AVCHD_NONE, quality);

            Assert.Equal(width, PbExportManager.VideoWidth);
            Assert.Equal(height, PbExportManager.VideoHeight);
        }

        [Fact]
        public void SdMoviesAre720By480()
        {
            // The SD case passes an AVCHD quality and an MP4 quality yet expects 720 by 480, so
            // neither quality affects the SD size.
            Size(Define.ExportUseFor.ExportUseForSD, Define.MEDIA_MPEG2, Define.RENDER_AVCHD_HIGH, Define.RENDER_MP4AVC_MP4_1080P);

            Assert.Equal(720u, PbExportManager.VideoWidth);
            Assert.Equal(480u, PbExportManager.VideoHeight);
        }
    }
}
