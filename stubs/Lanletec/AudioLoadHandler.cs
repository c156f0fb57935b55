// Stand-in for the third-party music library (Lanletec.MusicAccessFacade): the track loader's
// events (start, each track, end), raised on the loader's thread.
namespace Lanletec.MusicAccessFacade
{
    public delegate void AudioLoadStartHandler(object Sender, AudioLoadEventArgs Param);

    public delegate void AudioLoadingHandler(object Sender, AudioLoadEventArgs Param);

    public delegate void AudioLoadEndHandler(object Sender, AudioLoadEventArgs Param);

    public class AudioLoadHandler
    {
        public event AudioLoadStartHandler OnLoadStart;

        public event AudioLoadingHandler OnLoading;

        public event AudioLoadEndHandler OnLoadEnd;

        internal void RaiseLoadStart(object sender, AudioLoadEventArgs param)
        {
            AudioLoadStartHandler handler = OnLoadStart;
            if (handler != null)
            {
                handler(sender, param);
            }
        }

        internal void RaiseLoading(object sender, AudioLoadEventArgs param)
        {
            AudioLoadingHandler handler = OnLoading;
            if (handler != null)
            {
                handler(sender, param);
            }
        }

        internal void RaiseLoadEnd(object sender, AudioLoadEventArgs param)
        {
            AudioLoadEndHandler handler = OnLoadEnd;
            if (handler != null)
            {
                handler(sender, param);
            }
        }
    }
}
