/*
 * Builds the main window title and the displayed project name from localized string resources. The
 * constructor loads the default project name pattern, the program name and the title format
 * strings. SettringProjectName records the saved project's file name without extension.
 * ChangeApplicationTitle then picks a title case from the disc format, the start type and whether
 * a project name is set, and GetAppliactionTitle fills the matching format. A static counter,
 * shared by every instance, numbers unsaved projects through the default name pattern;
 * SettingProjectNamecounter advances it only when the counter flag is on and the current name
 * equals the formatted default.
 */
using System;
using System.Windows;
using Bravenia.Logic.DiscEditor;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
using System.Text;
using System.IO;
using Bravenia.Model;


namespace Bravenia.UI.Base
{
    public class ProjectNameManager
    {
        #region 成员
        #region "ProjectName Id Definition"
        /// <summary>
        /// Resource IDs for the title format strings; their placeholders are filled in
        /// GetAppliactionTitle with the format name, append label and project name.
        /// </summary>
        private const string ID_MAINUI_TITLE_NEW_MODE_FORMAT = "M_COM_STR_1"; //"【CTDE_DMV】- 【無題】"
        private const string ID_MAINUI_TITLE_PROJECT_FORMAT = "M_COM_STR_1_1"; //"【CTDE_DMV】- {0} 【{1} 】"

        private const string ID_MAINUI_TITLE_APPEND_MODE_FORMAT = "M_COM_STR_1_2";//"【CTDE_DMV】- {0} {1} 【無題】"
        private const string ID_MAINUI_TITLE_APPEND_MODE_PROJECT_FORMAT = "M_COM_STR_1_3";//"【CTDE_DMV】- {0} {1} 【{2} 】"

        private const string ID_COMMON_TITLEBAR_NAME_BD="DISC_COMMON_TITLEBAR_NAME_BD";
        private const string ID_COMMON_TITLEBAR_NAME_DVD="DISC_COMMON_TITLEBAR_NAME_DVD";
        private const string ID_COMMON_APPEND_MODE="DISC_COMMON_APPEND_MODE";

        private const string ID_TITLE_FORMAT_FOR_DVD = "Scr-1and2_STR_0-1";
        private const string ID_TITLE_FORMAT_FOR_BD = "Scr-1and2_STR_0-2";

        private const string DEFUAULT_PROJECTNAME_ID = "DLG-File-Open-Save_STR_S1-2";

        private const string TEMUJIN_PROJECTNAME_CONN_ID="Scr-1and2_STR_0-3";

        
        /// <summary>
        /// Puts a single leading space before the resource text it formats.
        /// </summary>
        private const string STRING_FORMAT_EMPTY=" {0}";

        private const string ID_COMMON_PROGRAM_NAME="DISC_COMMON_PROGRAM_NAME";
        #endregion

        /// <summary>
        /// Gate for SettingProjectNamecounter; false by default, so the counter stays put until
        /// SetIsCounterStart(true).
        /// </summary>
        private bool IsUpdataConuter;

        /// <summary>
        /// Static and starting at 1, so every ProjectNameManager numbers from the same counter, and
        /// ResetProjetNamecounter affects all of them.
        /// </summary>
        private static int m_ProjectNamecounter = 1;

        
        private string _titleNewModeFormat = string.Empty;
        private string _titleProjectFormat = string.Empty;
        private string _titleAppendModeFormat = string.Empty;
        private string _titleAppendModeProjectFormat = string.Empty;


        private string _titleNameBD=string.Empty;
        private string _titleNameDVD = string.Empty;
        private string _titleNameAppendMode = string.Empty;
        private string m_DefaultProjectName = string.Empty;
        private string m_ConnAppliaction = string.Empty;
        private string m_TemujinTitle = string.Empty;
        private string m_BDJApplicationTitle = string.Empty;
        private string m_HDMVApplicationTitle = string.Empty;
        private string m_DVDVideoApplicationTitle = string.Empty;
        /// <summary>
        /// Static and overwritten by each constructor, so the last instance created sets the
        /// program name used in SetApplicationTitle.
        /// </summary>
        private static string m_ApplicationTitle = string.Empty;

        private StringLoader m_StringLoader = new StringLoader();

        /// <summary>
        /// File name without extension of the last project passed to SettringProjectName; empty
        /// means no project, which selects the default-name titles.
        /// </summary>
        private string m_CurrentProjectName = string.Empty;

        /// <summary>
        /// Holds the file name with its extension after GetCurrentProjectName, until
        /// GetDisPlayProjectName replaces it with the displayed name.
        /// </summary>
        private string m_DisplayFileName = string.Empty;
        #endregion

