/*
 * Runs ThreadCommand objects on one background worker thread. Enqueue adds a command under
 * m_locker and pulses; Work sleeps on the same lock, takes one command at a time, and runs it
 * outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// A worker thread that runs the commands given to Enqueue one after another, in order, and
    /// raises AllCommandCompleted (with the last command's parameter) whenever the queue has run
    /// empty. Dispose stops the thread; commands still waiting are dropped.
    /// </summary>
    public class ThreadedTaskQueue : IDisposable
    {
        private readonly Queue<ThreadCommand> m_queue = new Queue<ThreadCommand>();
        private readonly object m_locker = new object();
        private readonly Thread m_thread;
        /// <summary>
        /// This flag is read and written only under m_locker. Once it is true, Enqueue drops new
        /// commands and the worker returns at its next check.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// This event is raised on the worker thread itself, not through any command's
        /// CallBackDispather.
        /// </summary>
        public event ThreadCommandExecuteHandler AllCommandCompleted;

        public ThreadedTaskQueue()
        {
            m_thread = new Thread(Work);
            // As a background thread, the worker does not keep the process alive when the
            // application exits.
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public void Enqueue(ThreadCommand command)
        {
            if (command == null)
            {
                return;
            }
            lock (m_locker)
            {
                if (m_disposed)
                {
                    return;
                }
                m_queue.Enqueue(command);
                Monitor.Pulse(m_locker);
            }
        }

        public void Dispose()
        {
            lock (m_locker)
            {
                m_disposed = true;
                m_queue.Clear();
                // The pulse wakes a worker blocked in Monitor.Wait so it sees the flag and
                // returns; a command that is already running finishes first.
                Monitor.Pulse(m_locker);
            }
        }

        private void Work()
        {
            while (true)
            {
                ThreadCommand command;
                bool isLast;
                lock (m_locker)
                {
                    while (m_queue.Count == 0 && !m_disposed)
                    {
                        Monitor.Wait(m_locker);
                    }
                    if (m_disposed)
                    {
                        return;
                    }
                    command = m_queue.Dequeue();
                    // isLast reflects the queue at the moment this command was taken. A command
                    // enqueued while this one runs does not stop the completion event for it.
                    isLast = m_queue.Count == 0;
                }
                // The lock is already released here, so a long command does not block Enqueue. An
                // exception from a command is swallowed, so the worker keeps looping and the
                // completion check still runs.
                try
                {
                    command.Run();
                }
                catch
                {
                }
                if (isLast)
                {
                    ThreadCommandExecuteHandler completed = AllCommandCompleted;
                    if (completed != null)
                    {
                        completed(command.Parameter);
                    }
                }
            }
        }
    }
}
