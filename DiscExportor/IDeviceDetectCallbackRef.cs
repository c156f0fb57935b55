namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// How the drive watcher tells its listener that a disc went into or out of a drive (the drive
    /// letter as a signed byte).
    /// </summary>
    public interface IDeviceDetectCallbackRef
    {
        void DiskInsert(sbyte driver);
        void DiskEject(sbyte driver);
    }
}
