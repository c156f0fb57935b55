// Stands in for the process-sharing library's guest channel. Listening shows no hidden window
// here: it signals at once that the window is up, and sets the named "listener started" event
// that the first instance waits for. Shared data goes through a named pipe (SharedPipe) to the
// listening process, where GuestHideWindow hands it to the listeners.
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace PbCore
{
    public class PbGuestProcessSharer
    {
        private const string LISTENER_STARTED_EVENT_SIGNAL = "listener_started_event_signal";
        private const string PIPE_NAME = "PbApplication_GuestSharer";

        private EventWaitHandle m_HideWindowShowedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        private SharedPipe m_Pipe = new SharedPipe(PIPE_NAME, OnReceived);

        public EventWaitHandle HideWindowShowedEvent
        {
            get { return m_HideWindowShowedEvent; }
        }

        public void StartListening()
        {
            m_Pipe.Start();
            m_HideWindowShowedEvent.Set();
            using (EventWaitHandle started = new EventWaitHandle(false, EventResetMode.ManualReset, LISTENER_STARTED_EVENT_SIGNAL))
            {
                started.Set();
            }
        }

        public void StopListening()
        {
            m_Pipe.Stop();
        }

        public void SetSharedData(string[] args)
        {
            SharedPipe.Send(PIPE_NAME, args);
        }

        private static void OnReceived(string[] args)
        {
            GuestHideWindow.RaiseGuestReceived(new GuestReceivedArgs(args == null ? null : new ReadOnlyCollection<string>(args)));
        }
    }
}
