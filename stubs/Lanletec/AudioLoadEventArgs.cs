// Stand-in for the third-party music library (Lanletec.MusicAccessFacade): the argument of the
// track loader's events; a handler sets Cancel to stop the loading.
using System;

namespace Lanletec.MusicAccessFacade
{
    public class AudioLoadEventArgs : EventArgs
    {
        private bool m_cancel;

        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }
}
