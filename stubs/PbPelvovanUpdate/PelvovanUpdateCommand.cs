// Stands in for the update service's command codes.
namespace PbCore
{
    public enum PelvovanUpdateCommand
    {
        None,
        Command_Launch,
        Command_Quit,
        CheckUpdate,
        RetryCheckUpdate,
        Download,
        RetryDownload,
        DownloadEntireSupportFile,
        StartDown,
        StartInstall,
        RetryInstall,
        CheckInstallProcess,
        SilentUpdateForCTD,
        Finalized,
        Shutdown,
    }
}
