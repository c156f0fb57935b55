// Stand-in for the authoring server's proxy library (ASProxy): how the server tells its caller how
// the making of a disc image goes (the step, its percent and the whole percent), that it has ended
// (with the folder of the image) or that it failed.
namespace ASProxy
{
    public interface IExportCallbackRef
    {
        void ExportProgress(ExportPhase phase, uint percent, uint totalPercent);
        void ExportCompleted(string imageFolder);
        void ExportFailed(AuthoringServerResult result);
    }
}
