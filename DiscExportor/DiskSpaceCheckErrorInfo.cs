namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// A drive that lacks room for the export: its root, its kind, and the space still missing
    /// on it in KB.
    /// </summary>
    public class DiskSpaceCheckErrorInfo
    {
        public string drive;
        public DRIVE_TYPE driveType;
        public uint requiredDiskSpace;
    }
}
