using System;
using System.IO;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// One preview image. A local file is read when its picture is asked for; any other URL is
    /// fetched by LoadImage, which reports through DownloadCompleted or DownloadFailed.
    /// Dispose drops what was fetched, so a later LoadImage fetches it again.
    /// </summary>
    public class ImageSourceItem : IImageSourceItem
    {
        private readonly string m_imageURL;
        private readonly object m_lock = new object();
        private WebClient m_client;
        private byte[] m_data;
        private ImageSource m_imageSource;
        private bool m_isDownloadCompleted;

        public event DownloadCompletedCallBackEventHandler DownloadCompleted;
        public event DownloadFailedCallBackEventHandler DownloadFailed;

        public ImageSourceItem(string imageURL)
        {
            m_imageURL = imageURL;
        }

        public string ImageURL
        {
            get { return m_imageURL; }
        }

        public bool IsDownloadCompleted
        {
            get { return m_isDownloadCompleted; }
        }

        /// <summary>
        /// The picture, made on first use from the local file or the fetched data; null while
        /// nothing has been fetched.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                lock (m_lock)
                {
                    if (m_imageSource == null)
                    {
                        BitmapImage image = null;
                        if (File.Exists(m_imageURL))
                        {
                            image = new BitmapImage();
                            image.BeginInit();
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.UriSource = new Uri(Path.GetFullPath(m_imageURL));
                            image.EndInit();
                        }
                        else if (m_data != null)
                        {
                            image = new BitmapImage();
                            image.BeginInit();
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.StreamSource = new MemoryStream(m_data);
                            image.EndInit();
                        }
                        if (image != null)
                        {
                            // Frozen so that a picture made on one thread can be shown on another.
                            image.Freeze();
                            m_imageSource = image;
                        }
                    }
                    return m_imageSource;
                }
            }
        }

        /// <summary>
        /// Starts fetching the image unless it is a local file or is fetched or being fetched.
        /// </summary>
        public void LoadImage()
        {
            WebClient client;
            lock (m_lock)
            {
                if (m_isDownloadCompleted || m_client != null)
                {
                    return;
                }
                if (File.Exists(m_imageURL))
                {
                    m_isDownloadCompleted = true;
                    return;
                }
                Uri uri;
                if (!Uri.TryCreate(m_imageURL, UriKind.Absolute, out uri))
                {
                    client = null;
                }
                else
                {
                    client = new WebClient();
                    client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(OnDownloadDataCompleted);
                    m_client = client;
                    client.DownloadDataAsync(uri);
                    return;
                }
            }
            OnDownloadFailed();
        }

        private void OnDownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            bool completed = false;
            lock (m_lock)
            {
                // A download cancelled by Dispose, or replaced since, is not reported.
                if (sender != m_client)
                {
                    return;
                }
                m_client = null;
                if (!e.Cancelled && e.Error == null && e.Result != null)
                {
                    m_data = e.Result;
                    m_isDownloadCompleted = true;
                    completed = true;
                }
            }
            ((WebClient)sender).Dispose();
            if (completed)
            {
                if (DownloadCompleted != null)
                {
                    DownloadCompleted(this, EventArgs.Empty);
                }
            }
            else
            {
                OnDownloadFailed();
            }
        }

        private void OnDownloadFailed()
        {
            if (DownloadFailed != null)
            {
                DownloadFailed(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            WebClient client;
            lock (m_lock)
            {
                client = m_client;
                m_client = null;
                m_data = null;
                m_imageSource = null;
                m_isDownloadCompleted = false;
            }
            if (client != null)
            {
                client.CancelAsync();
            }
        }
    }
}
