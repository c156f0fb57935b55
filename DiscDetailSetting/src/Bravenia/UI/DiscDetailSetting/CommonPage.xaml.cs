using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Forms;
using System.IO;


using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;


namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Interaction logic for CommonPage.xaml
    /// </summary>

    public partial class CommonPage : System.Windows.Controls.Page
    {
        #region Declare variable

        private DiscDetailSettingUI m_parentUI;
        private bool m_firstLoaded;
        private bool m_isLoadedFlag;


        #region string MessageErrorを作る

        private string m_errorMessage = "";
        #endregion

        #region string m_ApplicationTitle 

        private string m_ApplicationTitle = "";
        #endregion

        #region private string m_oldPath : save the old path that save when load
        private string m_oldPath = "";
        #endregion

        #region Resource ID
        /// <summary>
        /// ID for "File Open" resource string.
        /// </summary>
        private const string ID_SAVE_PROJECT_DIALOG_TITLE = "DLG-File-Open-Save_STR_S1-1";

        /// <summary>
        /// ID for "Can not select this folder as working folder" resource string.
        /// </summary>
        private const string ID_MSG_CANNOT_SELECT_WORK_FOLDER = "DISC_MSG_CANNOT_SELECT_WORK_FOLDER";

        /// <summary>
        /// ID for "DISC Master" title resource string.
        /// </summary>
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        #endregion


        private Bravenia.UI.ResourceLoad.StringLoader m_newStringLoader;

        private const string CommonMode = "CommonMode";
        private string m_discMode = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// A null parentUI returns before InitializeComponent, which leaves the named controls
        /// null.
        /// </summary>
        public CommonPage(DiscDetailSettingUI parentUI)
        {
            if (null == parentUI)
            {
                return;
            }

            m_parentUI = parentUI;
            m_firstLoaded = true;

           
            m_newStringLoader = new StringLoader();
            // Both strings are loaded once here and passed to every FolderBrowser the page opens.
            m_errorMessage = m_newStringLoader.GetString(ID_MSG_CANNOT_SELECT_WORK_FOLDER);
            m_ApplicationTitle = m_newStringLoader.GetString(ID_COMMON_PROGRAM_NAME);

            // Save current mode
            m_discMode = m_parentUI.DiscMode;

            InitializeComponent();

          

        }
        #endregion

        #region OnLoaded()
        /// <summary>
        ///  Set defalt  value
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> Event argument  </param>
        public void OnLoaded(object sender, EventArgs e)
        {
            // Defaults are applied only on the first Loaded; later Loaded events, for example on
            // page re-navigation, keep the user's edits.
            if (false == m_firstLoaded)
            {
                return;
            }

            // Set before SetDefaultValue, so PageIsLoaded is true even if loading the defaults
            // throws.
            m_isLoadedFlag = true;

            // Set defalt value
            SetDefaultValue();

            // Cleared last, so change events raised while the defaults are applied do not mark the
            // settings dirty.
            m_firstLoaded = false;
        }
        #endregion

        #region SetDefaultValue()
        /// <summary>
        /// Set Defalt Value
        /// </summary>
        public void SetDefaultValue()
        {
            IDiscEditorManager myDiscEditorManager = m_parentUI.DiscEditor;
            // Load Detail setting infomation
            DetailSettingInfo detailInfo = myDiscEditorManager.LoadDefaultDetailSettingInfo();

            // 1. Set defalt value for Video system model
            SetDefaultVideoSystemModel(detailInfo);

            // 2. Set defalt value for Souce save checkbox
            SetDefaultSourceSave(detailInfo);

            // 3. Set defalt value for Work folder path
            SetDefaultWorkForderPath(detailInfo);

        }
        #region public bool PageIsLoaded : Check is page loaded or not ?
        public bool PageIsLoaded
        {
            get
            {
                return m_isLoadedFlag;
            }
        }

        #endregion

        #endregion

        #region SetDefaultVideoSystemModel: Set value for Video system model
        /// <summary>
        /// Set defalt Video system model
        /// </summary>
        /// <param name="detailInfo">DetailSettingInfomation</param>
        private void SetDefaultVideoSystemModel(DetailSettingInfo detailInfo)
        {
            // Load defalt Value
            VIDEO_SYSTEM_MODEL vModel = detailInfo.GetVideoSystemModel();

            // Set defalt value with loaded value.
            if (vModel == VIDEO_SYSTEM_MODEL.NTSC)
            {
                // .Select NTSC in combobox
                CmbPaintFormat.SelectedIndex = 0;
            }
            else
            {
                // .Select PAL in combobox all
                CmbPaintFormat.SelectedIndex = 1;
            }
        }
        #endregion

        #region SetDefaultSourceSave: Set value for Souce save checkbox
        /// <summary>
        /// Set defalt Source save checkbox
        /// </summary>
        /// <param name="detailInfo">DetailSettingInfomation</param>
        private void SetDefaultSourceSave(DetailSettingInfo detailInfo)
        {
            bool bDefautValue = detailInfo.GetHaveSaveSourceFile();
            ChkSourceSave.IsChecked = bDefautValue;
        }
        #endregion

        #region SetDefaultWorkForderPath:  Set default Work Folder Path
        /// <summary>
        /// Set defalt Work folder path
        /// </summary>
        /// <param name="detailInfo">DetailSettingInfomation</param>
        private void SetDefaultWorkForderPath(DetailSettingInfo detailInfo)
        {
            TextboxPath.Text = detailInfo.ASPathWorkFolder;
            // save path
            m_oldPath = TextboxPath.Text;
        }
        #endregion

        #region CmbFormatSelectionChanged(): Checked combobox change to raise flag Control changed
        /// <summary>
        /// Set flag when combo box change
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RouteEventArge</param>
        private void CmbFormatSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (false == m_firstLoaded)
            {
                // Control raise if control change
                m_parentUI.ControlChanged = true;

            }
        }
        #endregion

        #region OnRdoClick(): Fired when RadioButton clicked
        /// <summary>
        /// Fired when press Radio Button
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnRdoClick(object sender, EventArgs e)
        {
            if (false == m_firstLoaded)
            {
                // Control raise if control change
                m_parentUI.ControlChanged = true;           
            }
        }
        #endregion

        #region OnDataContextChanged(): Fired when changed combobox
        /// <summary>
        /// Fired when changed combobox
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnDataContextChanged(object sender, RoutedEventArgs e)
        {
            if (false == m_firstLoaded)
            {
                // Control raise if control change
                m_parentUI.ControlChanged = true;
            }
        }
        #endregion

        #region OnCkBClick(): Checked checkbox changed to raise flag Control changed
        /// <summary>
        /// Set flag when check box change
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnCkBClick(object sender, EventArgs e)
        {
            if (false == m_firstLoaded)
            {
                // Control raise if control change
                m_parentUI.ControlChanged = true;
            }
        }
        #endregion

        #region private void SelectSavePathClick(object sender, EventArgs e)
        private void SelectSavePathClick(object sender, EventArgs e)
        {
            string fullPath = string.Empty;

            FolderBrowser fldr = new FolderBrowser();
            fldr.ForderPath = new StringBuilder();
            // An empty TextboxPath.Text would make the DirectoryInfo constructor throw an
            // ArgumentException, so the start folder is only set for a non-empty path.
            if (false == string.IsNullOrEmpty(TextboxPath.Text))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(TextboxPath.Text);
                fldr.ForderPath = new StringBuilder(dirInfo.FullName);
            }

            fldr.ErrorMessage = m_errorMessage;
            fldr.ApplicationTitle = m_ApplicationTitle;

            if (DialogResult.OK == fldr.ShowDialog())
            {
                if (null != fldr.DirectoryPath)
                {
                    // OK is enabled only for a folder that passes the checks; IsEnableFolder still
                    // decides whether to accept it or warn.
                    if (true == fldr.IsEnableFolder)
                    {
                        this.TextboxPath.Text = fldr.DirectoryPath;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(m_errorMessage, m_ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }
            // The dirty flag is only raised for a real text change, and only once the defaults
            // have loaded.
            if (false == m_firstLoaded)
            {
                if (0 != m_oldPath.CompareTo(TextboxPath.Text))
                {
                    // Control raise if control change
                    m_parentUI.ControlChanged = true;
                }
                m_oldPath = TextboxPath.Text;
            }
        }
        #endregion
    }
}
