using System.IO;

namespace PbCore
{
    /// <summary>
    /// The name a file is shown under: its name without folder and extension.
    /// </summary>
    public static class ShortFileNameConverter
    {
        public static string GetShortFileNameWithoutExtension(string path)
        {
            return string.IsNullOrEmpty(path) ? string.Empty : Path.GetFileNameWithoutExtension(path);
        }
    }
}
