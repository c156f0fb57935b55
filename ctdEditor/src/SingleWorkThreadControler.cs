/*
 * Runs queued delegates one after another on a dispatcher thread that Start creates. Producers add
 * work under a mutex, bounded by the semaphores. The dispatcher takes items in FIFO order and
 * starts each one on its own new thread, joining it before taking the next. The constructor flag
 * fixes the mode, and AddNewWork overloads for the other mode return without queuing. Release
 * aborts the dispatcher, then any running worker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Bravenia.UI.Base {
    public class SingleWorkThreadControler {
        /// <summary>
        /// The read semaphore counts queued items, while the write semaphore caps the queue at 300
        /// and blocks producers beyond that. The read semaphore's maximum matches that cap, so a
        /// release in the adding thread never exceeds it.
        /// </summary>
        private Semaphore m_ReadSemaphore = new Semaphore(initialCount:0, maximumCount:300),
            m_WriteSemaphore = new Semaphore(initialCount: 300, maximumCount: 300);

        /// <summary>
        /// Guards the delegate and parameter lists, which producers and the dispatcher use from
        /// different threads.
        /// </summary>
        private Mutex m_DelegateListMutex = new Mutex();

        /// <summary>
        /// If TRUE, this control thread will invoke the delegate that has parameters.
        /// </summary>
        private bool m_isWithParam = false;

        /// <summary>
        /// Selects the ThreadStart mode; only m_DelegateList is created.
        /// </summary>
        public SingleWorkThreadControler() {
            m_DelegateList = new List<ThreadStart>();
        }

        /// <summary>
        /// Only the lists for the chosen mode are created; the others stay null.
        /// </summary>
        public SingleWorkThreadControler(bool isWithParam) {
            m_isWithParam = isWithParam;
            if (m_isWithParam) {
                m_paramDelegateList = new List<ParameterizedThreadStart>();
                m_paramList = new List<object>();
            } else {
                m_DelegateList = new List<ThreadStart>();
            }
        }

        public void Start() {//only start once
            m_ProtectThread = new Thread(this.ProtectThreadPro);
            m_ProtectThread.Start();
        }

        public void AddNewWork(ThreadStart newDelegate) {
            if (m_isWithParam) {
                return;
            }
            // Takes a free slot first, blocking while 300 items wait. It then adds under the mutex
            // and signals the dispatcher.
            m_WriteSemaphore.WaitOne();
            m_DelegateListMutex.WaitOne();
            m_DelegateList.Add(newDelegate);
            m_DelegateListMutex.ReleaseMutex();
            m_ReadSemaphore.Release();
        }

        public void AddNewWork(ParameterizedThreadStart newDelegate, object param) {
            if (!m_isWithParam) {
                return;
            }
            m_WriteSemaphore.WaitOne();
            m_DelegateListMutex.WaitOne();
            // Delegate and parameter are added under one mutex hold, so the two lists stay
            // index-aligned for the dispatcher.
            m_paramDelegateList.Add(newDelegate);
            m_paramList.Add(param);
            m_DelegateListMutex.ReleaseMutex();
            m_ReadSemaphore.Release();
        }

        /// <summary>
        /// Aborts the dispatcher before the worker, so no new worker can start after the current
        /// one is stopped.
        /// </summary>
        public void Release() {
            if (m_ProtectThread != null) {
                m_ProtectThread.Abort();
                m_ProtectThread.Join();
            }
            if (m_WorkThread != null) {
                m_WorkThread.Abort();
                m_WorkThread.Join();
            }
        }

        private void ProtectThreadPro() {
            if (m_isWithParam) {
                while (true) {
                    // Blocks until an item is counted, then removes index 0 from both lists,
                    // giving FIFO order. The slot is released before the work runs, so producers
                    // can keep adding while it executes.
                    m_ReadSemaphore.WaitOne();
                    m_DelegateListMutex.WaitOne();
                    ParameterizedThreadStart tmpDelegate = null;
                    object param = null;
                    if (m_paramDelegateList.Count > 0) {
                        tmpDelegate = m_paramDelegateList[0];
                        m_paramDelegateList.RemoveAt(0);
                    }
                    if (m_paramList.Count > 0) {
                        param = m_paramList[0];
                        m_paramList.RemoveAt(0);
                    }
                    m_DelegateListMutex.ReleaseMutex();
                    m_WriteSemaphore.Release();
                    if (tmpDelegate != null) {
                        m_WorkThread = new Thread(tmpDelegate);
                        m_WorkThread.Start(param);
                        // Join holds the dispatcher until this item's thread ends, so one
                        // dispatcher runs one worker at a time.
                        m_WorkThread.Join();
                    }
                }
            }
            while (true) {
                m_ReadSemaphore.WaitOne();
                m_DelegateListMutex.WaitOne();
                ThreadStart tmpDelegate = null;
                if (m_DelegateList.Count > 0) {
                    tmpDelegate = m_DelegateList[0];
                    m_DelegateList.RemoveAt(0);
                }
                m_DelegateListMutex.ReleaseMutex();
                m_WriteSemaphore.Release();
                if (tmpDelegate != null) {
                    m_WorkThread = new Thread(tmpDelegate);
                    m_WorkThread.Start();
                    m_WorkThread.Join();
                }
            }
        }

        private Thread m_ProtectThread;
        private List<ThreadStart> m_DelegateList;
        private List<ParameterizedThreadStart> m_paramDelegateList;
        private List<object> m_paramList;
        private Thread m_WorkThread;
    }
}
