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
    }
}
