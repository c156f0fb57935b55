// Stands in for the process-sharing library's channel between sessions of different users:
// data set here reaches the listeners of this process.
using System;

namespace PbCore
{
    public class DataReceivedEventArgs : EventArgs
    {
        private object m_Data;

        public DataReceivedEventArgs(object data)
        {
            m_Data = data;
        }

        public object Data
        {
            get { return m_Data; }
        }
    }

    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);

    public class PbProcessSharer
    {
        private static event DataReceivedEventHandler Received;

        private bool m_Listening;

        public event DataReceivedEventHandler DataReceived;

        public void StartListening()
        {
            if (!m_Listening)
            {
                Received += OnReceived;
                m_Listening = true;
            }
        }

        public void StopListening()
        {
            if (m_Listening)
            {
                Received -= OnReceived;
                m_Listening = false;
            }
        }

        public void SetSharedData(object data)
        {
            DataReceivedEventHandler handler = Received;
            if (handler != null)
            {
                handler(this, new DataReceivedEventArgs(data));
            }
        }

        private void OnReceived(object sender, DataReceivedEventArgs e)
        {
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
