/*
 * Reads and writes per-user and machine-wide settings in the Windows registry under a key path
 * built from a project enum and a module enum, and reads the user's regional short date and time
 * formats. CreateRegistryPath turns the two enums into a path relative to a root. ReadValue looks
 * that path up under the current user first and then under the local machine, while WriteValue
 * writes only under the current user. ReadValue returns its results as strings, with an empty
 * string meaning no value was found.
 */
using System;
using Microsoft.Win32;

namespace Bravenia.Utility
{
    public partial class RegistryEditor
    {
        #region const
        private const string SOFTWARE = "Software";
        private const string COMPANYNNAME = "Sony Corporation";
        private const string PELVOVAN_VP_Common = "PELVOVAN VP Common";
        private const string Click_to_Disc_Editor = "Click to Disc Editor";
        private const string PELVOVAN_Disc_AuthoringServer ="PELVOVAN Disc Authoring Server";
        private const string STR_PELVOVAN_Disc_AuthoringServer_Menu_Data = "PELVOVAN Disc Authoring Server Menu Data";
        private const string VERSION = "1.0";
        private const string UI_MainWindow = @"UI\MainWindow";
        private const string UI_ContentPlay = @"UI\ContentPlay";
        private const string UI_ListPlay = @"UI\ListPlay";
        private const string UI_OnlineAlbumList = @"UI\OnlineAlbumList";
        private const string UI_ChapterThumbnailEditor = @"UI\ChapterThumbnailEditor";
        private const string UI = @"UI";
        private const string BDJ_STR = "BD-J";
        private const string DVD_STR = "DVD-Video";
        /// <summary>
        /// Separator between key names in every path CreateRegistryPath builds.
        /// </summary>
        private const string PATH = "\\";
        /// <summary>
        /// Appended after each element of a multi-string value when ReadValue flattens it.
        /// </summary>
        private const string ENTER = "\n";
        private const string ApplicationDir = "ApplicationDir";
        private const string App = @"App";
        private const string m_ControlPanel = @"Control Panel";
        private const string m_International = @"International";
        private const string m_sShortDate = @"sShortDate";
        private const string m_sTimeFormat = @"sTimeFormat";
        #endregion

        #region Public Method
        /// <summary>
        /// Returns the first value whose name matches name, ignoring case, read from the
        /// current-user key if that key has it and otherwise from the local-machine key; returns an
        /// empty string when neither key exists or neither holds the name.
        /// </summary>
        public string ReadValue(PelvovanProject pelvovanProject,System.Enum temujinModule, string name)
        {
            RegistryKey pReadKey_CU;
            RegistryKey pReadKey_LM; 
            string retValue =string.Empty; 

            retValue = string.Empty;
            string keyName = string.Empty;

            CreateRegistryPath(pelvovanProject,temujinModule,ref keyName);
            pReadKey_CU = Registry.CurrentUser;
            pReadKey_LM = Registry.LocalMachine;

            #region CU first
            // Opened writable although it is only read here; when the key is absent, OpenSubKey
            // yields null and the search moves on to the local machine.
            pReadKey_CU = pReadKey_CU.OpenSubKey(keyName, true);
            if (null != pReadKey_CU)
            {
                string[] pSubName = pReadKey_CU.GetSubKeyNames();
                string[] pValueName = pReadKey_CU.GetValueNames();
                // A key with no subkeys and no values is treated like a missing one and falls
                // through to the local-machine lookup.
                if (pSubName.Length > 0 || pValueName.Length > 0)
                {
                    for (int i = 0; i < pValueName.Length; ++i)
                    {
                        // Names are compared upper-cased, so "Width" matches a stored "WIDTH".
                        if (pValueName[i].ToUpper() == name.ToUpper())
                        {
                            // A multi-string is flattened with a newline after every element, so
                            // {"a","b"} becomes "a\nb\n"; any other kind goes through ToString, so
                            // a DWORD 5 becomes "5".
                            if ( pReadKey_CU.GetValueKind(name) == RegistryValueKind.MultiString )
                            {
                                string[] pMultiStrings = (string[])pReadKey_CU.GetValue(name);
                                for (int j = 0; j < pMultiStrings.Length; j++)
                                {
                                    retValue += pMultiStrings[j];
                                    retValue += ENTER;
                                }
                            }
                            else
                            {
                                retValue = pReadKey_CU.GetValue(name).ToString();
                            }
                            return retValue;
                        }
                    }
                }
            }
            #endregion
            #region CU Don't read -> LM Read
            // Opened read-only and follows the same match and formatting rules as the current-user
            // branch, but it is entered even when the key has no values, in which case the loop
            // simply finds nothing.
            pReadKey_LM = pReadKey_LM.OpenSubKey(keyName, false);
            if (null != pReadKey_LM)
            {
                string[] pSubName = pReadKey_LM.GetSubKeyNames();
                string[] pValueName = pReadKey_LM.GetValueNames();

                for (int i = 0; i < pValueName.Length; ++i)
                {
                    if (pValueName[i].ToUpper() == name.ToUpper())
                    {
                        if (pReadKey_LM.GetValueKind(name) == RegistryValueKind.MultiString)
                        {
                            string[] pMultiStrings = (string[])pReadKey_LM.GetValue(name);
                            for (int j = 0; j < pMultiStrings.Length; j++)
                            {
                                retValue += pMultiStrings[j];
                                retValue += ENTER;
                            }
                        }
                        else
                        {
                            retValue = pReadKey_LM.GetValue(name).ToString();
                        }
                        return retValue;
                    }
                }
            }
            #endregion
            // Reached only when neither hive has the name, so this is still the empty string set
            // at the start.
            return retValue;
        }
        #endregion

