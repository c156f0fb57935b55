using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace PbCore
{
    /// <summary>
    /// Starts the outside analysis programs named in the settings: the content analysis manager
    /// and the folders analysis (monitor) program. A program that is not there is not started.
    /// </summary>
    public static class SamuraiAnalysisAppStarttor
    {
        public static void StartContentAnalysisManagerApp()
        {
            Start(PBEnvironment.SamuraiAnalysisManagerPath);
        }

        public static void StartFoldersAnalysisApp()
        {
            Start(PBEnvironment.SamuraiAnalysisFolderPath);
        }

        private static void Start(string path)
        {
            if (string.IsNullOrEmpty(path) || !(File.Exists(path.Trim()) || Directory.Exists(path.Trim())))
            {
                return;
            }
            try
            {
                Process.Start(new ProcessStartInfo(path.Trim()) { UseShellExecute = true });
            }
            catch (Win32Exception)
            {
            }
        }
    }
}
