// Stands in for the native reader of a music file's information (title, artist, genre, play
// time); the tags are read with TagLibSharp. A file it cannot read gives empty texts and a
// play time of "00:00:00".
using System;
using System.Globalization;

namespace Poolbar.FileSelect
{
    public class CMusicInfo : IDisposable
    {
        private readonly string m_Title = string.Empty;
        private readonly string m_Artist = string.Empty;
        private readonly string m_Genre = string.Empty;
        private readonly TimeSpan m_Duration = TimeSpan.Zero;

        public CMusicInfo(string fileName)
        {
            try
            {
                using (TagLib.File file = TagLib.File.Create(fileName))
                {
                    m_Title = file.Tag.Title ?? string.Empty;
                    m_Artist = file.Tag.FirstPerformer ?? string.Empty;
                    m_Genre = file.Tag.FirstGenre ?? string.Empty;
                    m_Duration = file.Properties == null ? TimeSpan.Zero : file.Properties.Duration;
                }
            }
            catch (Exception)
            {
                // Not a music file this reader knows: the information stays empty.
            }
        }

        public object GetProperty(MusicInfoPropertyID id)
        {
            switch (id)
            {
                case MusicInfoPropertyID.TITLE:
                    return m_Title;
                case MusicInfoPropertyID.ARTIST:
                    return m_Artist;
                case MusicInfoPropertyID.GENRE:
                    return m_Genre;
                case MusicInfoPropertyID.DURATION:
                    return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}",
                        (int)m_Duration.TotalHours, m_Duration.Minutes, m_Duration.Seconds);
                default:
                    return string.Empty;
            }
        }

        public void Dispose()
        {
        }
    }
}
