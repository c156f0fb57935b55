namespace PbCore
{
    /// <summary>
    /// What a drag brings and the material files in it.
    /// </summary>
    public interface IDragDropFileCollector
    {
        /// <summary>
        /// True when files or folders are dragged.
        /// </summary>
        bool IsFileDrop { get; }

        /// <summary>
        /// True when a folder is among them.
        /// </summary>
        bool IsFolderDrop { get; }

        /// <summary>
        /// Set by CheckDropFileType.
        /// </summary>
        DragDropFileType DragDropFileType { get; }

        void CheckDropFileType();

        /// <summary>
        /// True when a tray item is dragged.
        /// </summary>
        bool CheckDragDataIsMaterial();

        /// <summary>
        /// The material files dragged, and those in the dragged folders.
        /// </summary>
        MaterialArrayList CollectMaterialFiles();

        /// <summary>
        /// The first of the material files dragged.
        /// </summary>
        MaterialArrayList CollectFirstMaterialFile();
    }
}
