// Stand-in for the web album service's proxy (Bravenia.Model.OnlineServiceProxy). The services
// and their albums are listed in OnlineAlbums.xml beside the program:
//   <OnlineAlbums>
//     <Service Type="Picasa" Address="...">
//       <Album ID="..." Name="..." Folder="..." Page="..."/>
//     </Service>
//   </OnlineAlbums>
// (Type a ServiceType name; Address, Folder and Page named relative to the file's folder, or in
// full). An album is a folder of pictures, read in name order. Reading an album tells the attached
// listeners its start, each picture with the progress, and its end; an album that is not listed,
// or whose folder is gone, is reported as not found. Without that file there is no service.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Temujin.Model;

namespace Bravenia.Model
{
    public class OnlineServiceProxy
    {
        private const string ALBUMS_FILE = "OnlineAlbums.xml";

        private static readonly OnlineServiceProxy m_Instance = new OnlineServiceProxy();

        public static OnlineServiceProxy GetInstance()
        {
            return m_Instance;
        }

        /// <summary>
        /// The number of web album services that can be used.
        /// </summary>
        public int GetServiceCount()
        {
            return Services().Count();
        }

        /// <summary>
        /// One entry per service asked for: its address, empty when the service is unknown.
        /// </summary>
        public ArrayList GetServiceDetailInfo(ArrayList serviceTypeList)
        {
            ArrayList detailInfoList = new ArrayList();
            foreach (object serviceType in serviceTypeList)
            {
                XElement service = FindService((ServiceType)serviceType);
                detailInfoList.Add(service == null ? string.Empty : Resolve((string)service.Attribute("Address")));
            }
            return detailInfoList;
        }

        private readonly ArrayList m_Notifies = new ArrayList();

        /// <summary>
        /// The listener is told of the service's work.
        /// </summary>
        public void AttachNotify(IOnlineServiceNotify notify)
        {
            if (notify != null && !m_Notifies.Contains(notify))
            {
                m_Notifies.Add(notify);
            }
        }

        /// <summary>Whether the service can be used: it is listed.</summary>
        public bool GetService(ServiceType serviceType)
        {
            return FindService(serviceType) != null;
        }

        /// <summary>
        /// Reads the album's pictures again, telling the listeners as it goes (the album is read
        /// whole before this returns).
        /// </summary>
        public void RefreshAlbumContent(string albumID, ServiceType serviceType)
        {
            XElement service = FindService(serviceType);
            XElement album = service == null ? null : service.Elements("Album").FirstOrDefault(item => (string)item.Attribute("ID") == albumID);
            OnlineAlbumProperty property = new OnlineAlbumProperty();
            property.URL = albumID;
            property.Type = serviceType;
            string folder = null;
            if (album != null)
            {
                property.HtmlURL = Resolve((string)album.Attribute("Page"));
                folder = Resolve((string)album.Attribute("Folder"));
            }
            Notify(notify => notify.OnBegin());
            Notify(notify => notify.OnStarted(property));
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                ErrorEvent error = new ErrorEvent();
                error.ErrorCode = OnlineServiceErrorEnum.MediaNotFound;
                error.AlbumName = album == null ? albumID : (string)album.Attribute("Name");
                Notify(notify => notify.OnError((int)error.ErrorCode, error));
            }
            else
            {
                MediaFileManager files = MediaFileManager.GetInstance();
                string[] pictures = Directory.GetFiles(folder).Where(files.IsPicture).OrderBy(path => path, StringComparer.OrdinalIgnoreCase).ToArray();
                for (int i = 0; i < pictures.Length; i++)
                {
                    OnlineFileProperty picture = new OnlineFileProperty();
                    picture.CurrentIndex = i;
                    files.GetMediaFileProperty(pictures[i], picture, false);
                    Notify(notify => notify.OnProgress(i + 1, pictures.Length));
                    Notify(notify => notify.OnEnumerate(picture));
                }
                Notify(notify => notify.OnCompleted(property));
            }
            Notify(notify => notify.OnEnd());
        }

        /// <summary>Stops the service's work: an album is read whole, so nothing is under way.</summary>
        public void RequestCancel(OnlineServiceCancel cancel)
        {
        }


        /// <summary>The albums of the project (their IDs); the service keeps no list here.</summary>
        public void UpdateAlbumlistInProejct(ArrayList albumIdList)
        {
        }

        private void Notify(Action<IOnlineServiceNotify> tell)
        {
            foreach (IOnlineServiceNotify notify in m_Notifies.ToArray())
            {
                tell(notify);
            }
        }

        private static string AlbumsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ALBUMS_FILE); }
        }

        private static XElement[] Services()
        {
            return File.Exists(AlbumsFile) ? XDocument.Load(AlbumsFile).Root.Elements("Service").ToArray() : new XElement[0];
        }

        private static XElement FindService(ServiceType serviceType)
        {
            return Services().FirstOrDefault(service => (ServiceType)Enum.Parse(typeof(ServiceType), (string)service.Attribute("Type")) == serviceType);
        }

        private static string Resolve(string name)
        {
            return string.IsNullOrEmpty(name) ? string.Empty : Path.Combine(Path.GetDirectoryName(AlbumsFile), name);
        }
    }
}
