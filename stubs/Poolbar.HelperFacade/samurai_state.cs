// Stands in for the state codes of the music analysis engine ("Samurai") of the helper service:
// whether the chorus ("sabi") of a track is known.
namespace Poolbar.HelperFacade
{
    public enum samurai_state
    {
        /// <summary>No analysis result for the track.</summary>
        SMRT_STATE_NONE,
        /// <summary>The chorus of the track is known.</summary>
        SMRT_STATE_SABI,
    }
}
