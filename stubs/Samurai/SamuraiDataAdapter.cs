// Stands in for the adapter to the music analysis engine ("Samurai") that finds the chorus of a
// track. The engine is not part of this build, so no track has an analysis result: the item is
// left in SMRT_STATE_NONE and the callers fall back to their fixed fades.
using PbControls;
using Poolbar.HelperFacade;

namespace PbCore
{
    public static class SamuraiDataAdapter
    {
        public static void GetSamuraiMelodyData(DataItemExtend dataItem)
        {
            if (dataItem != null)
            {
                dataItem.State = samurai_state.SMRT_STATE_NONE;
            }
        }
    }
}
