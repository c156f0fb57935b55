// Stands in for the process-sharing library's hidden window, through which later instances
// reach the first one.
namespace PbCore
{
    public static class GuestHideWindow
    {
        public const string GUESTHIDEWINDOWTITLE = "PbGuestHideWindow";

        public static event GuestReceivedEventHandler GuestReceived;

        /// <summary>
        /// Hands a later instance's command line to the listeners.
        /// </summary>
        public static void RaiseGuestReceived(GuestReceivedArgs e)
        {
            GuestReceivedEventHandler handler = GuestReceived;
            if (handler != null)
            {
                handler(null, e);
            }
        }
    }
}
