/*
 * Code-behind for a WPF page with two radio buttons that pick the disc make method and two check
 * boxes for the video and audio timing auto-correction. On its first Loaded event the page takes
 * the default DetailSettingInfo from the parent DiscDetailSettingUI's DiscEditor and copies it
 * into the controls; later Loaded events are ignored. Once that first load is done, user clicks on
 * any control set the parent's ControlChanged flag. Arrow keys are handled by hand to move the
 * selection between the two radio buttons, and after each selection change SetRdoGroupTab makes
 * only the checked button a tab stop.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Bravenia.Model;
using Temujin.Model;
using Bravenia.Logic.DiscEditor;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// HeightSetPage.xaml の相互作用ロジック
    /// </summary>
    public partial class HeightSetPage : Page
    {
        /// <summary>
        /// Owner window: it supplies DiscEditor for the defaults and receives ControlChanged.
        /// </summary>
        private DiscDetailSettingUI m_parentUI;
        /// <summary>
        /// True from construction until the first OnLoaded finishes. While it is true, the click
        /// handlers do not flag edits; once it is false, OnLoaded returns at once.
        /// </summary>
        private bool m_firstLoaded;
        private bool m_isLoadedFlag;

        public HeightSetPage(DiscDetailSettingUI parentUI)
        {
            this.m_parentUI = parentUI;
            this.m_firstLoaded = true;

            InitializeComponent();
        }

        /// <summary>
        /// 画面表示時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnLoaded(object sender, EventArgs e)
        {
            // Only the first Loaded event initializes the controls, so a repeated Loaded event
            // does not overwrite the user's choices with defaults.
            if (!m_firstLoaded)
            {
                return;
            }

            this.m_isLoadedFlag = true;
            this.SetDefaultValue();

            // Cleared only after the defaults are applied, so click handling during initialization
            // does not mark the parent as changed.
            m_firstLoaded = false;
        }

        /// <summary>
        /// 初期値の設定
        /// </summary>
        public void SetDefaultValue()
        {
            // Defaults are fetched afresh on each call, so a second call resets all three
            // settings.
            IDiscEditorManager editor = this.m_parentUI.DiscEditor;
            DetailSettingInfo detailInfo = editor.LoadDefaultDetailSettingInfo();

            //ディスクの作成方法
            this.SetDiscMakeMethod(detailInfo);

            //映像の「再生タイミング」の自動補正
            this.SetRepairedVideo(detailInfo);

            //音声「再生タイミング」の自動補正
            this.SetRepairedAudio(detailInfo);

            // Runs last so the tab stop follows the radio button that SetDiscMakeMethod checked.
            this.SetRdoGroupTab();
        }

        /// <summary>
        /// ページ読込フラグの取得
        /// </summary>
        public bool PageIsLoaded
        {
            get
            {
                return this.m_isLoadedFlag;
            }
        }

        /// <summary>
        /// ディスクの作成方法を設定
        /// </summary>
        /// <param name="detailInfo"></param>
        private void SetDiscMakeMethod(DetailSettingInfo detailInfo)
        {
            DISC_MAKE_METHOD discMakeMethod = detailInfo.GetDiscMakeMethod();
            // FIRST_BOOT_TIME checks RdoSameTimePrint; every other value falls through to
            // RdoFirstPrint, so one button is always set.
            if (discMakeMethod == DISC_MAKE_METHOD.FIRST_BOOT_TIME)
            {
                this.RdoSameTimePrint.IsChecked = true;
            }
            else
            {
                this.RdoFirstPrint.IsChecked = true;
            }
        }

        /// <summary>
        /// 映像の「再生タイミング」の自動補正を設定
        /// </summary>
        /// <param name="detailInfo"></param>
        private void SetRepairedVideo(DetailSettingInfo detailInfo)
        {
            bool isRepairedVideo = detailInfo.GetHaveRepairedVideo();
            if (isRepairedVideo)
            {
                this.ChkRepairedVideo.IsChecked = true;
            }
            else
            {
                this.ChkRepairedVideo.IsChecked = false;
            }
        }

        /// <summary>
        /// 音声の「再生タイミング」の自動補正を設定
        /// </summary>
        /// <param name="detailInfo"></param>
        private void SetRepairedAudio(DetailSettingInfo detailInfo)
        {
            bool isRepairedAudio = detailInfo.GetHaveRepairedAudio();
            if (isRepairedAudio)
            {
                this.ChkDoubleSound.IsChecked = true;
            }
            else
            {
                this.ChkDoubleSound.IsChecked = false;
            }
        }

        /// <summary>
        /// Radioボタン押下時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRdoClick(object sender, EventArgs e)
        {
            // The tab stop is refreshed on every click; only the change flag depends on load
            // state.
            this.SetRdoGroupTab();

            if (!m_firstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }
        }

        /// <summary>
        /// CheckBox押下時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCkBClick(object sender, EventArgs e)
        {
            if (!m_firstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }
        }
        /// <summary>
        /// RadioButtonKey操作時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // If the sender is not a RadioButton this is null, so neither move below matches and
            // only the tab-stop refresh runs.
            RadioButton radioBtn = sender as RadioButton;
            if (e.Key == Key.Left || e.Key == Key.Up)
            {
                // Left/Up from RdoFirstPrint selects and focuses RdoSameTimePrint; on
                // RdoSameTimePrint nothing moves, because the two buttons do not wrap.
                if (this.RdoFirstPrint == radioBtn)
                {
                    this.RdoSameTimePrint.IsChecked = true;
                    Keyboard.Focus(this.RdoSameTimePrint);
                }

                this.SetRdoGroupTab();
                // The key is marked handled even when nothing moved, so later handlers, including
                // default arrow navigation, do not process it.
                e.Handled = true;
            }
            else if (e.Key == Key.Right || e.Key == Key.Down)
            {
                if (this.RdoSameTimePrint == radioBtn)
                {
                    this.RdoFirstPrint.IsChecked = true;
                    Keyboard.Focus(this.RdoFirstPrint);
                }

                this.SetRdoGroupTab();
                e.Handled = true;
            }
        }

        /// <summary>
        /// RadioGroup制御
        /// </summary>
        private void SetRdoGroupTab()
        {
            // IsChecked is bool?, so null counts as unchecked and leaves RdoFirstPrint as the tab
            // stop. With a single tab stop, Tab enters the group once, on the selected option.
            if (this.RdoSameTimePrint.IsChecked == true)
            {
                this.RdoSameTimePrint.IsTabStop = true;
                this.RdoFirstPrint.IsTabStop = false;
            }
            else
            {
                this.RdoSameTimePrint.IsTabStop = false;
                this.RdoFirstPrint.IsTabStop = true;
            }
        }
    }
}
