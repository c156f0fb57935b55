/*
 * Shows the disc-making options, fills them from the editor's default detail settings, and marks
 * the parent UI as changed when the user edits a control. OnLoaded fills the controls only on the
 * first load. Until that fill ends, m_firstLoaded stays true, so the selection and click events
 * raised by SetDefaultValue's own writes are not taken as user edits. PageIsLoaded reports whether
 * that first load has happened.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bravenia.Logic.DiscEditor;
using Temujin.Model;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Disc making settings: when material is converted (index 0 of CmbConvertTime is no
    /// conversion on capture), reading the earlier data of a project, and on-the-fly burning
    /// (groupFlyBurning, shown by DiscDetailSettingUI only for BD-J).
    /// </summary>
    public partial class DiscMadePage : Page
    {
        private DiscDetailSettingUI m_parentUI;
        /// <summary>
        /// True from construction until the first OnLoaded has filled the controls; both change
        /// handlers ignore events while it is true.
        /// </summary>
        private bool m_firstLoaded;
        private bool m_isLoadedFlag;

        public DiscMadePage(DiscDetailSettingUI parentUI)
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

            // Set before the fill, so PageIsLoaded is already true while SetDefaultValue runs.
            this.m_isLoadedFlag = true;
            this.SetDefaultValue();
            // Cleared only after SetDefaultValue, so control writes during the first fill do not
            // set ControlChanged. A later call to SetDefaultValue does set it.
            m_firstLoaded = false;
        }

        /// <summary>
        /// 初期値の設定
        /// </summary>
        public void SetDefaultValue()
        {
            IDiscEditorManager editor = this.m_parentUI.DiscEditor;
            DetailSettingInfo detailInfo = editor.LoadDefaultDetailSettingInfo();

            // A true transcode-on-capture flag selects index 1; false selects index 0, which is no
            // conversion on capture.
            this.CmbConvertTime.SelectedIndex = detailInfo.GetUseTranscodeOnCaptureFlag() ? 1 : 0;
            this.ChkLoadForeData.IsChecked = detailInfo.GetIsLoadForeDataFlag();
            this.ChkFlyBurning.IsChecked = detailInfo.GetTheFlyBurning();
        }

        public bool PageIsLoaded
        {
            get
            {
                return this.m_isLoadedFlag;
            }
        }

        private void CmbSelectionChanged(object sender, RoutedEventArgs e)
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
