/*
 * Decides which audio file patterns an open dialog offers, depending on whether a library file
 * named by ATRACFILENAME sits in the application directory read from the registry. The static
 * constructor creates one shared instance, exposed through SelectAtracFilerSingleton.
 * CheckAtracFunction performs the registry and file lookup, and SetFileOpenDialogFileType uses its
 * result to build a two-entry filter string, adding extra audio patterns when the file is found.
 */
using System.IO;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;

namespace ResourceLoad
{
    /// <summary>
    /// 選択ATRACファイルクラス
    /// </summary>
    public class SelectAtracFiler
    {
        /// <summary>
        /// 定数:ATRACを使う時のファイル形式
        /// </summary>
        private const string ATRAC_MusicFileType = "|*.wav;*.mp3;*.ac3;*.m4a;*.oma;*.aa3";
        /// <summary>
        /// 定数:ATRACを使わない時のファイル形式
        /// </summary>
        private const string m_MusicFileType = "|*.wav;*.mp3;*.ac3;*.m4a";
        /// <summary>
        /// Defineドキュメント.AplicationDir
        /// </summary>
        private const string APP_LICATION_DIR = "ApplicationDir";
        /// <summary>
        /// 定数:ATRACライブラリ名
        /// </summary>
        private const string ATRACFILENAME = "DrpAtracEngine.dll";
        /// <summary>
        /// ディレクトリの区切り
        /// </summary>
        private const string PATH = "\\";

        /// <summary>
        /// 定数:全ファイル形式
        /// </summary>
        private const string m_AllFileType = "|*.*";

        /// <summary>
        /// b区切り記号
        /// </summary>
        private const string m_DevisionFileType = "|";

        /// <summary>
        /// レジストリエディター
        /// </summary>
        private RegistryEditor m_RegistryEditor = new RegistryEditor();

        /// <summary>
        /// 多言語処理クラスのインスタンス
        /// </summary>
        private StringLoader m_newStringLoader = new StringLoader();

        /// <summary>
        /// SelecyAtracFiler唯一のインスタンス
        /// </summary>
        private static readonly SelectAtracFiler m_SelectAtracFilerSingleton;

        /// <summary>
        /// SelecyAtracFilerクラスの静的コンストラクタ
        /// </summary>
        static SelectAtracFiler()
        {
            m_SelectAtracFilerSingleton = new SelectAtracFiler();
        }

        /// <summary>
        /// SelecyAtracFilerクラスのプロパティ
        /// </summary>
        public static SelectAtracFiler SelectAtracFilerSingleton
        {
            get { return m_SelectAtracFilerSingleton; }
        }

        /// <summary>
        /// Returns false when the registry value is null or empty, or when building the path or
        /// reading file info throws, for example on invalid path characters. Otherwise it reports
        /// whether the file exists. The registry is read again on every call.
        /// </summary>
        public bool CheckAtracFunction()
        {
            string loadDir = string.Empty;
            //ディレクトリ情報を取得する
            loadDir = m_RegistryEditor.ReadValue(Bravenia.Utility.PelvovanProject.CrossTheDate, TemujinModule.Res,
                                                 APP_LICATION_DIR);
            if (string.IsNullOrEmpty(loadDir))
            {
                return false;
            }
            else
            {
                try
                {
                    // Joined by plain concatenation, so a directory D gives D + \ + ATRACFILENAME.
                    string fileName = loadDir + PATH + ATRACFILENAME;
                    FileInfo loadFileInfo = new FileInfo(fileName);
                    return loadFileInfo.Exists;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The ref argument receives only the pattern part chosen, with its leading |. The return
        /// value is the full filter: audio label|patterns|all-files label|*.*. The two branches
        /// differ only in the audio label key and its patterns. Each call repeats the registry and
        /// file check.
        /// </summary>
        public string SetFileOpenDialogFileType(ref string currentFileType)
        {
            currentFileType = string.Empty;
            string fileTypeString = string.Empty;
            if (CheckAtracFunction())
            {
                fileTypeString = m_newStringLoader.GetString("DLG-File-Open-Save_STR_O2-2-1")
                   + ATRAC_MusicFileType + m_DevisionFileType
                   + m_newStringLoader.GetString("DLG-File-Open-Save_STR_O0-2-1") + m_AllFileType;
                // The pattern constants start with |, so appending one after a localized label
                // directly forms a Label|patterns entry.
                currentFileType = ATRAC_MusicFileType;
            }
            else
            {
                fileTypeString = m_newStringLoader.GetString("DLG-File-Open-Save_STR_O2-2-2")
                   + m_MusicFileType + m_DevisionFileType
                   + m_newStringLoader.GetString("DLG-File-Open-Save_STR_O0-2-1") + m_AllFileType;
                currentFileType = m_MusicFileType;
            }
            return fileTypeString;
        }

        /// <summary>
        /// Convenience overload that discards the pattern part; the local variable only serves as
        /// the ref target.
        /// </summary>
        public string SetFileOpenDialogFileType()
        {
            string fileTypeString = string.Empty;
            return SetFileOpenDialogFileType(ref fileTypeString);
        }
    }
}
