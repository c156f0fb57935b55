using System;
using System.IO;

namespace PbCore
{
    /// <summary>
    /// Tells whether a path is an existing file of a kind the program takes.
    /// </summary>
    public static class FileChecker
    {
        /// <summary>
        /// Movie and photo files that can be added as material.
        /// </summary>
        private static readonly string[] MATERIAL_EXTENSIONS =
        {
            ".m2ts", ".mts", ".mpg", ".mpeg", ".mp4", ".m4v", ".mov", ".avi", ".wmv", ".mod", ".tod",
            ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff",
        };

        /// <summary>
        /// The program's own project file.
        /// </summary>
        private const string PROJECT_EXTENSION = ".vmp";

        /// <summary>
        /// The playlists handed over with /input.
        /// </summary>
        private const string INPUT_EXTENSION = ".xml";

        public static bool CheckFile(string path, FileType type)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            string extension = Path.GetExtension(path).ToLowerInvariant();
            switch (type)
            {
                case FileType.Material:
                    return Array.IndexOf(MATERIAL_EXTENSIONS, extension) >= 0;
                case FileType.Timeline:
                case FileType.Project:
                    return PROJECT_EXTENSION == extension;
                case FileType.Input:
                    return INPUT_EXTENSION == extension;
                default:
                    return false;
            }
        }
    }
}
