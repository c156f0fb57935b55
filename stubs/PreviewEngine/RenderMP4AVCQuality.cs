// Stands in for the render engine's MP4 (AVC) quality codes.
namespace Poolbar.DataSource.RenderData
{
    public enum RenderMP4AVCQuality
    {
        MP4_LOW,
        MP4_NORMAL_LOW,
        MP4_HIGHT,
        AVC_MP_3M,
        AVC_MP_9M,
        AVC_HP_15M,
        WebUpload_MODE,
        WebUpload_HD_MODE,
        Download_MODE,
        Download_HG_MODE,
        MP4_COUNT,
    }
}
