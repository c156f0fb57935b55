// Stand-in for the third-party music library (Lanletec.MusicAccessFacade): the receiver of loaded
// tracks.
using System;

namespace Lanletec.MusicAccessFacade
{
    public interface IAudioLoadTrack
    {
        AudioLoadHandler LoadEvent { get; }

        IntPtr WaitEvent { get; }
    }
}
