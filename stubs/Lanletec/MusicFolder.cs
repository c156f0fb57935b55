// Stand-in for the third-party music library (Lanletec.DataSource.MusicData): lists the music
// files of a folder, chosen by a file-dialog style filter ("*.wav;*.mp3", or "desc|*.wav;*.mp3").
using System;
using System.Collections.Generic;
using System.IO;

namespace Lanletec.DataSource.MusicData
{
    public static class MusicFolder
    {
        public static List<MusicData> GetMusics(string folder, string filter)
        {
            List<MusicData> musics = new List<MusicData>();
            foreach (string file in GetFiles(folder, filter))
            {
                musics.Add(new MusicData(file));
            }
            return musics;
        }

        public static List<string> GetFiles(string folder, string filter)
        {
            List<string> files = new List<string>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return files;
            }
            string[] patterns = GetPatterns(filter);
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Matches(Path.GetFileName(file), patterns))
                {
                    files.Add(file);
                }
            }
            files.Sort(StringComparer.OrdinalIgnoreCase);
            return files;
        }

        private static string[] GetPatterns(string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                return new string[] { "*.*" };
            }
            // "description|patterns": the patterns follow the last separator.
            int bar = filter.LastIndexOf('|');
            string patterns = bar >= 0 ? filter.Substring(bar + 1) : filter;
            return patterns.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static bool Matches(string fileName, string[] patterns)
        {
            foreach (string pattern in patterns)
            {
                string p = pattern.Trim();
                if (p == "*" || p == "*.*")
                {
                    return true;
                }
                if (p.StartsWith("*.") && fileName.EndsWith(p.Substring(1), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(p, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
