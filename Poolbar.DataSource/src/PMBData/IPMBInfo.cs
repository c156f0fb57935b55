namespace Poolbar.DataSource.PMBData
{
    /// <summary>
    /// What the photo manager knows of a file.
    /// </summary>
    public interface IPMBInfo
    {
        /// <summary>
        /// When it was shot, as a date string; empty when unknown.
        /// </summary>
        string DateTime { get; }
    }
}
