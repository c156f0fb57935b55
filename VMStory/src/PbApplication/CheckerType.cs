/*
 * Lists the start-up checks; with no initializers, each member's value is its position, from zero.
 */
namespace PbApplication
{
    ///<summary>起動チェックの種類</summary>
    public enum CheckerType
    {
        DifferentUserChecker,
        GuestChecker,
        PELVOVANChecker,
        WindowScreenChecker,
        SystemDPIChecker,
        VCExporterChecker,
        VCExporterVersionChecker,
        MakingTimelineChecker,
    }
}
