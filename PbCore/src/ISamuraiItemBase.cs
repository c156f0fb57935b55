// The analysis engine's ("Samurai") view of a material: its analysis state (the tray's
// materials carry it).
using Poolbar.HelperFacade;

namespace PbCore
{
    public interface ISamuraiItemBase
    {
        samurai_state SamuraiState { get; set; }
    }
}
