// Stands in for the process-sharing library's transport between processes: a named pipe of the
// machine (open to every user's session on Windows) that carries a list of texts, or none, to the
// process listening on it. A list sent while no process listens reaches none.
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;

namespace PbCore
{
    internal class SharedPipe
    {
        /// <summary>
        /// How long a sender waits for the listening process, in msec.
        /// </summary>
        private const int CONNECT_TIMEOUT = 2000;

        private readonly string m_Name;
        private readonly Action<string[]> m_Received;
        private readonly object m_Lock = new object();
        private NamedPipeServerStream m_Server;

        public SharedPipe(string name, Action<string[]> received)
        {
            m_Name = name;
            m_Received = received;
        }

        /// <summary>
        /// Listens for the next list; does not listen while another process holds the pipe.
        /// </summary>
        public void Start()
        {
            lock (m_Lock)
            {
                try
                {
                    m_Server = CreateServer();
                    m_Server.BeginWaitForConnection(OnConnected, m_Server);
                }
                catch (IOException)
                {
                    m_Server = null;
                }
            }
        }

        public void Stop()
        {
            lock (m_Lock)
            {
                if (m_Server != null)
                {
                    m_Server.Dispose();
                    m_Server = null;
                }
            }
        }

        public static void Send(string name, string[] texts)
        {
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", name, PipeDirection.Out))
                {
                    client.Connect(CONNECT_TIMEOUT);
                    BinaryWriter writer = new BinaryWriter(client);
                    writer.Write(texts == null ? -1 : texts.Length);
                    foreach (string text in texts ?? new string[0])
                    {
                        writer.Write(text);
                    }
                    writer.Flush();
                }
            }
            catch (TimeoutException)
            {
                // No process listens.
            }
            catch (IOException)
            {
                // The listening process went away.
            }
        }

        private NamedPipeServerStream CreateServer()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return new NamedPipeServerStream(m_Name, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            }
            // Windows lets only the pipe's own user write to it unless told otherwise.
            PipeSecurity security = new PipeSecurity();
            security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
            return new NamedPipeServerStream(m_Name, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, security);
        }

        private void OnConnected(IAsyncResult result)
        {
            NamedPipeServerStream server = (NamedPipeServerStream)result.AsyncState;
            string[] texts = null;
            bool isRead = false;
            try
            {
                server.EndWaitForConnection(result);
                BinaryReader reader = new BinaryReader(server);
                int count = reader.ReadInt32();
                texts = count < 0 ? null : new string[count];
                for (int i = 0; i < count; i++)
                {
                    texts[i] = reader.ReadString();
                }
                isRead = true;
            }
            catch (Exception)
            {
                // Stopped, or the sender went away before its list was read.
            }

            lock (m_Lock)
            {
                if (!ReferenceEquals(server, m_Server))
                {
                    return;
                }
                server.Dispose();
                Start();
            }
            if (isRead)
            {
                m_Received(texts);
            }
        }
    }
}
