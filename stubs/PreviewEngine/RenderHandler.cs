// Stands in for the render engine's events: start, each step, error, end and cancel.
namespace Poolbar.DataSource.RenderData
{
    public class RenderHandler
    {
        public event RenderEventHandler OnRenderStart;
        public event RenderEventHandler OnRenderring;
        public event RenderEventHandler OnRenderError;
        public event RenderEventHandler OnRenderEnd;
        public event RenderEventHandler OnRenderCanceled;

        internal void RaiseStart(object sender, IRenderEventArgs e) { Raise(OnRenderStart, sender, e); }
        internal void RaiseRenderring(object sender, IRenderEventArgs e) { Raise(OnRenderring, sender, e); }
        internal void RaiseError(object sender, IRenderEventArgs e) { Raise(OnRenderError, sender, e); }
        internal void RaiseEnd(object sender, IRenderEventArgs e) { Raise(OnRenderEnd, sender, e); }
        internal void RaiseCanceled(object sender, IRenderEventArgs e) { Raise(OnRenderCanceled, sender, e); }

        private static void Raise(RenderEventHandler handler, object sender, IRenderEventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
