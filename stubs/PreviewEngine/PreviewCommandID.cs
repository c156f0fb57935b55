// Stands in for the command codes of the preview engine (timeline player, file player and the
// text preview of the title dialog).
namespace Poolbar.DataSource.PreviewData
{
    public enum PreviewCommandID
    {
        PreviewCommandID_Play,
        PreviewCommandID_Stop,
        PreviewCommandID_Pause,
        PreviewCommandID_Seek,
        PreviewCommandID_SetVolume,
        StartPreviewMovie,
        StopPreviewMovie,
        PausePreviewMovie,
        SeekMovie,
        FastForward,
        SetCurrentPlay,
        PLAY_CMD,
        STOP_CMD,
        TextEditDisableBegin,
        TextEditDisableEnd,
        TimeLineRelease,
        DestoryResource,
    }
}
