// Stands in for the analysis engine's ("Samurai") status of a material, shown as its tool tip.
// The engine is not installed here, so every material is marked as not analysed.
using Poolbar.HelperFacade;

namespace PbCore
{
    public static class SumuraiStatusToolTipConverter
    {
        public static void SetSamuraiStatus(ISamuraiItemBase item)
        {
            if (item != null)
            {
                item.SamuraiState = samurai_state.SMRT_STATE_NONE;
            }
        }
    }
}
