namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// A movie or photo file added to the project.
    /// </summary>
    public interface IMaterial
    {
        string Filename { get; }

        /// <summary>
        /// When it was shot, as a date string.
        /// </summary>
        string DateTime { get; set; }

        /// <summary>
        /// Width divided by height.
        /// </summary>
        double Aspect { get; }

        /// <summary>
        /// Length in milliseconds (0 for a photo).
        /// </summary>
        ulong Timelength { get; }
    }
}