        #region 公共方法

        /// <summary>
        /// Both steps only read string resources, and they must run before any title or name method
        /// uses the loaded strings.
        /// </summary>
        public ProjectNameManager()
        {
            SetDefaultProjetcName();
            GetResourceByID();

        }
        /// <summary>
        /// 获取用于描述Project名称的字符串，包含可能的文件名变化。4位编号和.dme
        /// </summary>
        /// <returns>描述Project名称的字符串</returns>
        public string GetDisPlayProjectName()
        {
            // With no project, the counter fills the default pattern, so counter 3 goes into its
            // {0} slot; with a project, the stored name is returned as it is.
            if (string.IsNullOrEmpty(m_CurrentProjectName))
            {
                m_DisplayFileName = string.Format(m_DefaultProjectName, m_ProjectNamecounter);
            }
            else
            {
                m_DisplayFileName = m_CurrentProjectName;
            }

            return m_DisplayFileName;

        }

        /// <summary>
        /// 初始化各种Title
        /// </summary>
        /// <param name="editmanager"></param>
        /// <param name="bdjtitle"></param>
        /// <param name="bdmvtitle"></param>
        /// <param name="dvdtitle"></param>
        public void SetApplicationTitle(IDiscEditorManager editmanager, string bdjtitle, string bdmvtitle, string dvdtitle)
        {
            // Stays false when editmanager is null or GetUsableTemplates returns false, which
            // selects the ID_TITLE_FORMAT_FOR_DVD format.
            uint pListCount = 0;
            bool isSimpleTemplate = false;

            if (editmanager != null)
            {
                if (editmanager.GetUsableTemplates(ref pListCount))
                {
                    // A count of exactly 1 keeps isSimpleTemplate false; any other count,
                    // including 0, sets it true.
                    if (pListCount == 0x00000001)
                    {
                        isSimpleTemplate = false;
                    }
                    else
                    {
                        isSimpleTemplate = true;
                    }
                }
            }

            // The incoming title arguments are replaced here, so the values callers pass never
            // reach the fields; all three titles get the same string.
            if (isSimpleTemplate == true)
            {
                bdjtitle = String.Format(m_StringLoader.GetString(ID_TITLE_FORMAT_FOR_BD), m_ApplicationTitle);
                bdmvtitle = String.Format(m_StringLoader.GetString(ID_TITLE_FORMAT_FOR_BD), m_ApplicationTitle);
                dvdtitle = String.Format(m_StringLoader.GetString(ID_TITLE_FORMAT_FOR_BD), m_ApplicationTitle);
            }
            else
            {
                bdjtitle = String.Format(m_StringLoader.GetString(ID_TITLE_FORMAT_FOR_DVD), m_ApplicationTitle);
                bdmvtitle = String.Format(m_StringLoader.GetString(ID_TITLE_FORMAT_FOR_DVD), m_ApplicationTitle);
                dvdtitle = String.Format(m_StringLoader.GetString(ID_TITLE_FORMAT_FOR_DVD), m_ApplicationTitle);
            }

            m_BDJApplicationTitle = bdjtitle;
            m_DVDVideoApplicationTitle = dvdtitle;
            m_HDMVApplicationTitle = bdmvtitle;
        }

        /// <summary>
        /// 获取当前应该使用的title
        /// </summary>
        /// <param name="curDiscFormat"></param>
        /// <returns></returns>
        public string ChangeApplicationTitle(DISC_FORMAT curDiscFormat, StartAppType startType)
        {
            string title=string.Empty;
            // An empty current name means nothing has been saved or opened, so the title cases
            // without a project name apply.
            if (string.IsNullOrEmpty(m_CurrentProjectName))
            {
                switch (curDiscFormat)
                {
                    case DISC_FORMAT.DF_BDJ:
                        // Only the BDJ format distinguishes the append start type; DF_MV and the
                        // other formats ignore startType.
                        if (startType == StartAppType.BDAuhor_Append)
                            title = GetAppliactionTitle(AppliactionTitleCase.BDJ_MODE_APPEND);
                        else
                            title = GetAppliactionTitle(AppliactionTitleCase.BDJ_MODE_DEFAULTNAME);
                        break;

                    case DISC_FORMAT.DF_MV:
                        title = GetAppliactionTitle(AppliactionTitleCase.BDMV_MODE_DEFAULTNAME);
                        break;

                    // Every format other than DF_BDJ and DF_MV gets the DVD title.
                    default:
                        title = GetAppliactionTitle(AppliactionTitleCase.DVD_MODE_DEFAULTNAME);
                        break;
                }
            }
            else//项目存在
            {
                switch (curDiscFormat)
                {
                    case DISC_FORMAT.DF_BDJ:
                        if (startType == StartAppType.BDAuhor_Append)
                            title = GetAppliactionTitle(AppliactionTitleCase.BDJ_MODE_APPEND_PROJECT);
                        else
                            title = GetAppliactionTitle(AppliactionTitleCase.BDJ_MODE_NAME);
                        break;

                    case DISC_FORMAT.DF_MV:
                        title = GetAppliactionTitle(AppliactionTitleCase.BDMV_MODE_NAME);
                        break;

                    default:
                        title = GetAppliactionTitle(AppliactionTitleCase.DVD_Mode_Name);
                        break;
                }
            }
           return title;
        }
        

