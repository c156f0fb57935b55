using Poolbar.DataSource.RenderData;
using Poolbar.DataSource.TemplateData;

namespace PbCore
{
    /// <summary>
    /// The export settings' stored values (PBEnvironment keeps them as numbers, in the order of the
    /// choices of the file export dialogs) and the render engine codes they stand for. A *_NONE
    /// value marks a setting not worked out yet.
    /// </summary>
    public static class Define
    {
        public const ExportMediaType MEDIA_NONE = ExportMediaType.MEDIATYPE_NONE;
        public const ExportMediaType MEDIA_MP4 = ExportMediaType.MEDIATYPE_YOUTUBE;
        public const ExportMediaType MEDIA_MPEG2 = ExportMediaType.MEDIATYPE_MPEG2;
        public const ExportMediaType MEDIA_AVCHD_1080P = ExportMediaType.MEDIATYPE_AVCHD;
        public const ExportMediaType MEDIA_AVCHD_1080I = ExportMediaType.MEDIATYPE_HDV;

        public const RenderAVCHDQuality RENDER_AVCHD_NONE = RenderAVCHDQuality.AVCHD_COUNT;
        public const RenderAVCHDQuality RENDER_AVCHD_HIGH = RenderAVCHDQuality.HP24;
        public const RenderAVCHDQuality RENDER_AVCHD_NORMAL = RenderAVCHDQuality.HP16;
        public const RenderAVCHDQuality RENDER_AVCHD_LOW = RenderAVCHDQuality.HP9;

        public const RenderMPEG2Quality RENDER_MPEG2_NONE = RenderMPEG2Quality.MPEG2_COUNT;
        public const RenderMPEG2Quality RENDER_MPEG2_HIGH = RenderMPEG2Quality.MPEG2_Highest;
        public const RenderMPEG2Quality RENDER_MPEG2_NORMAL = RenderMPEG2Quality.MPEG2_High;
        public const RenderMPEG2Quality RENDER_MPEG2_LOW = RenderMPEG2Quality.MPEG2_Normal;

        public const RenderMP4AVCQuality RENDER_MP4AVC_NONE = RenderMP4AVCQuality.MP4_COUNT;
        public const RenderMP4AVCQuality RENDER_MP4AVC_MP4_1080P = RenderMP4AVCQuality.AVC_HP_15M;
        public const RenderMP4AVCQuality RENDER_MP4AVC_MP4_720P = RenderMP4AVCQuality.AVC_MP_9M;
        public const RenderMP4AVCQuality RENDER_MP4AVC_MP4_480P = RenderMP4AVCQuality.AVC_MP_3M;
        public const RenderMP4AVCQuality RENDER_MP4AVC_PC_CINEMA_HIGH = RenderMP4AVCQuality.MP4_HIGHT;
        public const RenderMP4AVCQuality RENDER_MP4AVC_PC_CINEMA_NORMAL = RenderMP4AVCQuality.MP4_NORMAL_LOW;
        public const RenderMP4AVCQuality RENDER_MP4AVC_PC_CINEMA_LOW = RenderMP4AVCQuality.MP4_LOW;

        public const RenderAspectType RENDER_ASPECT_STANDARD = RenderAspectType.Standard;
        public const RenderAspectType RENDER_ASPECT_STANDARD_PAL = RenderAspectType.StandardPal;
        public const RenderAspectType RENDER_ASPECT_WIDE = RenderAspectType.Wide;

        public const ExportStandar RENDER_STANDARD_NONE = ExportStandar.None;
        public const ExportStandar RENDER_STANDARD_NTSC = ExportStandar.NTSC;
        public const ExportStandar RENDER_STANDARD_PAL = ExportStandar.PAL;

        public const RenderEnhanceVideo RENDER_ENHANCEVIDEO_NONE = RenderEnhanceVideo.None;
        public const RenderEnhanceVideo RENDER_ENHANCEVIDEO_ENABLE = RenderEnhanceVideo.Enable;

        /// <summary>
        /// PBEnvironment.UseFor: the movie use choices of the file export page.
        /// </summary>
        public enum ExportUseFor
        {
            ExportUseForHD,
            ExportUseForWeb,
            ExportUseForSD,
        }

        /// <summary>
        /// PBEnvironment.HDType: 1 is the 1080i (HDV) file, 0 the AVCHD one.
        /// </summary>
        public enum HDType
        {
            Type1080P,
            Type1080I,
        }

        /// <summary>
        /// PBEnvironment.AVCHDQuality: the AVCHD quality choices, highest first.
        /// </summary>
        public enum AVCHDQuality
        {
            QualityHigh,
            QualityNormal,
            QualityLow,
        }

        /// <summary>
        /// PBEnvironment.MPEG2Quality: the MPEG-2 quality choices, highest first.
        /// </summary>
        public enum MPEG2Quality
        {
            QualityHigh,
            QualityNormal,
            QualityLow,
        }

        /// <summary>
        /// PBEnvironment.MP4Quality: the MP4 quality choices of the detail settings dialog.
        /// </summary>
        public enum WebMP4Quality
        {
            QualityWeb1080,
            QualityWeb720,
            QualityWeb480,
            QualityPccLow,
            QualityPccNormal,
            QualityPccHigh,
        }

        /// <summary>
        /// PBEnvironment.Format: the video standard.
        /// </summary>
        public enum Standar
        {
            StandarNtsc,
            StandarPal,
        }

        /// <summary>
        /// PBEnvironment.Optimize: 0 exports as it is, 1 enhances the video.
        /// </summary>
        public enum Optimize
        {
            Standard,
            Enhance,
        }

        /// <summary>
        /// PBEnvironment.WithLabels: whether the exported file is put under photo manager labels.
        /// </summary>
        public enum ChangeExportOption
        {
            NoneLabel,
            WithLabel,
        }

        /// <summary>
        /// The project's frame shapes.
        /// </summary>
        public static class ProjectAspect
        {
            public const AspectType NTSC43 = AspectType.V4x3;
            public const AspectType NTSC169 = AspectType.V16x9;
            public const AspectType PAL43 = AspectType.V4x3PAL;
        }
    }
}
