// Stand-in for the web album service's proxy (Bravenia.Model.OnlineServiceProxy): no web album
// service is installed here, so it offers none and knows no service address.
using System.Collections;

namespace Bravenia.Model
{
    public class OnlineServiceProxy
    {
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
            return 0;
        }

        /// <summary>
        /// One entry per service asked for: its address, empty when the service is unknown.
        /// </summary>
        public ArrayList GetServiceDetailInfo(ArrayList serviceTypeList)
        {
            ArrayList detailInfoList = new ArrayList();
            foreach (object serviceType in serviceTypeList)
            {
                detailInfoList.Add(string.Empty);
            }
            return detailInfoList;
        }

        private readonly ArrayList m_Notifies = new ArrayList();

        /// <summary>
        /// The listener is told of the service's work; with no service here it is told of nothing.
        /// </summary>
        public void AttachNotify(IOnlineServiceNotify notify)
        {
            if (notify != null && !m_Notifies.Contains(notify))
            {
                m_Notifies.Add(notify);
            }
        }

        /// <summary>Whether the service can be used: no service is installed here.</summary>
        public bool GetService(ServiceType serviceType)
        {
            return false;
        }

        /// <summary>Reads the album's contents again: with no service there is nothing to read.</summary>
        public void RefreshAlbumContent(string albumID, ServiceType serviceType)
        {
        }

        /// <summary>Stops the service's work: with no service nothing is under way.</summary>
        public void RequestCancel(OnlineServiceCancel cancel)
        {
        }


        /// <summary>The albums of the project (their IDs); the service keeps no list here.</summary>
        public void UpdateAlbumlistInProejct(ArrayList albumIdList)
        {
        }
    }
}