        /// <summary>
        /// 由项目路径设置当前项目名
        /// </summary>
        /// <param name="projectname"></param>
        public void SettringProjectName(string projectname)
        {
            // A null or empty path clears the current name, which switches ChangeApplicationTitle
            // back to the default-name titles.
            m_CurrentProjectName = GetCurrentProjectName(projectname);
        }

        /// <summary>
        /// 设置更新计数器的标志
        /// </summary>
        /// <param name="sign"></param>
        public void SetIsCounterStart(bool sign)
        {
            IsUpdataConuter = sign;
        }

        /// <summary>
        /// 设置计数器的值 使之等于下一个拥有的值
        /// </summary>
        public void SettingProjectNamecounter()
        {
            // Advances the counter only when the current project still carries the default
            // numbered name, so the next new project gets the next number.
            if (IsUpdataConuter)
            {
                string defaultname = string.Format(m_DefaultProjectName, m_ProjectNamecounter);
                // Drops the last five characters of the formatted default before comparing it with
                // the extension-free current name; the formatted default must be at least five
                // characters long, or Substring throws.
                defaultname = defaultname.Substring(0, defaultname.Length - 5);

                if (defaultname.Equals(m_CurrentProjectName))
                {
                    m_ProjectNamecounter++;
                }
            }
        }


        /// <summary>
        /// 重置计数器
        /// </summary>
        public void ResetProjetNamecounter()
        {
            m_ProjectNamecounter = 1;
        }

        /// <summary>
        /// 获取当前的Project计数器
        /// </summary>
        public int ProjectNamecounter
        { 
            get
            {
                return m_ProjectNamecounter;
            }
        }
        /// <summary>
        /// 获取当前最后一次保存的项目名
        /// </summary>
        public string CurrentProjectName
        {
            get 
            {
                return m_CurrentProjectName;
            }
        }
        #endregion 公共方法
        #region 内部方法
        #region 格式化相关
        /// <summary>
        /// 通过ID，获取字符串资源
        /// </summary>
        private void GetResourceByID()
        {
            // The loader is created in the field initializer, so this check passes in the
            // constructor.
            if (m_StringLoader != null)
            {
                _titleNewModeFormat = m_StringLoader.GetString(ID_MAINUI_TITLE_NEW_MODE_FORMAT);
                _titleProjectFormat = m_StringLoader.GetString(ID_MAINUI_TITLE_PROJECT_FORMAT);
                _titleAppendModeFormat = m_StringLoader.GetString(ID_MAINUI_TITLE_APPEND_MODE_FORMAT);
                _titleAppendModeProjectFormat = m_StringLoader.GetString(ID_MAINUI_TITLE_APPEND_MODE_PROJECT_FORMAT);
                _titleNameBD = m_StringLoader.GetString(ID_COMMON_TITLEBAR_NAME_BD);
                _titleNameDVD = m_StringLoader.GetString(ID_COMMON_TITLEBAR_NAME_DVD);
                _titleNameAppendMode = m_StringLoader.GetString(ID_COMMON_APPEND_MODE);
            }
        }

        /// <summary>
        /// 获取默认项目Name，以及默认的应用程序标题
        /// </summary>
        private void SetDefaultProjetcName()
        {
            m_DefaultProjectName = m_StringLoader.GetString(DEFUAULT_PROJECTNAME_ID);

            m_ApplicationTitle = m_StringLoader.GetString(ID_COMMON_PROGRAM_NAME);

            // The resource text with one leading space, built from STRING_FORMAT_EMPTY.
            m_ConnAppliaction = string.Format(STRING_FORMAT_EMPTY, m_StringLoader.GetString(TEMUJIN_PROJECTNAME_CONN_ID));
        }

