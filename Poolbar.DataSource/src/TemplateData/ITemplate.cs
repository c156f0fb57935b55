namespace Poolbar.DataSource.TemplateData
{
    /// <summary>
    /// A movie template: its music, category and picture.
    /// </summary>
    public interface ITemplate
    {
        string Uuid { get; }

        string AudioFile { get; }

        string AudioTitle { get; }

        string CategoryId { get; }

        /// <summary>
        /// The music channel that holds the template's recommended music (a number as text).
        /// </summary>
        string MusicChannelID { get; }

        string ThumbnailPath { get; }
    }
}
