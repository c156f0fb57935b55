// Stands in for the music library of the movie maker: each music channel is a folder
// Music\<channel number> beside the program holding its tracks; a channel's picture is its
// folder's thumbnail.png. No track is decoded: the name is the file name, the artist is not
// known, the length is read from the file's header.
using System;
using System.Collections.Generic;
using System.IO;
using Poolbar.DataSource.MusicData;
using Poolbar.DataSource.PreviewData;

namespace Poolbar.EngineFacade
{
    public static class MusicLibrary
    {
        private const string LIBRARY_FOLDER = "Music";
        private const string CHANNEL_PICTURE = "thumbnail.png";

        private static readonly string[] AUDIO_EXTENSIONS = { ".mp3", ".wav", ".wma", ".m4a", ".aac" };

        public static bool IsAudioFile(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && File.Exists(fileName)
                && Array.IndexOf(AUDIO_EXTENSIONS, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
        }

        public static List<IMusicData> GetChannelMusic(string channel)
        {
            List<IMusicData> music = new List<IMusicData>();
            string folder = ChannelFolder(channel);
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder);
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    if (IsAudioFile(file))
                    {
                        music.Add(new MusicData(file));
                    }
                }
            }
            return music;
        }

        /// <summary>
        /// The channel's picture, or an empty string when it has none.
        /// </summary>
        public static string GetChannelPicture(string channel)
        {
            string picture = Path.Combine(ChannelFolder(channel), CHANNEL_PICTURE);
            return File.Exists(picture) ? picture : string.Empty;
        }

        public static IMusicData GetMusic(string fileName)
        {
            return IsAudioFile(fileName) ? new MusicData(fileName) : null;
        }

        private static string ChannelFolder(string channel)
        {
            return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LIBRARY_FOLDER), channel ?? string.Empty);
        }

        private sealed class MusicData : IMusicData
        {
            public MusicData(string fileName)
            {
                Filename = fileName;
                Duration = (long)MediaLength.Read(fileName);
            }

            public string Filename { get; private set; }

            public string MusicName
            {
                get { return Path.GetFileNameWithoutExtension(Filename); }
            }

            public string Artist
            {
                get { return string.Empty; }
            }

            public long Duration { get; private set; }

            public string ThumbnailPath
            {
                get { return string.Empty; }
            }
        }
    }
}
