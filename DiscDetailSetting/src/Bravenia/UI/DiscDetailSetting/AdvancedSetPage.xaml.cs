/*
 * Loads the editor's default detail settings into the controls on the first Loaded event only.
 * From then on it marks the parent window as changed whenever the user edits a control.
 * m_firstLoaded stays true until SetDefaultValue has run, so change events raised while the
 * defaults are being set do not count as edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bravenia.Logic.DiscEditor;
using Temujin.Model;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Detailed settings: chapters cut every so many minutes (the minute box is enabled only when
    /// the point-time choice cuts, which is what DiscDetailSettingUI reads as the cut option) and
    /// the thumbnail display.
    /// </summary>
    public partial class AdvancedSetPage : Page
    {
        /// <summary>
        /// Index of the point-time choice that cuts chapters by the minute; index 0 is the choice
        /// that does not cut.
        /// </summary>
        private const int CUT_BY_MINUTE = 1;

        private DiscDetailSettingUI m_parentUI;
        private bool m_firstLoaded;
        /// <summary>
        /// True once the defaults have been loaded; exposed through PageIsLoaded.
        /// </summary>
        private bool m_isLoadedFlag;

        public AdvancedSetPage(DiscDetailSettingUI parentUI)
        {
            this.m_parentUI = parentUI;
            this.m_firstLoaded = true;

            InitializeComponent();
        }

        public void OnLoaded(object sender, EventArgs e)
        {
            if (!m_firstLoaded)
            {
                return;
            }

            // m_firstLoaded is cleared only after the defaults are set; clearing it earlier would
            // mark the page as changed by its own defaults.
            this.m_isLoadedFlag = true;
            this.SetDefaultValue();
            m_firstLoaded = false;
        }

        /// <summary>
        /// 初期値の設定
        /// </summary>
        public void SetDefaultValue()
        {
            IDiscEditorManager editor = this.m_parentUI.DiscEditor;
            DetailSettingInfo detailInfo = editor.LoadDefaultDetailSettingInfo();

            // A saved cut choice selects index 1 and no cut selects 0. The minute box is enabled
            // right here because an unchanged selection raises no SelectionChanged event.
            this.CmbPointTime.SelectedIndex = detailInfo.GetUseCaseOfCut() ? CUT_BY_MINUTE : 0;
            this.spinboxMinute.IsEnabled = detailInfo.GetUseCaseOfCut();
            this.spinboxMinute.Value = (int)detailInfo.GetChapterTime();
            this.ChkDisplayThumbnail.IsChecked = detailInfo.GetThumbnailSettingDisplay();
        }

        public bool PageIsLoaded
        {
            get
            {
                return this.m_isLoadedFlag;
            }
        }

        private void CmbPointTimeSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Runs for every selection, including the one made by the defaults, so the minute box
            // always follows the choice.
            this.spinboxMinute.IsEnabled = (this.CmbPointTime.SelectedIndex == CUT_BY_MINUTE);
            if (!m_firstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }
        }

        private void OnSpinValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (!m_firstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }
        }

        private void OnCkBClick(object sender, EventArgs e)
        {
            if (!m_firstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }
        }
    }
}
