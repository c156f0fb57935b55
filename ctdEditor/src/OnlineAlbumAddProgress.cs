using System;
using System.Windows;
using Bravenia.UI.ctdeDefinition;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Every Event is notified to the outside through this class
    /// </summary>
    class OnlineAlbumAddProgress : IOnlineAlbumAddProgress, IOnlineAlbumAddProgressCallback
    {
        /// <summary>
        /// The event of begin working
        /// </summary>
        public event BeginWorkingEventHandler BeginWorking
        {
            // Explicit accessors forward to private events, so outside code can subscribe but only
            // this class can raise them.
            add
            {
                m_BeginWorking += value;
            }
            remove
            {
                m_BeginWorking -= value;
            }
        }

        /// <summary>
        /// The event of Started working
        /// </summary>
        public event StartedWorkingEventHandler StartedWorking
        {
            add
            {
                m_StartedWorking += value;
            }
            remove
            {
                m_StartedWorking -= value;
            }
        }

        /// <summary>
        /// The event of Completed working
        /// </summary>
        public event CompletedWorkingEventHandler CompletedWorking
        {
            add
            {
                m_CompletedWorking += value;
            }
            remove
            {
                m_CompletedWorking -= value;
            }
        }

        /// <summary>
        /// The event of Canceled working
        /// </summary>
        public event CancelWorkingEventHandler CancelWorking
        {
            add
            {
                m_CancelWorking += value;
            }
            remove
            {
                m_CancelWorking -= value;
            }
        }

        /// <summary>
        /// The event of progress working
        /// </summary>
        public event ProgressWorkingEventHandler ProgressWorking
        {
            add
            {
                m_ProgressWorking += value;
            }
            remove
            {
                m_ProgressWorking -= value;
            }
        }

        /// <summary>
        /// The event of enumerate working
        /// </summary>
        public event EnumerateWorkingEventHandler EnumerateWorking
        {
            add
            {
                m_EnumerateWorking += value;
            }
            remove
            {
                m_EnumerateWorking -= value;
            }
        }

        /// <summary>
        /// The event of Error working
        /// </summary>
        public event ErrorWorkingEventHandler ErrorWorking
        {
            add
            {
                m_ErrorWorking += value;
            }
            remove
            {
                m_ErrorWorking -= value;
            }
        }

        /// <summary>
        /// The event of End working
        /// </summary>
        public event EndWorkingEventHandler EndWorking
        {
            add
            {
                m_EndWorking += value;
            }
            remove
            {
                m_EndWorking -= value;
            }
        }

        #region OPLADD_PROCESS_EVENTHANDLER

        /// <summary>
        /// Notify begin work
        /// </summary>
        public void BeginWork()
        {
            // BeginWork and EndWork send a fresh empty EventArgs; the other notifications wrap
            // their payload for handlers.
            OnBeginWorking(new EventArgs());
        }

        /// <summary>
        /// Notify Started work
        /// </summary>
        public void StartedWork(object obj)
        {
            // The payload is passed on untyped, so handlers must cast it themselves.
            DataEventArgs<object> e = new DataEventArgs<object>(obj);

            OnStartedWorking(e);
        }

        /// <summary>
        /// Notify Completed work
        /// </summary>
        public void CompeletedWork(object obj)
        {
            DataEventArgs<object> e = new DataEventArgs<object>(obj);

            OnCompletedWorking(e);
        }

        /// <summary>
        /// Notify Cancle work
        /// </summary>
        /// <param name="obj"></param>
        public void CancelWork(object obj)
        {
            DataEventArgs<object> e = new DataEventArgs<object>(obj);

            OnCancelWorking(e);
        }

        /// <summary>
        /// Notify progressing work
        /// </summary>
        /// <param name="currentvalue">current position</param>
        /// <param name="totalvalue">total length</param>
        public void DownLoadingContent(int currentvalue, int totalvalue)
        {
            // The two numbers are passed on as given; no check is made that current is within
            // total or that total is nonzero.
            ProgressWorkingEventArgs e = new ProgressWorkingEventArgs(currentvalue, totalvalue);

            OnProgressWorking(e);
        }

        /// <summary>
        /// Notify Enumerate work
        /// </summary>
        public void EnumerateWork(object obj)
        {
            DataEventArgs<object> e = new DataEventArgs<object>(obj);

            OnEnumerateWorking(e);
        }

        /// <summary>
        ///  Notify Error work
        /// </summary>
        /// <param name="errorCode">Error Code </param>
        /// <param name="obj">Maybe Error Message</param>
        public void ErrorWork(int errorCode, object obj)
        {
            // The error code and the optional object travel together so one handler can see both.
            DataErrorEventArgs e = new DataErrorEventArgs(errorCode, obj);

            OnErrorWorking(e);
        }

        /// <summary>
        /// Notify End work
        /// </summary>
        public void EndWork()
        {
            OnEndWorking(new EventArgs());
        }

        #endregion OPLADD_PROCESS_EVENTHANDLER

        private event BeginWorkingEventHandler m_BeginWorking;

        /// <summary>
        /// On begin work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnBeginWorking(EventArgs e)
        {
            // The null check skips raising when there are no subscribers. If the last handler is
            // removed from another thread between the check and the call, the call can throw.
            if (null != m_BeginWorking)
            {
                m_BeginWorking(this, e);
            }
        }

        private event StartedWorkingEventHandler m_StartedWorking;

        /// <summary>
        /// On Started work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnStartedWorking(DataEventArgs<object> e)
        {
            if (null != m_StartedWorking)
            {
                m_StartedWorking(this, e);
            }
        }

        private event CompletedWorkingEventHandler m_CompletedWorking;

        /// <summary>
        ///  On Completed work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnCompletedWorking(DataEventArgs<object> e)
        {
            if (null != m_CompletedWorking)
            {
                m_CompletedWorking(this, e);
            }
        }

        private event CancelWorkingEventHandler m_CancelWorking;

        /// <summary>
        ///  On Canceled work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnCancelWorking(DataEventArgs<object> e)
        {
            if (null != m_CancelWorking)
            {
                m_CancelWorking(this, e);
            }
        }

        private event ProgressWorkingEventHandler m_ProgressWorking;

        /// <summary>
        ///  On Progress work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnProgressWorking(ProgressWorkingEventArgs e)
        {
            if (null != m_ProgressWorking)
            {
                m_ProgressWorking(this, e);
            }
        }

        private event EnumerateWorkingEventHandler m_EnumerateWorking;

        /// <summary>
        ///  On Enumerated work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnEnumerateWorking(DataEventArgs<object> e)
        {
            if (null != m_EnumerateWorking)
            {
                m_EnumerateWorking(this, e);
            }
        }

        private event ErrorWorkingEventHandler m_ErrorWorking;

        /// <summary>
        ///  On Error work event
        /// </summary>
        /// <param name="e">can include error code and data</param>
        protected virtual void OnErrorWorking(DataErrorEventArgs e)
        {
            if (null != m_ErrorWorking)
            {
                m_ErrorWorking(this, e);
            }
        }

        private event EndWorkingEventHandler m_EndWorking;

        /// <summary>
        /// On End work event
        /// </summary>
        /// <param name="e">can include data</param>
        protected virtual void OnEndWorking(EventArgs e)
        {
            if (null != m_EndWorking)
            {
                m_EndWorking(this, e);
            }
        }
    }
}
