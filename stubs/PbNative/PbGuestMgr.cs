// Stands in for the process-sharing library's guest account support: the guest mutex that other
// sessions would open.
using System.Threading;

namespace PbCore
{
    public static class PbGuestMgr
    {
        private const string GUEST_MUTEX_NAME = "PbApplication_Guest_Mutex";

        private static Mutex m_GuestMutext;

        public static Mutex GuestMutext
        {
            get
            {
                if (m_GuestMutext == null)
                {
                    m_GuestMutext = new Mutex(false, GUEST_MUTEX_NAME);
                }
                return m_GuestMutext;
            }
        }

        public static void MakeGuestUsable()
        {
            Mutex mutex = GuestMutext;
        }
    }
}