        /// <summary>
        /// Writes a value under the current user's key for project and module, creating the key
        /// when missing. An int is stored as a DWORD, anything else as its string.
        /// </summary>
        public bool WriteValue(PelvovanProject pelvovanProject, System.Enum temujinModule, string name, object value)
        {
            string keyName = string.Empty;
            CreateRegistryPath(pelvovanProject, temujinModule, ref keyName);
            try
            {
                // CreateSubKey opens the key if it exists and otherwise creates every missing
                // level.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
                {
                    // Only a boxed int becomes a DWORD; a long 5 or a bool true is stored as the
                    // strings "5" and "True", and null is stored as an empty string.
                    if (value is int)
                    {
                        key.SetValue(name, value, RegistryValueKind.DWord);
                    }
                    else
                    {
                        key.SetValue(name, value == null ? string.Empty : value.ToString());
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the key path Software\company\project\version\module, relative to a root.
        /// The install path key has neither version nor module.
        /// </summary>
        public void CreateRegistryPath(PelvovanProject pelvovanProject, System.Enum temujinModule, ref string keyName)
        {
            string project;
            // Projects not listed here use their enum name, so PelvovanProject.Common gives the
            // key name "Common".
            switch (pelvovanProject)
            {
                case PelvovanProject.PELVOVAN_VP_Common: project = PELVOVAN_VP_Common; break;
                case PelvovanProject.Click_to_Disc_Editor:
                case PelvovanProject.Click_to_Disc_Editor_InstallPath: project = Click_to_Disc_Editor; break;
                case PelvovanProject.PELVOVAN_Disc_AuthoringServer: project = PELVOVAN_Disc_AuthoringServer; break;
                case PelvovanProject.PELVOVAN_Disc_AuthoringServer_Menu_Data: project = STR_PELVOVAN_Disc_AuthoringServer_Menu_Data; break;
                default: project = pelvovanProject.ToString(); break;
            }
            keyName = SOFTWARE + PATH + COMPANYNNAME + PATH + project;
            // The install-path project and a null module both stop at Software\company\project,
            // with no version or module level.
            if (pelvovanProject == PelvovanProject.Click_to_Disc_Editor_InstallPath || temujinModule == null)
            {
                return;
            }
            string module;
            // Matched on the member name, not its type, so a member with the same name in any enum
            // maps the same way.
            switch (temujinModule.ToString())
            {
                case "UI_MainWindow": module = UI_MainWindow; break;
                case "UI_ContentPlay": module = UI_ContentPlay; break;
                case "UI_ListPlay": module = UI_ListPlay; break;
                case "UI_OnlineAlbumList": module = UI_OnlineAlbumList; break;
                case "UI_ChapterThumbnailEditor": module = UI_ChapterThumbnailEditor; break;
                case "BD_J": module = BDJ_STR; break;
                case "DVD_Video": module = DVD_STR; break;
                default: module = temujinModule.ToString(); break;
            }
            // For example, project Common with module TemujinModule.General gives
            // Software\company\Common\1.0\General, and module UI_MainWindow gives
            // ...\1.0\UI\MainWindow, which is two levels deep.
            keyName += PATH + VERSION + PATH + module;
        }

        #region Public Methods for GetRegEditCurrentSystemShortDate/ GetRegEditCurrentSystemTimeFormat
        /// <summary>
        /// Reads sShortDate from the current user's Control Panel\International key; the cast keeps
        /// a missing value as null rather than an empty string.
        /// </summary>
        public string GetRegEditCurrentSystemShortDate()
        {
            RegistryKey pKey;
            RegistryKey pControlPanelKey;
            RegistryKey pBaseKey = Registry.CurrentUser;
            pControlPanelKey = pBaseKey.OpenSubKey(m_ControlPanel);
            pKey = pControlPanelKey.OpenSubKey(m_International);
            string m_InternationalStr = string.Empty;
            if (null != pKey)
                m_InternationalStr = (string)pKey.GetValue(m_sShortDate);
            pKey.Close();
            pControlPanelKey.Close();
            pBaseKey.Close();
            return m_InternationalStr;
        }

        /// <summary>
        /// Works like GetRegEditCurrentSystemShortDate but reads the sTimeFormat value.
        /// </summary>
        public string GetRegEditCurrentSystemTimeFormat()
        {
            RegistryKey pKey;
            RegistryKey pControlPanelKey;
            RegistryKey pBaseKey = Registry.CurrentUser;
            pControlPanelKey = pBaseKey.OpenSubKey(m_ControlPanel);
            pKey = pControlPanelKey.OpenSubKey(m_International);
            string m_InternationalStr = string.Empty;
            if (null != pKey)
                m_InternationalStr = (string)pKey.GetValue(m_sTimeFormat);
            pKey.Close();
            pControlPanelKey.Close();
            pBaseKey.Close();
            return m_InternationalStr;
        }

        #endregion
    }
}
