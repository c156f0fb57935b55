// Stands in for the render engine's output formats.
namespace Poolbar.DataSource.RenderData
{
    public enum ExportMediaType
    {
        AVC_MP4_FLASH,
        MEDIATYPE_AVCHD,
        MEDIATYPE_HDV,
        MEDIATYPE_MPEG2,
        MEDIATYPE_YOUTUBE,
        emtMpeg2Video,
        emtMpeg4Video,
        emtWindowsMediaVideo9,
        emtWindowsMediaVideo9HD,
        MEDIATYPE_NONE,
    }
}
