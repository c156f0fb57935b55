// Stand-in for the thumbnail cache library (the shared on-disk cache of thumbnails). This one keeps
// each thumbnail as a PNG file named by its key in a folder under the user's temporary folder, and
// removes the folder on Dispose.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Bravenia.UI.ThumbnailCache
{
    public class CacheFile : IDisposable
    {
        private static CacheFile m_instance;
        private static readonly object m_locker = new object();
        private readonly string m_folder;

        public CacheFile(string folder)
        {
            m_folder = folder;
        }

        public static CacheFile Instance
        {
            get
            {
                lock (m_locker)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CacheFile(Path.Combine(Path.GetTempPath(), "ctdEditorThumbnailCache"));
                    }
                    return m_instance;
                }
            }
        }

        public void WriteToCache(string key, BitmapSource source)
        {
            if (source == null || string.IsNullOrEmpty(key))
            {
                return;
            }
            lock (m_locker)
            {
                Directory.CreateDirectory(m_folder);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));
                using (FileStream stream = File.Create(PathOf(key)))
                {
                    encoder.Save(stream);
                }
            }
        }

        public void ReadFromCache(string key, ref BitmapSource source)
        {
            lock (m_locker)
            {
                if (!IsInCache(key))
                {
                    return;
                }
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(PathOf(key));
                image.EndInit();
                image.Freeze();
                source = image;
            }
        }

        public bool IsInCache(string key)
        {
            return !string.IsNullOrEmpty(key) && File.Exists(PathOf(key));
        }

        public void Dispose()
        {
            lock (m_locker)
            {
                if (Directory.Exists(m_folder))
                {
                    try
                    {
                        Directory.Delete(m_folder, true);
                    }
                    catch (IOException)
                    {
                    }
                }
                if (ReferenceEquals(m_instance, this))
                {
                    m_instance = null;
                }
            }
        }

        private string PathOf(string key)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                key = key.Replace(c, '_');
            }
            return Path.Combine(m_folder, key + ".png");
        }
    }
}
