/*
 * Expands dropped or chosen paths into material file paths. Folders contribute their own material
 * files in sorted order, other paths are kept when they are material, and results build up across
 * calls.
 */
using System.IO;

namespace PbCore
{
    /// <summary>
    /// Gathers the material files found under the given files and folders.
    /// </summary>
    public class FileFinder
    {
        private MaterialArrayList m_MaterialList = new MaterialArrayList();

        public MaterialArrayList MaterialList
        {
            get { return m_MaterialList; }
        }

        public void FoundFile(string[] paths)
        {
            foreach (string path in paths)
            {
                if (Directory.Exists(path))
                {
                    // Only the folder's top-level files are read; subfolders are not searched.
                    string[] files = Directory.GetFiles(path);
                    // Sorting by path makes the result independent of the order the file system
                    // lists files in.
                    System.Array.Sort(files);
                    foreach (string file in files)
                    {
                        if (FileChecker.CheckFile(file, FileType.Material))
                        {
                            // No duplicate check is made: a file passed both directly and inside a
                            // passed folder is added twice.
                            m_MaterialList.Add(file);
                        }
                    }
                }
                else if (FileChecker.CheckFile(path, FileType.Material))
                {
                    m_MaterialList.Add(path);
                }
            }
        }
    }
}
