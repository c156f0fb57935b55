/*
 * Runs queued tasks in the order they were added, on one background worker thread at a time.
 * AddCommand queues a task and starts a worker only when none is running. The worker takes tasks
 * until the queue is empty, then clears its flags and ends. RemoveAllTask drops the waiting tasks
 * and asks the running one to stop.
 */
using System.Collections.Generic;
using System.Threading;

namespace PbCore
{
    /// <summary>
    /// Runs background tasks one after another, in the order they were added, on one worker
    /// thread that lives while there is work.
    /// </summary>
    public class ThreadTaskManager
    {
        private static readonly ThreadTaskManager s_Instance = new ThreadTaskManager();

        private readonly Queue<TaskCommand> m_Queue = new Queue<TaskCommand>();
        private readonly object m_Lock = new object();
        /// <summary>
        /// The task the worker is running now; RemoveAllTask reads it under the lock.
        /// </summary>
        private TaskCommand m_Running;
        /// <summary>
        /// Set while a worker thread is alive, which keeps it to one worker at a time.
        /// </summary>
        private bool m_IsWorking;

        private ThreadTaskManager()
        {
        }

        public static ThreadTaskManager Instance
        {
            get { return s_Instance; }
        }

        public void AddCommand(TaskCommand command)
        {
            if (command == null)
            {
                return;
            }
            lock (m_Lock)
            {
                m_Queue.Enqueue(command);
                // The running worker will reach this task when it takes the next one from the
                // queue.
                if (m_IsWorking)
                {
                    return;
                }
                m_IsWorking = true;
            }
            Thread worker = new Thread(Work);
            // A background thread does not keep the process alive when the program closes.
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>Drops the waiting tasks and stops the running one.</summary>
        public void RemoveAllTask()
        {
            lock (m_Lock)
            {
                m_Queue.Clear();
                if (m_Running != null)
                {
                    // Stop only sets a flag: the task ends after its current step and still
                    // reports its end.
                    m_Running.Stop();
                }
            }
        }

        private void Work()
        {
            while (true)
            {
                TaskCommand command;
                lock (m_Lock)
                {
                    // The check and clearing the flags share one lock, so a task added meanwhile
                    // is either taken here or starts a new worker.
                    if (m_Queue.Count == 0)
                    {
                        m_Running = null;
                        m_IsWorking = false;
                        return;
                    }
                    command = m_Queue.Dequeue();
                    m_Running = command;
                }
                // Run is called outside the lock, so adding or removing tasks does not wait for
                // the task to finish.
                command.Run();
            }
        }
    }
}
