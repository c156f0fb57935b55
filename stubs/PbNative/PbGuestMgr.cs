// Stands in for the process-sharing library's guest account support: the guest mutex that other
// sessions would open.
using System.Threading;

namespace PbCore
{
    public static class PbGuestMgr
    {
        private const string GUEST_MUTEX_NAME = "PbApplication_Guest_Mutex";

        private static Mutex m_GuestMutext;

        /// <summary>
        /// The guest mutex; opened by MakeGuestUsable.
        /// </summary>
        public static Mutex GuestMutext
        {
            get { return m_GuestMutext; }
        }

        public static void MakeGuestUsable()
        {
            if (m_GuestMutext == null)
            {
                m_GuestMutext = new Mutex(false, GUEST_MUTEX_NAME);
            }
        }
    }
}
