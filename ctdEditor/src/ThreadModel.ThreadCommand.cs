using System.Windows.Threading;

namespace Bravenia.UI.Base
{
    public delegate bool ThreadCommandCanExecuteHandler(object parameter);

    public delegate void ThreadCommandExecuteHandler(object parameter);

    /// <summary>
    /// One piece of work for a ThreadedTaskQueue: Executed runs with Parameter on the queue's
    /// thread when CanExecuted (if set) agrees. CallBackDispather is the dispatcher of the window
    /// that asked for it.
    /// </summary>
    public class ThreadCommand
    {
        public THREAD_COMMAND_ID CommandID { get; set; }
        public Dispatcher CallBackDispather { get; set; }
        public object Parameter { get; set; }

        public event ThreadCommandCanExecuteHandler CanExecuted;
        public event ThreadCommandExecuteHandler Executed;

        public void Run()
        {
            ThreadCommandCanExecuteHandler canExecute = CanExecuted;
            if (canExecute != null && !canExecute(Parameter))
            {
                return;
            }
            ThreadCommandExecuteHandler executed = Executed;
            if (executed != null)
            {
                executed(Parameter);
            }
        }
    }
}