        /// <summary>
        /// 从文件路径获取文件名，不包含路径和扩展名
        /// </summary>
        /// <param name="fullFilePath"></param>
        /// <returns></returns>
        private string GetCurrentProjectName(string fullFilePath)
        {
            if (!string.IsNullOrEmpty(fullFilePath))
            {
                // Side effect: leaves the full file name, extension included, in
                // m_DisplayFileName.
                m_DisplayFileName = Path.GetFileName(fullFilePath);
                // Cuts the extension length from the end of the file name, so a path ending in
                // disc1.dme gives disc1, and a name without an extension is kept whole.
                string projectname = m_DisplayFileName.Substring(0, (Path.GetFileName(fullFilePath).Length - Path.GetExtension(fullFilePath).Length));
                return projectname;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region 传入Title Type获取Title字符串源
        /// <summary>
        /// 通过Title类别，获取Application Title
        /// </summary>
        /// <param name="titleType"></param>
        /// <returns></returns>
        private string GetAppliactionTitle(AppliactionTitleCase titleType)
        {
            string title=string.Empty;

            // BDJ and BDMV cases both use _titleNameBD. BDMV_MODE_APPEND and
            // BDMV_MODE_APPEND_PROJECT have no case here, so they return an empty string.
            switch (titleType)
            {
                case AppliactionTitleCase.BDJ_MODE_DEFAULTNAME:
                    title = string.Format(_titleNewModeFormat, _titleNameBD);
                    break;
                case AppliactionTitleCase.BDJ_MODE_NAME:
                    title = string.Format(_titleProjectFormat, _titleNameBD,m_CurrentProjectName);
                    break;
                case AppliactionTitleCase.BDJ_MODE_APPEND:
                    title = string.Format(_titleAppendModeFormat, _titleNameBD, _titleNameAppendMode);
                    break;
                case AppliactionTitleCase.BDJ_MODE_APPEND_PROJECT:
                    title = string.Format(_titleAppendModeProjectFormat, _titleNameBD, _titleNameAppendMode, m_CurrentProjectName);
                    break;
                case AppliactionTitleCase.BDMV_MODE_DEFAULTNAME:
                    title = string.Format(_titleNewModeFormat, _titleNameBD);
                    break;
                case AppliactionTitleCase.BDMV_MODE_NAME:
                    title = string.Format(_titleProjectFormat, _titleNameBD, m_CurrentProjectName);
                    break;
                case AppliactionTitleCase.DVD_MODE_DEFAULTNAME:
                    title = string.Format(_titleNewModeFormat, _titleNameDVD);
                    break;
                case AppliactionTitleCase.DVD_Mode_Name:
                    title=string.Format(_titleProjectFormat,_titleNameDVD,m_CurrentProjectName);
                    break;
            }

            return title;
        }

        /// <summary>
        /// 获取Application Title的枚举
        /// </summary>
        public enum AppliactionTitleCase:int
        {
            /// <summary>
            /// BDJ模式下处于无项目状态下，的ApplicationTitle类型
            /// </summary>
            BDJ_MODE_DEFAULTNAME,  
            /// <summary>
            /// BDJ模式下处于有项目状态下，的ApplicationTitle类型
            /// </summary>
            BDJ_MODE_NAME,
            /// <summary>
            /// BDJadd-on模式下处于无项目状态下，的ApplicationTitle类型
            /// </summary>
            BDJ_MODE_APPEND,
            /// <summary>
            /// BDJadd-on模式下处于有项目状态下，的ApplicationTitle类型
            /// </summary>
            BDJ_MODE_APPEND_PROJECT,
            /// <summary>
            /// BDMV模式下处于无项目状态下，的ApplicationTitle类型
            /// </summary>
            BDMV_MODE_DEFAULTNAME,
            /// <summary>
            /// BDMV模式下处于有项目状态下，的ApplicationTitle类型
            /// </summary>
            BDMV_MODE_NAME,
            /// <summary>
            /// BDMVadd-on模式下处于无项目状态下，的ApplicationTitle类型
            /// </summary>
            BDMV_MODE_APPEND,
            /// <summary>
            /// BDMVadd-on模式下处于有项目状态下，的ApplicationTitle类型
            /// </summary>
            BDMV_MODE_APPEND_PROJECT,
            /// <summary>
            /// DVD模式下处于无项目状态下，的ApplicationTitle类型
            /// </summary>
            DVD_MODE_DEFAULTNAME,
            /// <summary>
            /// DVD模式下处于有项目状态下，的ApplicationTitle类型
            /// </summary>
            DVD_Mode_Name
        }
        #endregion

        #endregion
    }
}
