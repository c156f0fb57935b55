using Microsoft.Win32;

namespace PbCore
{
    /// <summary>
    /// The program's settings and the places of the programs it works with, kept in the registry
    /// under HKEY_CURRENT_USER\Software\PbApplication\Environment (one value per setting; a missing value
    /// gives the default).
    /// </summary>
    public static class PBEnvironment
    {
        private const string ENVIRONMENT_KEY = @"Software\PbApplication\Environment";

        /// <summary>
        /// The disc authoring editor's program, started to write a movie to disc.
        /// </summary>
        public static string TorontoPath
        {
            get { return GetString("TorontoPath"); }
            set { SetValue("TorontoPath", value); }
        }

        /// <summary>
        /// The disc authoring editor's version.
        /// </summary>
        public static string TorontoVersion
        {
            get { return GetString("TorontoVersion"); }
            set { SetValue("TorontoVersion", value); }
        }

        /// <summary>
        /// The video exporter's program.
        /// </summary>
        public static string VCExporterPath
        {
            get { return GetString("VCExporterPath"); }
            set { SetValue("VCExporterPath", value); }
        }

        /// <summary>
        /// The video exporter's version.
        /// </summary>
        public static string VCExporterVersion
        {
            get { return GetString("VCExporterVersion"); }
            set { SetValue("VCExporterVersion", value); }
        }

        /// <summary>
        /// An outside analysis program (About box, settings menu).
        /// </summary>
        public static string KSTPath
        {
            get { return GetString("KSTPath"); }
            set { SetValue("KSTPath", value); }
        }

        /// <summary>
        /// The photo manager's program.
        /// </summary>
        public static string PMBPath
        {
            get { return GetString("PMBPath"); }
            set { SetValue("PMBPath", value); }
        }

        /// <summary>
        /// The library of the original maker's start-up checks.
        /// </summary>
        public static string PELVOVANOriginalDllPath
        {
            get { return GetString("PELVOVANOriginalDllPath"); }
            set { SetValue("PELVOVANOriginalDllPath", value); }
        }

        /// <summary>
        /// The folder of the music analysis application.
        /// </summary>
        public static string SamuraiAnalysisFolderPath
        {
            get { return GetString("SamuraiAnalysisFolderPath"); }
            set { SetValue("SamuraiAnalysisFolderPath", value); }
        }

        /// <summary>
        /// The music analysis application's manager program.
        /// </summary>
        public static string SamuraiAnalysisManagerPath
        {
            get { return GetString("SamuraiAnalysisManagerPath"); }
            set { SetValue("SamuraiAnalysisManagerPath", value); }
        }

        /// <summary>
        /// The last folder a movie was exported to.
        /// </summary>
        public static string ExporteFolder
        {
            get { return GetString("ExporteFolder"); }
            set { SetValue("ExporteFolder", value); }
        }

        /// <summary>
        /// The last folder music was picked from.
        /// </summary>
        public static string FilePathOfMusic
        {
            get { return GetString("FilePathOfMusic"); }
            set { SetValue("FilePathOfMusic", value); }
        }

        /// <summary>
        /// The template category picked last.
        /// </summary>
        public static string CategoryID
        {
            get { return GetString("CategoryID"); }
            set { SetValue("CategoryID", value); }
        }

        /// <summary>
        /// The template picked last.
        /// </summary>
        public static string TemplateID
        {
            get { return GetString("TemplateID"); }
            set { SetValue("TemplateID", value); }
        }

        /// <summary>
        /// The web service picked last.
        /// </summary>
        public static string ServiceType
        {
            get { return GetString("ServiceType"); }
            set { SetValue("ServiceType", value); }
        }

        /// <summary>
        /// The user who first ran the program, encrypted.
        /// </summary>
        public static string UserID
        {
            get { return GetString("UserID"); }
            set { SetValue("UserID", value); }
        }

        /// <summary>
        /// The photo manager labels checked at the last export.
        /// </summary>
        public static string[] CheckedLabelsGUID
        {
            get { return GetStrings("CheckedLabelsGUID"); }
            set { SetValue("CheckedLabelsGUID", value); }
        }

        /// <summary>
        /// The AVCHD quality picked last.
        /// </summary>
        public static int AVCHDQuality
        {
            get { return GetInt("AVCHDQuality", 0); }
            set { SetValue("AVCHDQuality", value); }
        }

        /// <summary>
        /// The MPEG-2 quality picked last.
        /// </summary>
        public static int MPEG2Quality
        {
            get { return GetInt("MPEG2Quality", 0); }
            set { SetValue("MPEG2Quality", value); }
        }

        /// <summary>
        /// The MP4 quality picked last.
        /// </summary>
        public static int MP4Quality
        {
            get { return GetInt("MP4Quality", 0); }
            set { SetValue("MP4Quality", value); }
        }

