namespace PbCore
{
    /// <summary>
    /// One step of adding files: the material made from a file, or the error why it could not be
    /// added; or the report that the tray is full. PassedCount is the number of the file (from 1),
    /// TotalCount the number of files; a TotalCount of -1 marks the end of the work.
    /// </summary>
    public class AddMaterailTaskWorkingEventArgs : TaskWorkingEventArgs
    {
        public MaterialAdvanceBase Material { get; set; }
        public FacadeException Error { get; set; }
        public bool IsNumBeyond { get; set; }
        public bool IsMVC { get; set; }
        public int PassedCount { get; set; }
        public int TotalCount { get; set; }
        public string FileName { get; set; }
    }
}
