namespace PbCore
{
    /// <summary>
    /// A piece of background work run by ThreadTaskManager. It reports each step through
    /// TaskWorking and its end through TaskWorkEnded (both on the worker thread); Stop makes it
    /// end after the current step.
    /// </summary>
    public abstract class TaskCommand
    {
        private volatile bool m_IsStopped;

        public event TaskWorkingEventHandler TaskWorking;
        public event TaskWorkEndedEventHandler TaskWorkEnded;

        public bool IsStopped
        {
            get { return m_IsStopped; }
        }

        public void Stop()
        {
            m_IsStopped = true;
        }

        /// <summary>Runs the work, then reports its end.</summary>
        public void Run()
        {
            if (!m_IsStopped)
            {
                Execute();
            }
            TaskWorkEndedEventHandler handler = TaskWorkEnded;
            if (handler != null)
            {
                handler(this, new TaskWorkEndedEventArgs(m_IsStopped));
            }
        }

        protected abstract void Execute();

        protected void OnTaskWorking(TaskWorkingEventArgs e)
        {
            TaskWorkingEventHandler handler = TaskWorking;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
