// Stands in for the analysis engine's ("Samurai") view of a material: its analysis state.
using Poolbar.HelperFacade;

namespace PbCore
{
    public interface ISamuraiItemBase
    {
        samurai_state SamuraiState { get; set; }
    }
}
