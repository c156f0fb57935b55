/*
 * Code-behind for a WPF page with a subtitle check box and two radio buttons that choose what
 * happens at first play. The first Loaded event fills the controls from the default
 * DetailSettingInfo of the parent DiscDetailSettingUI; repeated Loaded events do nothing. After
 * that first load, user clicks set the parent's ControlChanged flag. Arrow keys switch the
 * selection between the two radio buttons by hand, and SetRdoGroupTab keeps only the checked
 * button as a tab stop.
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
    /// Interaction logic for PicMenuPage.xaml
    /// </summary>
    public partial class PicMenuPage : Page
    {
        private DiscDetailSettingUI m_parentUI;
        /// <summary>
        /// True until the first OnLoaded completes; it gates both the one-time initialization and
        /// the change reporting in the click handlers.
        /// </summary>
        private bool m_firstLoaded;
        /// <summary>
        /// Set once on the first load and never cleared; read through PageIsLoaded.
        /// </summary>
        private bool m_isLoadedFlag;

        public PicMenuPage(DiscDetailSettingUI parentUI)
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
            // Later Loaded events return here, so the user's choices are not overwritten by
            // defaults.
            if (!m_firstLoaded)
            {
                return;
            }

            this.m_isLoadedFlag = true;
            this.SetDefaultValue();

            m_firstLoaded = false;
        }

        /// <summary>
        /// 初期値の設定
        /// </summary>
        public void SetDefaultValue()
        {
            // Defaults are fetched afresh on every call, so calling this again resets both
            // settings on the page.
            IDiscEditorManager editor = this.m_parentUI.DiscEditor;
            DetailSettingInfo detailInfo = editor.LoadDefaultDetailSettingInfo();

            //字幕の表示/非表示
            this.SetDisplayMovieSubtitle(detailInfo);

            //ファーストプレイの設定
            this.SetFirstPlay(detailInfo);

            // Must come after SetFirstPlay so the tab stop matches the radio button it checked.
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
        /// 字幕の表示/非表示を設定
        /// </summary>
        /// <param name="detailInfo"></param>
        private void SetDisplayMovieSubtitle(DetailSettingInfo detailInfo)
        {
            bool isDisplayMovieSubtitle = detailInfo.GetCanDisplayMovieSubtitle();
            // The mapping is inverted: ChkText is checked when subtitles cannot be displayed. For
            // example, GetCanDisplayMovieSubtitle() returning true leaves ChkText unchecked.
            if (isDisplayMovieSubtitle)
            {
                this.ChkText.IsChecked = false;
            }
            else
            {
                this.ChkText.IsChecked = true;
            }
        }

        private void SetFirstPlay(DetailSettingInfo detailInfo)
        {
            FIRST_PLAY firstPlay = detailInfo.GetFirstPlay();

            // Only FIRST_PLAY.MENU selects RdoShowMenu; any other value selects RdoStartFilm.
            if (firstPlay == FIRST_PLAY.MENU)
            {
                this.RdoShowMenu.IsChecked = true;
            }
            else
            {
                this.RdoStartFilm.IsChecked = true;
            }
        }

        /// <summary>
        /// CheckBox押下時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCkBClick(object sender, System.EventArgs e)
        {
            // Clicks before the first load finishes are not treated as edits.
            if (!m_firstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }
        }

        private void OnRdoClick(object sender, EventArgs e)
        {
            // The tab stop is updated on every click; only the change flag depends on load state.
            this.SetRdoGroupTab();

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
            // If the sender is not a RadioButton this is null, so neither move happens, but the
            // key is still marked handled.
            RadioButton radioBtn = sender as RadioButton;
            if (e.Key == Key.Left || e.Key == Key.Up)
            {
                // Left/Up from RdoStartFilm selects and focuses RdoShowMenu; on RdoShowMenu
                // nothing moves, because the two buttons do not wrap.
                if (this.RdoStartFilm == radioBtn)
                {
                    this.RdoShowMenu.IsChecked = true;
                    Keyboard.Focus(this.RdoShowMenu);
                }

                this.SetRdoGroupTab();
                // The key is marked handled even when nothing moved, so default arrow navigation
                // does not process it.
                e.Handled = true;
            }
            else if (e.Key == Key.Right || e.Key == Key.Down)
            {
                // Right/Down from RdoShowMenu selects and focuses RdoStartFilm.
                if (this.RdoShowMenu == radioBtn)
                {
                    this.RdoStartFilm.IsChecked = true;
                    Keyboard.Focus(this.RdoStartFilm);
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
            // IsChecked is bool?, so null counts as unchecked and makes RdoStartFilm the tab stop.
            // With one tab stop per group, Tab lands only on the selected option.
            if (this.RdoShowMenu.IsChecked == true)
            {
                this.RdoShowMenu.IsTabStop = true;
                this.RdoStartFilm.IsTabStop = false;
            }
            else
            {
                this.RdoShowMenu.IsTabStop = false;
                this.RdoStartFilm.IsTabStop = true;
            }
        }
    }
}
