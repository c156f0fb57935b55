// Stands in for the web services the helper service uploads movies to. The services are listed
// in UploadServices.xml beside the program:
//   <services><service id="" name="" order="" contentType="video/mp4" maxDuration="" maxSize=""
//     maxWidth="" maxHeight="" folder=""/></services>
// (maxDuration in seconds, -1 or left out when the service gives none; maxSize in bytes; folder
// named relative to the program's folder, or in full).
// Uploading to a service copies the movie into its folder, reporting the copy's progress, and
// gives the copy's address. Without that file there is no service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Poolbar.DataSource.WebData;

namespace Poolbar.HelperFacade
{
    public static class UploadServices
    {
        private const string SERVICES_FILE = "UploadServices.xml";

        /// <summary>
        /// Progress in the events' scale: Current runs to 100000 (thousandths of a percent) and
        /// Total is 1000.
        /// </summary>
        private const long CURRENT_DONE = 100000;
        private const long TOTAL = 1000;

        private const int BUFFER_SIZE = 64 * 1024;

        private static volatile bool m_Cancel;

        public static IList<IServicesInfo> Read()
        {
            List<IServicesInfo> services = new List<IServicesInfo>();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SERVICES_FILE);
            if (!File.Exists(file))
            {
                return services;
            }
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(file);
            foreach (XmlElement item in document.DocumentElement.SelectNodes("service"))
            {
                services.Add(new ServiceInfo(item));
            }
            return services;
        }

        public static ServiceInfo Find(string serviceId)
        {
            foreach (ServiceInfo service in Read())
            {
                if (service.ServiceId == serviceId)
                {
                    return service;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the movie into the service's folder on a worker thread, reporting through the
        /// track's events; an unknown service or a failed copy ends with OnUploadError.
        /// </summary>
        public static void Upload(IUploadInfo info, IUploadTrack track, object sender)
        {
            m_Cancel = false;
            ServiceInfo service = Find(info.ServiceId);
            UploadHandler events = track.UploadEvent;
            Thread worker = new Thread(() => Copy(service, info.FileName, events, sender));
            worker.IsBackground = true;
            worker.Start();
        }

        public static void Cancel()
        {
            m_Cancel = true;
        }

        private static void Copy(ServiceInfo service, string fileName, UploadHandler events, object sender)
        {
            if (null == service || string.IsNullOrEmpty(service.Folder))
            {
                events.RaiseUploadError(sender, new UploadEventArgs(0, null));
                return;
            }
            string target = Path.Combine(service.Folder, Path.GetFileName(fileName));
            events.RaiseUploadStart(sender, new UploadEventArgs(0, null));
            try
            {
                Directory.CreateDirectory(service.Folder);
                using (FileStream source = File.OpenRead(fileName))
                using (FileStream copy = File.Create(target))
                {
                    byte[] buffer = new byte[BUFFER_SIZE];
                    long length = Math.Max(1, source.Length);
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (m_Cancel)
                        {
                            copy.Close();
                            File.Delete(target);
                            events.RaiseUploadCanceled(sender);
                            return;
                        }
                        copy.Write(buffer, 0, read);
                        events.RaiseUploading(sender, new UploadEventArgs(source.Position * CURRENT_DONE / length, null));
                    }
                }
            }
            catch (IOException)
            {
                events.RaiseUploadError(sender, new UploadEventArgs(0, null));
                return;
            }
            catch (UnauthorizedAccessException)
            {
                events.RaiseUploadError(sender, new UploadEventArgs(0, null));
                return;
            }
            events.RaiseUploadEnd(sender, new UploadEventArgs(CURRENT_DONE, new Uri(target).AbsoluteUri));
        }

        public sealed class ServiceInfo : IServicesInfo
        {
            public ServiceInfo(XmlElement item)
            {
                ServiceId = item.GetAttribute("id");
                Name = item.GetAttribute("name");
                Order = (int)ReadLong(item, "order", 0);
                ContentType = item.GetAttribute("contentType");
                MaxDuration = ReadLong(item, "maxDuration", -1);
                MaxSize = ReadLong(item, "maxSize", 0);
                MaxWidth = (int)ReadLong(item, "maxWidth", 0);
                MaxHeight = (int)ReadLong(item, "maxHeight", 0);
                Folder = item.GetAttribute("folder");
                if (Folder.Length > 0)
                {
                    Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Folder);
                }
            }

            public string ServiceId { get; private set; }
            public string Name { get; private set; }
            public int Order { get; private set; }
            public string ContentType { get; private set; }
            public long MaxDuration { get; private set; }
            public double MaxSize { get; private set; }
            public int MaxWidth { get; private set; }
            public int MaxHeight { get; private set; }

            /// <summary>
            /// Where the service keeps what is uploaded to it.
            /// </summary>
            public string Folder { get; private set; }

            private static long ReadLong(XmlElement item, string name, long missing)
            {
                long value;
                return long.TryParse(item.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : missing;
            }
        }

        private sealed class UploadEventArgs : IUploadEventArgs
        {
            public UploadEventArgs(long current, string url)
            {
                Current = current;
                Url = url;
            }

            public long Current { get; private set; }

            public long Total
            {
                get { return TOTAL; }
            }

            public bool BNeedTrim
            {
                get { return false; }
            }

            public string Url { get; private set; }
        }
    }
}
