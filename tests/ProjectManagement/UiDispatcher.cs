using System;
using System.Threading;
using System.Windows.Threading;

namespace Tests.ProjectManagement
{
    /// <summary>
    /// A dispatcher running on its own thread, standing for the editor's UI thread that the
    /// project readers post their model changes to. Mono's dispatcher runs one Run loop per
    /// process and does not end it on shutdown, so all tests share this one.
    /// </summary>
    internal static class UiDispatcher
    {
        private static readonly Lazy<Dispatcher> s_dispatcher = new Lazy<Dispatcher>(Start);

        public static Dispatcher Shared
        {
            get { return s_dispatcher.Value; }
        }

        private static Dispatcher Start()
        {
            Dispatcher dispatcher = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                dispatcher = Dispatcher.CurrentDispatcher;
                ready.Set();
                Dispatcher.Run();
            });
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return dispatcher;
        }
    }
}
