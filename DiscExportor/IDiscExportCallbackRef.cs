namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// How a disc export tells its caller how it goes: the making of the disc image (its step as
    /// the file conversion page names it, the step's percent and the whole percent), the writing
    /// of the disc, and its end.
    /// </summary>
    public interface IDiscExportCallbackRef
    {
        void FileConvertProgress(uint state, uint percent, uint totalPercent);
        void DiscWriteProgress(uint percent, uint totalPercent);
        void ExportCompleted();
        void ExportFailed(DiscExportResult result);
    }
}
