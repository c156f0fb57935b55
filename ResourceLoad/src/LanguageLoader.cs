/*
 * Picks the language name that StringLoader uses as its resource culture. The user's UI culture is
 * tried first, after mapping zh-HK and zh-MO to zh-TW and zh-SG to zh-CN, and then the installed
 * UI culture. A name is accepted when a file in the StringTables folder carries a matching culture
 * segment. If neither matches, the previous choice stays, which is initially en-US. The remaining
 * methods return date and time patterns of the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Bravenia.UI.ResourceLoad
{
    public class LanguageLoader
    {
        private const string CULTURE_NAME_SG	= "zh-sg";

        private const string CULTURE_NAME_HK	= "zh-hk";
        private const string CULTURE_NAME_MO	= "zh-mo";
        private const string CULTURE_NAME_CT	= "zh-TW";

        private const string CULTURE_NAME_CS	= "zh-CN";

        /// <summary>
        /// Static and shared by all callers; only a successful match overwrites it, so otherwise it
        /// keeps en-US or the last accepted name.
        /// </summary>
        private static string m_LanguageName	= "en-US";

        /// <summary>
        /// Runs the whole choice again on every call, rescanning the StringTables folder each time.
        /// </summary>
        public static string GetLanguageName()
        {
            ChooseLanguageName();
            return m_LanguageName;
        }

        /// <summary>
        /// These patterns come from the current thread culture, not from the chosen language name;
        /// for en-US the long date pattern is "dddd, MMMM d, yyyy".
        /// </summary>
        public static string GetLanguageLongDateFormateString()
        {
            return DateTimeFormatInfo.CurrentInfo.LongDatePattern;
        }

        public static string GetLanguageLongTimeFormateString()
        {
            return DateTimeFormatInfo.CurrentInfo.LongTimePattern;
        }

        public static string GetLanguageShortDateFormateString()
        {
            return DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
        }

        public static string GetLanguageShortTimeFormateString()
        {
            return DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
        }

        public static string GetLanguageDateSeparator()
        {
            return DateTimeFormatInfo.CurrentInfo.DateSeparator;
        }

        private static void ChooseLanguageName()
        {
            ILanguageChooser iChooser = new InstalledChooser();
            string userCultureName = CultureInfo.CurrentUICulture.Name;

            // Matched case-insensitively, so "zh-HK" and "ZH-hk" both become zh-TW.
            if (userCultureName.ToLower() == CULTURE_NAME_HK.ToLower() || userCultureName.ToLower() == CULTURE_NAME_MO.ToLower())
            {
                userCultureName = CULTURE_NAME_CT;//"zh-TW";
            }

            if (userCultureName.ToLower() == CULTURE_NAME_SG.ToLower())
            {
                userCultureName = CULTURE_NAME_CS;//"zh-CN";
            }

            // Used as it stands: the Hong Kong, Macau and Singapore mappings are not applied to
            // this fallback.
            string installedCultureName = CultureInfo.InstalledUICulture.Name;

            if (iChooser.ChooseLanguageName(userCultureName))
            {
                m_LanguageName = userCultureName;
                return;
            }

            if (iChooser.ChooseLanguageName(installedCultureName))
            {
                m_LanguageName = installedCultureName;
                return;
            }
        }

        #region other
        private static IList<ILanguageChooser> GetChoosers()
        {
            IList<ILanguageChooser> chooserList = new List<ILanguageChooser>();

            chooserList.Add(new InstalledChooser());
            chooserList.Add(new OSInstalledChooser());

            return chooserList;
        }

        #region interface
        interface ILanguageChooser
        {
            bool ChooseLanguageName(string languageName);
        }
        #endregion //interface

        #region class
        class InstalledChooser : ILanguageChooser
        {
            /// <summary>
            /// Returns true when any file in BaseDirectory\StringTables has a culture segment that
            /// starts the given name; any exception, such as a missing folder, yields false.
            /// </summary>
            public bool ChooseLanguageName(string languageName)
            {
                bool ret = false;

                try
                {
                    string loadPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"StringTables\");

                    string[] dirs = Directory.GetFiles(loadPath);

                    string fileName = string.Empty;

                    foreach (string dir in dirs)
                    {
                        fileName = dir.ToLower();
                        string temp = InterceptString(fileName);

                        // Prefix test on lowercased names: the file "ctdEditor.de.resources" gives
                        // "de", which accepts "de-DE" and also "de-AT".
                        if (null != temp && languageName.ToLower().StartsWith(temp))
                        {
                            ret = true;
                            break;
                        }
                    }

                    return ret;
                }
                catch
                {
                    return false;
                }
            }

            private string InterceptString(string fileName)
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return null;
                }

                string _FileName = GetShortFileName(fileName);

                if (string.IsNullOrEmpty(_FileName))
                {
                    return null;
                }

                // A file with fewer than three dot-separated parts, like "ctdEditor.resources",
                // gives null and never matches; when there are more parts, only the second is
                // used.
                string[] split = _FileName.Split('.');

                if (null == split || split.Length < 3)
                {
                    return null;
                }
                return split[1];
            }

            /// <summary>
            /// Returns the part after the last directory separator, or empty when there is none,
            /// which InterceptString turns into null.
            /// </summary>
            private string GetShortFileName(string FullName)
            {
                if (string.IsNullOrEmpty(FullName))
                {
                    return string.Empty;
                }

                if (0 <= FullName.LastIndexOf(System.IO.Path.DirectorySeparatorChar))
                {
                    return FullName.Substring(FullName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                }
                return string.Empty;
            }
        }

        class OSInstalledChooser : ILanguageChooser
        {
            public bool ChooseLanguageName(string languageName)
            {
                return false;
            }
        }
        #endregion //class
        #endregion other

    }
}
