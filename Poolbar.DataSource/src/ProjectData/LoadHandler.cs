/*
 * Declares the callbacks of a project load and the progress object they carry, and LoadHandler,
 * which holds one event per callback and a Raise method that the loader calls to fire it. Each
 * Raise method copies the event's delegate into a local before testing it for null, so a handler
 * removed on another thread between the test and the call cannot cause a null invocation. With no
 * subscribers the call does nothing.
 */
namespace Poolbar.DataSource.ProjectData
{
    public delegate void LoadStartHandler(object Sender, ILoadEventArgs Param);

    public delegate void LoadingHandler(object Sender, ILoadEventArgs Param);

    public delegate void LoadEndHandler(object Sender, ILoadEventArgs Param);

    /// <summary>
    /// Cancelling passes only the sender; there is no progress object for it.
    /// </summary>
    public delegate void LoadCancelHandler(object Sender);

    /// <summary>
    /// The timeline start and end have their own events, separate from the material load start and
    /// end.
    /// </summary>
    public delegate void LoadTimelineStartHandler(object Sender, ILoadEventArgs Param);

    public delegate void LoadTimelineEndHandler(object Sender, ILoadEventArgs Param);

    /// <summary>
    /// The progress of loading a project: Percent counts the material loaded so far out of
    /// TotalTimelength.
    /// </summary>
    public interface ILoadEventArgs
    {
        /// <summary>
        /// The material just loaded; null outside OnLoading.
        /// </summary>
        IMaterial Material { get; }

        long Percent { get; }

        long TotalTimelength { get; }
    }

    /// <summary>
    /// The events of one project loading; the loader raises them.
    /// </summary>
    public class LoadHandler
    {
        /// <summary>
        /// Subscribers attach here; only LoadHandler itself can invoke the events, so the loader
        /// goes through the Raise methods.
        /// </summary>
        public event LoadStartHandler OnLoadStart;
        public event LoadingHandler OnLoading;
        public event LoadEndHandler OnLoadEnd;
        public event LoadCancelHandler OnLoadCanceled;
        public event LoadTimelineStartHandler OnLoadTimelineStart;
        public event LoadTimelineEndHandler OnLoadTimelineEnd;

        public void RaiseLoadStart(object sender, ILoadEventArgs param)
        {
            LoadStartHandler handler = OnLoadStart;
            if (handler != null) handler(sender, param);
        }

        public void RaiseLoading(object sender, ILoadEventArgs param)
        {
            LoadingHandler handler = OnLoading;
            if (handler != null) handler(sender, param);
        }

        public void RaiseLoadEnd(object sender, ILoadEventArgs param)
        {
            LoadEndHandler handler = OnLoadEnd;
            if (handler != null) handler(sender, param);
        }

        public void RaiseLoadCanceled(object sender)
        {
            LoadCancelHandler handler = OnLoadCanceled;
            if (handler != null) handler(sender);
        }

        public void RaiseLoadTimelineStart(object sender, ILoadEventArgs param)
        {
            LoadTimelineStartHandler handler = OnLoadTimelineStart;
            if (handler != null) handler(sender, param);
        }

        public void RaiseLoadTimelineEnd(object sender, ILoadEventArgs param)
        {
            LoadTimelineEndHandler handler = OnLoadTimelineEnd;
            if (handler != null) handler(sender, param);
        }
    }
}
