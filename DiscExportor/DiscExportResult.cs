namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// How a disc export step ended: well, failed in the authoring server or burner (its code from
    /// GetLastError), failed in the system, or stopped for want of room on the local disk.
    /// </summary>
    public enum DiscExportResult
    {
        DISC_EXPORT_SUCCESS = 0,
        DISC_EXPORT_FAIL_SDK,
        DISC_EXPORT_FAIL_SYS,
        DISC_EXPORT_LOCAL_NOSPACE,
    }
}
