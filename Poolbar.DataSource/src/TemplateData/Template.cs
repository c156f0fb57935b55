using System.Collections.Generic;

namespace Poolbar.DataSource.TemplateData
{
    /// <summary>
    /// A template with its titles.
    /// </summary>
    public class Template : List<ITitle>, ITemplate
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Uuid { get; set; }

        public string AudioFile { get; set; }

        public string AudioTitle { get; set; }

        public string CategoryId { get; set; }

        public string MusicChannelID { get; set; }

        public string ThumbnailPath { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The template's sample movie.
        /// </summary>
        public string MovieFile { get; set; }

        /// <summary>
        /// The template's picture in the lists.
        /// </summary>
        public string PictureFile { get; set; }

        public string CategoryName { get; set; }
    }
}
