// Stands in for the process-sharing library's channel between sessions of different users:
// data set here goes, as its text, through a named pipe (SharedPipe) to the listening process.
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
        private const string PIPE_NAME = "PbApplication_ProcessSharer";

        private SharedPipe m_Pipe;

        public event DataReceivedEventHandler DataReceived;

        public void StartListening()
        {
            if (m_Pipe == null)
            {
                m_Pipe = new SharedPipe(PIPE_NAME, OnReceived);
                m_Pipe.Start();
            }
        }

        public void StopListening()
        {
            if (m_Pipe != null)
            {
                m_Pipe.Stop();
                m_Pipe = null;
            }
        }

        public void SetSharedData(object data)
        {
            SharedPipe.Send(PIPE_NAME, data == null ? null : new string[] { data.ToString() });
        }

        private void OnReceived(string[] data)
        {
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
            {
                handler(this, new DataReceivedEventArgs(data == null ? null : data[0]));
            }
        }
    }
}
