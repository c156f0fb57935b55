// Stands in for the process-sharing library's guest channel. Listening shows no hidden window
// here: it signals at once that the window is up, and sets the named "listener started" event
// that the first instance waits for. Shared data is handed to the listeners of this process.
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace PbCore
{
    public class PbGuestProcessSharer
    {
        private const string LISTENER_STARTED_EVENT_SIGNAL = "listener_started_event_signal";

        private EventWaitHandle m_HideWindowShowedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        public EventWaitHandle HideWindowShowedEvent
        {
            get { return m_HideWindowShowedEvent; }
        }

        public void StartListening()
        {
            m_HideWindowShowedEvent.Set();
            using (EventWaitHandle started = new EventWaitHandle(false, EventResetMode.ManualReset, LISTENER_STARTED_EVENT_SIGNAL))
            {
                started.Set();
            }
        }

        public void StopListening()
        {
        }

        public void SetSharedData(string[] args)
        {
            GuestHideWindow.RaiseGuestReceived(new GuestReceivedArgs(args == null ? null : new ReadOnlyCollection<string>(args)));
        }
    }
}
