using System.Collections;
using System.Windows;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// What a drop on the main window's drop area (DragAndDropFuntionGrid) adds to the project:
    /// a photo browser drag is handed to the main window's photo browser import, dropped files
    /// are added one by one, one folder as a folder and several folders together, through the
    /// main window's file adding (FileAddControler, which refuses what the disc can't take).
    /// </summary>
    internal sealed class DragDropEventManager
    {
        private static readonly DragDropEventManager s_instance = new DragDropEventManager();

        private DragDropEventManager()
        {
        }

        public static DragDropEventManager DragDropEventManagerObject
        {
            get { return s_instance; }
        }

        /// <summary>A drag from the photo browser (its content information).</summary>
        public void DropDragPMBEvent(DragEventArgs args, TemujinBaseUI mainUI)
        {
            if (args == null || mainUI == null)
            {
                return;
            }
            mainUI.DragAndDropContentsFromPMB(args);
        }

        /// <summary>
        /// A drop that left no file or folder to add (nothing usable, or files and folders
        /// mixed): the drop area already refused it, nothing is added.
        /// </summary>
        public void AnalyseDragDropEvent(DragAndDropStatus status, TemujinBaseUI mainUI)
        {
        }

        /// <summary>The files or folders the drop area collected are added to the project.</summary>
        public void AnalyseDragDropEvent(DragAndDropFuntionGrid grid, TemujinBaseUI mainUI)
        {
            if (grid == null || mainUI == null)
            {
                return;
            }
            if (grid.ExistsFilePath != null && grid.ExistsFilePath.Count > 0)
            {
                mainUI.AddFileToLogic(new ArrayList(grid.ExistsFilePath), null, false, AddFileFromType.DragDrop);
            }
            else if (grid.ExistsFolder != null && grid.ExistsFolder.Count == 1)
            {
                mainUI.AddFileToLogic(null, grid.FolderName, false, AddFileFromType.Folder);
            }
            else if (grid.ExistsFolder != null && grid.ExistsFolder.Count > 1)
            {
                mainUI.AddFileToLogic(new ArrayList(grid.ExistsFolder), null, false, AddFileFromType.ManyFolders);
            }
        }
    }
}
