/*
 * Lets the user pick one of three disc formats, BDJ, BDMV or BDAV, with radio buttons, and keeps
 * keyboard navigation within that group. On the first load the checked button comes from the main
 * UI's ShowFormat, and every load reports this page to the main UI as the selected page. After any
 * change, SetRdoGroupTab leaves a tab stop only on the checked button. OnKeyDown moves both the
 * check and the focus to a neighbouring button on arrow keys.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace Bravenia
{
    /// <summary>
    /// Interaction logic for DiscBDPage.xaml
    /// </summary>
    /// 
    public partial class DiscBDPage : Page
    {
        /// <summary>
        /// mainUI is kept for the page's lifetime and OnLoaded reads and writes it, so it must not
        /// be null.
        /// </summary>
        public DiscBDPage(TemujinEntrance mainUI)
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.m_mainUI = mainUI;

            // Lets only the first OnLoaded copy ShowFormat into the radio buttons, so later loads
            // keep whatever the user chose.
            this.m_firstLoaded = true;
        }

        //イベント

        public void OnLoaded(object sender, EventArgs e)
        {
            // Runs on every load, before the first-load check, so returning to this page always
            // marks it as the selected page.
            this.m_mainUI.PageSelected = TemujinEntrance.PageType.DiscStartBDPage;

            if (!this.m_firstLoaded)
            {
                return;
            }
            ////一度目のローディング処理
            this.m_firstLoaded = false;

            // Any format other than the three listed goes to the default and checks BDJ, so one
            // button is always checked before SetRdoGroupTab runs.
            switch (this.m_mainUI.ShowFormat)
            {
                case Model.DISC_FORMAT.BDJ:
                    this.rdotBDJ.IsChecked = true;
                    break;

                case Model.DISC_FORMAT.BDMV:
                    this.rdoBDMV.IsChecked = true;
                    break;

                case Model.DISC_FORMAT.BDAV:
                    this.rdoBDAV.IsChecked = true;
                    break;

                default:
                    this.rdotBDJ.IsChecked = true;
                    break;
            }

            // Must come after the check above, because SetRdoGroupTab decides from IsChecked which
            // button gets the tab stop.
            this.SetRdoGroupTab();
        }

        private void OnRedioButtonClick(object sender, RoutedEventArgs e)
        {
            this.SetRdoGroupTab();
        }


        /// <summary>
        /// 各 RadioButton のタブインデックスをを再設定する。
        /// </summary>
        private void SetRdoGroupTab()
        {
            // Only the checked button keeps IsTabStop, so Tab enters the group once, at that
            // button, and arrow keys move within it. If no button is checked, every IsTabStop
            // keeps its old value.
            if (this.rdotBDJ.IsChecked == true)
            {   // チェックされたラジオボタンだけを TabStop にする
                this.rdotBDJ.IsTabStop = true;
                this.rdoBDMV.IsTabStop = false;
                this.rdoBDAV.IsTabStop = false;
            }
            else if (this.rdoBDMV.IsChecked == true)
            {   // チェックされたラジオボタンだけを TabStop にする
                this.rdotBDJ.IsTabStop = false;
                this.rdoBDMV.IsTabStop = true;
                this.rdoBDAV.IsTabStop = false;
            }
            else if (this.rdoBDAV.IsChecked == true)
            {
                this.rdotBDJ.IsTabStop = false;
                this.rdoBDMV.IsTabStop = false;
                this.rdoBDAV.IsTabStop = true;
            }
        }

        /// <summary>
        /// 各 RadioButton 上で方向キーが押されたときにチェックを切り替えるハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// 各 RadioButton... rdotBDJ,rdoBDMV,rdoBDAV
        /// </remarks>
        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // タブが来てチェックが移動したときに矢印キーでのラジオボタン切り替え機能を実現する。

            RadioButton rdo = sender as RadioButton;

            // The buttons are ordered BDJ, BDMV, BDAV with no wrap, so Left or Up on BDJ and Right
            // or Down on BDAV change nothing. For example, Up on rdoBDAV checks and focuses
            // rdoBDMV.
            if (e.Key == System.Windows.Input.Key.Left ||   // 左方向
                e.Key == System.Windows.Input.Key.Up)       // 上方向
            {   // 左方向？
                if (this.rdoBDMV == rdo)
                {   // BDMV から左方向...BDJ へ
                    this.rdotBDJ.IsChecked = true;
                    System.Windows.Input.Keyboard.Focus(this.rdotBDJ);
                }
                else if (this.rdoBDAV == rdo)
                {   // BDAV から左方向...BDMV へ
                    this.rdoBDMV.IsChecked = true;
                    System.Windows.Input.Keyboard.Focus(this.rdoBDMV);
                }
                // Runs even when nothing moved, so that the tab stop follows the newly checked
                // button. Handled is set for every arrow key, including at the ends, so the key
                // event goes no further.
                this.SetRdoGroupTab();
                e.Handled = true; // メッセージは処理完了
            }
            else if (e.Key == System.Windows.Input.Key.Right ||   // 右方向
                     e.Key == System.Windows.Input.Key.Down)       // 下方向
            {   // 右方向？
                if (this.rdotBDJ == rdo)
                {   // BDJ から右方向...BDMV へ
                    this.rdoBDMV.IsChecked = true;
                    System.Windows.Input.Keyboard.Focus(this.rdoBDMV);
                }
                else if (this.rdoBDMV == rdo)
                {   // BDMV から右方向...BDAV へ
                    this.rdoBDAV.IsChecked = true;
                    System.Windows.Input.Keyboard.Focus(this.rdoBDAV);
                }
                this.SetRdoGroupTab();
                e.Handled = true;
            }
        }
        
        
        //プライベートメンバ変数
        private TemujinEntrance m_mainUI;
        private bool m_firstLoaded;
    }
}
