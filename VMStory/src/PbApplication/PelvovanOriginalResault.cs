/*
 * Integer result codes: zero for success, negative for start-up failure, positive for cancel,
 * configure failure or restart.
 */
namespace PbApplication
{
    public enum PELVOVANOriginalResault : int
    {
        Success = 0,

        StartUpFail = -1,

        Cancel = 1,

        ConfigureFail = 2,

        ReStartUp = 3
    }
}
