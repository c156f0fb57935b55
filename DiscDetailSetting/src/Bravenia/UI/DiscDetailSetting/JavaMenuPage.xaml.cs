/*
 * Settings page for the menu's week and date options. The constructor selects the first day entry.
 * OnLoaded then runs SetDefaultValue once, which reads the defaults from the parent's disc editor
 * and maps the first day of the week and the date format to combobox positions. Selection changes
 * mark the parent's ControlChanged only after that first load has finished, so filling in the
 * defaults does not count as a user edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using Temujin.Model;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Interaction logic for JavaMenuPage.xaml
    /// </summary>
    public partial class JavaMenuPage : System.Windows.Controls.Page
    {
        #region Declare variable
        private DiscDetailSettingUI m_parentUI;
        private bool m_firstLoaded;
        private bool m_isLoadedFlag;
        #endregion

        #region Constructor

        public JavaMenuPage(DiscDetailSettingUI parentUI)
        {
            m_parentUI = parentUI;
            m_firstLoaded = true;


            // The comboboxes exist only after InitializeComponent, so the first selection is set
            // after this call. Because m_firstLoaded is still true, it does not mark the parent as
            // changed.
            InitializeComponent();

            // Set default value for combobox.
            CmbSelectDay.SelectedIndex = 0;
        }
        #endregion

        #region OnLoaded()
        /// <summary>
        ///  Set defalt value
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> Event argument  </param>
        public void OnLoaded(object sender, EventArgs e)
        {
            // Later Loaded events, such as those from navigating back to the page, return here, so
            // saved defaults never overwrite the user's edits.
            if (false == m_firstLoaded)
            {
                return;
            }
            // PageIsLoaded becomes true before the defaults are applied. m_firstLoaded is cleared
            // only afterwards, which keeps the selection changes made by SetDefaultValue from
            // setting ControlChanged.
            m_isLoadedFlag = true;
            // Set defalt value
            SetDefaultValue();
            m_firstLoaded = false;
        }

        #region SetDefaultValue()
        /// <summary>
        /// Set Defalt Value
        /// </summary>
        public void SetDefaultValue()
        {
            // Each call reloads the defaults from the parent's disc editor, so the page shows the
            // stored settings rather than earlier edits.
            IDiscEditorManager myDiscEditorManager = m_parentUI.DiscEditor;
            // Load Detail setting infomation
            DetailSettingInfo detailInfo = myDiscEditorManager.LoadDefaultDetailSettingInfo();

            // 1. Set defalt value of first day for one week combobox
            SetFirstDayForOneWeek(detailInfo);

            // 2. Set defalt value for Date Format combobox
            SetDateFormat(detailInfo);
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

        #region SetFirstDayForOneWeek()
        private void SetFirstDayForOneWeek(DetailSettingInfo detailInfo)
        {
            // Get default First day for one week settting
            FIRSTDAY_FOR_ONEWEEK enmMydefaultSetting = detailInfo.GetFirstDayForOneweek();

            // Get Index for combobox
            int iComboIndex = 0;
            // Each day maps to a fixed combobox position, for example SATURDAY to 5. A value with
            // no case keeps position 0, and reordering the combobox items would change which day
            // is shown.
            switch (enmMydefaultSetting)
            {
                case FIRSTDAY_FOR_ONEWEEK.MONDAY:
                    iComboIndex = 0;
                    break;
                case FIRSTDAY_FOR_ONEWEEK.TUESDAY:
                    iComboIndex = 1;
                    break;
                case FIRSTDAY_FOR_ONEWEEK.WEDNESDAY:
                    iComboIndex = 2;
                    break;
                case FIRSTDAY_FOR_ONEWEEK.THURSDAY:
                    iComboIndex = 3;
                    break;
                case FIRSTDAY_FOR_ONEWEEK.FRIDAY:
                    iComboIndex = 4;
                    break;
                case FIRSTDAY_FOR_ONEWEEK.SATURDAY:
                    iComboIndex = 5;
                    break;
                case FIRSTDAY_FOR_ONEWEEK.SUNDAY:
                    iComboIndex = 6;
                    break;
            }

            // Set Index to combobox
            CmbSelectDay.SelectedIndex = iComboIndex;
        }
        #endregion

        #region CmbSelectionChanged(): when Combobox Seletion Changed
        /// <summary>
        /// Set flag when combo box change
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RouteEventArge</param>
        private void CmbSelectionChanged(object sender, RoutedEventArgs e)
        {
            // While m_firstLoaded is true, changes come from initialization and are ignored;
            // afterwards any selection change marks the parent dialog as edited.
            if (false == m_firstLoaded)
            {
                // Control raise if control change
                m_parentUI.ControlChanged = true;

            }
        }
        #endregion

        #region SetDateFormat()
        private void SetDateFormat(DetailSettingInfo detailInfo)
        {
            // Get default Date format
            DATE_FORMAT enmDefaultSetting = detailInfo.GetBDJDateFormat();

            // Get Index for combobox
            int iComboIndex = 0;
            // Maps each format to a fixed position, for example DD_SLASH_MM_SLASH_YYYY to 8. A
            // value with no case falls back to position 0, the first entry.
            switch (enmDefaultSetting)
            {
                case DATE_FORMAT.YYYY_MM_DD:
                    iComboIndex = 0;
                    break;
                case DATE_FORMAT.MM_DD_YYYY:
                    iComboIndex = 1;
                    break;
                case DATE_FORMAT.DD_MM_YYYY:
                    iComboIndex = 2;
                    break;
                case DATE_FORMAT.YYYY_DOT_MM_DOT_DD:
                    iComboIndex = 3;
                    break;
                case DATE_FORMAT.MM_DOT_DD_DOT_YYYY:
                    iComboIndex = 4;
                    break;
                case DATE_FORMAT.DD_DOT_MM_DOT_YYYY:
                    iComboIndex = 5;
                    break;
                case DATE_FORMAT.YYYY_SLASH_MM_SLASH_DD:
                    iComboIndex = 6;
                    break;
                case DATE_FORMAT.MM_SLASH_DD_SLASH_YYYY:
                    iComboIndex = 7;
                    break;
                case DATE_FORMAT.DD_SLASH_MM_SLASH_YYYY:
                    iComboIndex = 8;
                    break;
            }

            // Set Index to combobox
            CmbSelectDateFormat.SelectedIndex = iComboIndex;
        }
        #endregion
    }
    #endregion

}