        /// <summary>
        /// The video standard (NTSC or PAL) picked last.
        /// </summary>
        public static int Format
        {
            get { return GetInt("Format", 0); }
            set { SetValue("Format", value); }
        }

        /// <summary>
        /// The HD type picked last.
        /// </summary>
        public static int HDType
        {
            get { return GetInt("HDType", 0); }
            set { SetValue("HDType", value); }
        }

        /// <summary>
        /// The SD type picked last.
        /// </summary>
        public static int SDType
        {
            get { return GetInt("SDType", 0); }
            set { SetValue("SDType", value); }
        }

        /// <summary>
        /// The web type picked last.
        /// </summary>
        public static int WebType
        {
            get { return GetInt("WebType", 0); }
            set { SetValue("WebType", value); }
        }

        /// <summary>
        /// The optimization picked last.
        /// </summary>
        public static int Optimize
        {
            get { return GetInt("Optimize", 0); }
            set { SetValue("Optimize", value); }
        }

        /// <summary>
        /// What the movie was made for at the last export.
        /// </summary>
        public static int UseFor
        {
            get { return GetInt("UseFor", 0); }
            set { SetValue("UseFor", value); }
        }

        /// <summary>
        /// Whether the last export was registered with labels (1).
        /// </summary>
        public static int WithLabels
        {
            get { return GetInt("WithLabels", 0); }
            set { SetValue("WithLabels", value); }
        }

        /// <summary>
        /// Whether a disc is written with the material (1).
        /// </summary>
        public static int WithMaterials
        {
            get { return GetInt("WithMaterials", 0); }
            set { SetValue("WithMaterials", value); }
        }

        /// <summary>
        /// Whether the export folder is registered with the photo manager (1).
        /// </summary>
        public static int RegisterFolder
        {
            get { return GetInt("RegisterFolder", 0); }
            set { SetValue("RegisterFolder", value); }
        }

        /// <summary>
        /// Non-zero hides the disc templates.
        /// </summary>
        public static int DisableDiscTemplate
        {
            get { return GetInt("DisableDiscTemplate", 0); }
            set { SetValue("DisableDiscTemplate", value); }
        }

        /// <summary>
        /// Bits of notices the user chose not to see again.
        /// </summary>
        public static int HiddenMessage
        {
            get { return GetInt("HiddenMessage", 0); }
            set { SetValue("HiddenMessage", value); }
        }

        /// <summary>
        /// The music channel picked last.
        /// </summary>
        public static int MusicFileSelectedChannel
        {
            get { return GetInt("MusicFileSelectedChannel", 0); }
            set { SetValue("MusicFileSelectedChannel", value); }
        }

        /// <summary>
        /// The music tab picked last.
        /// </summary>
        public static int MusicFileSelectedMode
        {
            get { return GetInt("MusicFileSelectedMode", 0); }
            set { SetValue("MusicFileSelectedMode", value); }
        }

        /// <summary>
        /// Whether picked music plays at once.
        /// </summary>
        public static bool MusicFileAutoPlay
        {
            get { return GetInt("MusicFileAutoPlay", 1) != 0; }
            set { SetValue("MusicFileAutoPlay", value ? 1 : 0); }
        }

        /// <summary>
        /// Whether music plays from its chorus.
        /// </summary>
        public static bool MusicFileChorusPlay
        {
            get { return GetInt("MusicFileChorusPlay", 0) != 0; }
            set { SetValue("MusicFileChorusPlay", value ? 1 : 0); }
        }

        /// <summary>
        /// Whether HD movies may be uploaded.
        /// </summary>
        public static bool WebUploadHD
        {
            get { return GetInt("WebUploadHD", 0) != 0; }
            set { SetValue("WebUploadHD", value ? 1 : 0); }
        }

        /// <summary>
        /// The most material a project takes.
        /// </summary>
        public static int MaterialMax
        {
            get { return GetInt("MaterialMax", 100); }
            set { SetValue("MaterialMax", value); }
        }

        /// <summary>
        /// How long each scene is when a movie is split in the tray, in milliseconds.
        /// </summary>
        public static ulong AnimationExtendInterval
        {
            get { return (ulong)GetInt("AnimationExtendInterval", 10000); }
            set { SetValue("AnimationExtendInterval", (int)value); }
        }

        private static string GetString(string name)
        {
            return GetValue(name) as string;
        }

        private static string[] GetStrings(string name)
        {
            return GetValue(name) as string[];
        }

        private static int GetInt(string name, int defaultValue)
        {
            object value = GetValue(name);
            return (value is int) ? (int)value : defaultValue;
        }

        private static object GetValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ENVIRONMENT_KEY))
            {
                return (key == null) ? null : key.GetValue(name);
            }
        }

        private static void SetValue(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ENVIRONMENT_KEY))
            {
                if (value == null)
                {
                    key.DeleteValue(name, false);
                }
                else
                {
                    key.SetValue(name, value);
                }
            }
        }
    }
}
