namespace PbCore
{
    /// <summary>
    /// Where the software update stands, as the screens show it.
    /// </summary>
    public enum DownloadType
    {
        NotDownLoad,
        UnDownload,
        Downloadding,
        DownloadRunning,
        PausedInit,
        Stopping,
        Updateing,
        UpdateCanceled,
        DownloadComplete,
        DownloadCompleted,
        Completed,
        DownloadType_Idle,
        DownloadType_Check,
        DownloadType_DownloadFile,
    }
}
