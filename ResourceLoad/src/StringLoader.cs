/*
 * Loads localized strings from file-based resource tables in the StringTables folder, using the
 * culture chosen by LanguageLoader. It also opens the help file or readme that matches the
 * language type reported by SystemInfo. Both document methods build a path in the program folder,
 * do nothing if the file is missing and ignore every exception. StringLoaderConverter lets XAML
 * bindings fetch a string by key: the bound value is the loader, usually through GetStringLoader,
 * and the converter parameter is the key.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ASProxy;

namespace Bravenia.UI.ResourceLoad
{
    public class StringLoader
    {
        public static int AUTHORING_SERVER_ID { get { return 1001; } }
        public static int DOROMPA_TRANSCODE_ID { get { return 1002; } }
        public static int DORAMPA_EDIT_ID { get { return 1003; } }
        public static int TLIB_ID { get { return 1004; } }
        public static int VZCS_ID { get { return 1005; } }
        public static int VEPSDK_ID { get { return 1006; } }
        public static int CLEMA_ID { get { return 1007; } }
        public static int VCMXMLLF_ID { get { return 1008; } }

        public static int SYSTEM_ID { get { return 1100; } }

        /// <summary>
        /// Composite format with two slots: string.Format with this format, 1100 and 7 gives
        /// "1100-7".
        /// </summary>
        public static string ERROR_ID_FORMAT { get { return "{0}-{1}"; } }

        /// <summary>
        /// Base name and folder for the file-based tables. The resource manager looks for files
        /// such as ctdEditor.de.resources, the same naming LanguageLoader checks when it accepts a
        /// culture.
        /// </summary>
        private const string RESOURCE_FILE_NAME = "ctdEditor";
        private const string RESOURCE_FILE_FOLDER = @"StringTables";



        private const string README_NAME_CS = @"Readme_cs.txt";
        private const string README_NAME_CT = @"Readme_ct.txt";
        private const string README_NAME_DE = @"Readme_de.txt";
        private const string README_NAME_EN = @"Readme_en.txt";
        private const string README_NAME_ES = @"Readme_es.txt";
        private const string README_NAME_FR = @"Readme_fr.txt";
        private const string README_NAME_IT = @"Readme_it.txt";
        private const string README_NAME_JP = @"Readme_jp.txt";
        private const string README_NAME_KR = @"Readme_kr.txt";
        private const string README_NAME_NL = @"Readme_nl.txt";
        private const string README_NAME_RU = @"Readme_ru.txt";

        private const string HELPFILE_NAME_CS = @"ctde_cs.chm";
        private const string HELPFILE_NAME_CT = @"ctde_ct.chm";
        private const string HELPFILE_NAME_DE = @"ctde_de.chm";
        private const string HELPFILE_NAME_EN = @"ctde_en.chm";
        private const string HELPFILE_NAME_ES = @"ctde_es.chm";
        private const string HELPFILE_NAME_FR = @"ctde_fr.chm";
        private const string HELPFILE_NAME_IT = @"ctde_it.chm";
        private const string HELPFILE_NAME_JA = @"ctde_ja.chm";
        private const string HELPFILE_NAME_KR = @"ctde_kr.chm";
        private const string HELPFILE_NAME_NL = @"ctde_nl.chm";
        private const string HELPFILE_NAME_RU = @"ctde_ru.chm";

        private ResourceManager m_ResourceManager;
        private CultureInfo m_CultureInfo;

        /// <summary>
        /// Rewrites a date text in the current culture's default date and time format. Null or
        /// empty is left alone, and text that Convert.ToDateTime cannot parse throws
        /// FormatException.
        /// </summary>
        public void SettakenTime(ref string takenTime)
        {
            if (string.IsNullOrEmpty(takenTime))
            {
                return;
            }
            DateTime dt = System.Convert.ToDateTime(takenTime);
            takenTime = dt.ToString();
        }

        public StringLoader()
        {
            // Tables are read from BaseDirectory joined with StringTables by plain concatenation;
            // null for the resource set type means the default ResourceSet.
            m_ResourceManager = ResourceManager.CreateFileBasedResourceManager(RESOURCE_FILE_NAME, AppDomain.CurrentDomain.BaseDirectory + RESOURCE_FILE_FOLDER, null);
            // The culture is fixed at construction, so a later change of UI culture needs a new
            // loader.
            m_CultureInfo = new CultureInfo(LanguageLoader.GetLanguageName());
        }

        public string GetString(string param)
        {
            // Looks up the key for that culture and falls back through its parent cultures; a key
            // found in no table returns null.
            return m_ResourceManager.GetString(param, m_CultureInfo);
        }

        /// <summary>
        /// helpID names the topic opened through HelpNavigator.TopicId. Languages not listed fall
        /// back to the English file.
        /// </summary>
        public void ShowHelpDocument(string helpID)
        {
            try
            {
                string startDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string fullPath = string.Empty;

                switch (SystemInfo.GetLanguageType())
                {
                    case LangType.LANG_JA:
                        fullPath = HELPFILE_NAME_JA; break;
                    case LangType.LANG_EN:
                        fullPath = HELPFILE_NAME_EN; break;
                    case LangType.LANG_FR:
                        fullPath = HELPFILE_NAME_FR; break;
                    case LangType.LANG_DE:
                        fullPath = HELPFILE_NAME_DE; break;
                    case LangType.LANG_IT:
                        fullPath = HELPFILE_NAME_IT; break;
                    case LangType.LANG_ZH_CN:
                        fullPath = HELPFILE_NAME_CS; break;
                    case LangType.LANG_ZH_TW:
                        fullPath = HELPFILE_NAME_CT; break;
                    case LangType.LANG_KO:
                        fullPath = HELPFILE_NAME_KR; break;
                    case LangType.LANG_ES:
                        fullPath = HELPFILE_NAME_ES; break;
                    case LangType.LANG_RU:
                        fullPath = HELPFILE_NAME_RU; break;
                    case LangType.LANG_NL:
                        fullPath = HELPFILE_NAME_NL; break;
                    default:
                        fullPath = HELPFILE_NAME_EN; break;
                }

                // Plain concatenation, so the file is expected directly in the program folder.
                fullPath = startDirectory + fullPath;
                if (File.Exists(fullPath)) 
                {
                    // A throwaway control serves as the parent for the help viewer.
                    Control control = new Control();
                    Help.ShowHelp(control, fullPath, HelpNavigator.TopicId, helpID);
                }
                else
                {
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same language choice and English fallback as ShowHelpDocument, but opens a text
        /// readme without a topic.
        /// </summary>
        public void ShowReadmeDocument()
        {
            try
            {
                string startDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string fullPath = string.Empty;

                switch (SystemInfo.GetLanguageType())
                {
                    case LangType.LANG_JA:
                        fullPath = startDirectory + README_NAME_JP; break;
                    case LangType.LANG_EN:
                        fullPath = startDirectory + README_NAME_EN; break;
                    case LangType.LANG_FR:
                        fullPath = startDirectory + README_NAME_FR; break;
                    case LangType.LANG_DE:
                        fullPath = startDirectory + README_NAME_DE; break;
                    case LangType.LANG_IT:
                        fullPath = startDirectory + README_NAME_IT; break;
                    case LangType.LANG_ZH_CN:
                        fullPath = startDirectory + README_NAME_CS; break;
                    case LangType.LANG_ZH_TW:
                        fullPath = startDirectory + README_NAME_CT; break;
                    case LangType.LANG_KO:
                        fullPath = startDirectory + README_NAME_KR; break;
                    case LangType.LANG_ES:
                        fullPath = startDirectory + README_NAME_ES; break;
                    case LangType.LANG_RU:
                        fullPath = startDirectory + README_NAME_RU; break;
                    case LangType.LANG_NL:
                        fullPath = startDirectory + README_NAME_NL; break;
                    default:
                        fullPath = startDirectory + README_NAME_EN; break;
                }

                if (File.Exists(fullPath))
                {
                    Control control = new Control();
                    Help.ShowHelp(control, fullPath, HelpNavigator.TopicId);
                }
                else
                {
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the loader itself, so a binding can pass it as the value to
        /// StringLoaderConverter.
        /// </summary>
        public StringLoader GetStringLoader
        {
            get
            {
                return this;
            }
        }
    }

    /// <summary>
    /// One-way converter: the value must be a StringLoader and the parameter the resource key.
    /// </summary>
    public class StringLoaderConverter : System.Windows.Data.IValueConverter
    {
        private const string EXCEPTION_MESSAGE = "parameter not a string";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Check that the parameter is a string object
            string key = parameter as string;

            // The cast runs before the key check, so a value of another type throws
            // InvalidCastException even with a valid key.
            StringLoader stringLoader = (StringLoader)value;

            // If we have a valid string, return the localized result, else throw an exception      
            if (key != null)
            {
                return stringLoader.GetString(key);
            }
            else
            {
                throw new ArgumentException(EXCEPTION_MESSAGE);
            }
        }
        /// <summary>
        /// Converting back is not supported; bindings that use this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
