/*
 * Wraps a drag's data object in a collector that classifies the drag. The path list is read once
 * when the collector is made. CheckDropFileType must run before DragDropFileType means anything,
 * since until then it stays Normal. The Collect methods pass the paths to FileFinder, which
 * expands folders into the material files they hold.
 */
using System.IO;
using System.Windows;

namespace PbCore
{
    /// <summary>
    /// Makes the collector of a drag's data.
    /// </summary>
    public class DragDropFileCollectorBuilder
    {
        private IDataObject m_Data;

        public DragDropFileCollectorBuilder(IDataObject data)
        {
            m_Data = data;
        }

        public IDragDropFileCollector Build()
        {
            return new DragDropFileCollector(m_Data);
        }

        /// <summary>
        /// Dragged photos and movies are PICTURE_ANIMATION, dragged folders are Material, and
        /// anything else is Normal.
        /// </summary>
        private sealed class DragDropFileCollector : IDragDropFileCollector
        {
            private IDataObject m_Data;
            private string[] m_Paths;

            public DragDropFileCollector(IDataObject data)
            {
                m_Data = data;
                // A drag with no file list, or one that is not a string array, becomes an empty
                // array, so the other members never see null.
                m_Paths = (data.GetDataPresent(DataFormats.FileDrop) ? data.GetData(DataFormats.FileDrop) as string[] : null) ?? new string[0];
                DragDropFileType = DragDropFileType.Normal;
            }

            public bool IsFileDrop
            {
                get { return m_Paths.Length > 0; }
            }

            public bool IsFolderDrop
            {
                get
                {
                    foreach (string path in m_Paths)
                    {
                        if (Directory.Exists(path))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            public DragDropFileType DragDropFileType { get; private set; }

            public void CheckDropFileType()
            {
                // Starts false for an empty drop, so dropping no files never gives
                // PICTURE_ANIMATION. A single non-material path turns it false. For example, a.jpg
                // plus a folder fails, because File.Exists is false for the folder; IsFolderDrop
                // is then true and the result is Material.
                bool allMaterial = IsFileDrop;
                foreach (string path in m_Paths)
                {
                    allMaterial &= FileChecker.CheckFile(path, FileType.Material);
                }
                if (allMaterial)
                {
                    DragDropFileType = DragDropFileType.PICTURE_ANIMATION;
                }
                else if (IsFolderDrop)
                {
                    DragDropFileType = DragDropFileType.Material;
                }
                else
                {
                    DragDropFileType = DragDropFileType.Normal;
                }
            }

            public bool CheckDragDataIsMaterial()
            {
                // Checks for photo or movie objects carried in the drag's data, as opposed to file
                // paths.
                return m_Data.GetDataPresent(typeof(StillPicture)) || m_Data.GetDataPresent(typeof(Animation));
            }

            public MaterialArrayList CollectMaterialFiles()
            {
                FileFinder finder = new FileFinder();
                finder.FoundFile(m_Paths);
                return finder.MaterialList;
            }

            public MaterialArrayList CollectFirstMaterialFile()
            {
                // Every material file is gathered first; "first" follows FileFinder's order, which
                // is the paths as given, with each folder's files sorted.
                MaterialArrayList files = CollectMaterialFiles();
                MaterialArrayList first = new MaterialArrayList();
                if (files.Count > 0)
                {
                    first.Add(files[0]);
                }
                return first;
            }
        }
    }
}
