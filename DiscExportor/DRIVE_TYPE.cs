namespace Bravenia.Logic.DiscExportor
{
    /// <summary>The kind of drive a disk space check speaks of.</summary>
    public enum DRIVE_TYPE
    {
        DRIVE_LOCAL = 0,
        DRIVE_BURNER,
    }
}
