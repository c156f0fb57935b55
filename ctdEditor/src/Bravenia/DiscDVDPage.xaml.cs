/*
 * Page for choosing between the DVD-Video and DVD-VR start formats with two radio buttons. On its
 * first load it preselects the format from the main window's ShowFormat. Only the checked button
 * is kept as a tab stop, and the arrow keys move the selection between the two buttons.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Temujin.Model;
using Bravenia.Model;
using Bravenia.UI.Base;


namespace Bravenia
{
    /// <summary>
    /// DiscDVDPage.xaml 的交互逻辑
    /// </summary>
    public partial class DiscDVDPage : System.Windows.Controls.Page
    {
        private TemujinEntrance m_mainUI;
        /// <summary>
        /// Set true in the constructor and cleared after the first load, so later Loaded events
        /// only set PageSelected.
        /// </summary>
        private bool m_firstLoaded = false;

        public DiscDVDPage(TemujinEntrance mainUI)
        {
            InitializeComponent();
            this.m_mainUI = mainUI;
            this.m_firstLoaded = true;
        }

        /// <summary>
        /// Handles the Loaded event of the Page control
        /// </summary>
        public void OnLoaded(object sender, System.EventArgs e)
        {
            //切换到DiscStartDVDPage
            m_mainUI.PageSelected = TemujinEntrance.PageType.DiscStartDVDPage;
            if (m_firstLoaded == false)
            {
                return;
            }
            m_firstLoaded = false;

            // Any format other than the two DVD values falls back to DVD-Video.
            switch (m_mainUI.ShowFormat)
            {
                case DISC_FORMAT.DVD_VIDEO:
                    this.RdoStartDVDVideo.IsChecked = true;
                    break;
                case DISC_FORMAT.DVD_VR:
                    this.RdoStartDVDVR.IsChecked = true;
                    break;
                default:
                    this.RdoStartDVDVideo.IsChecked = true;
                    break;
            }
            SetRdoGroupTab();
        }
        
        /// <summary>
        /// 设置RadioButton的TabStop
        /// </summary>
        private void SetRdoGroupTab()
        {
            // Making only the checked button a tab stop lets Tab enter the pair once. If neither
            // button is checked, the tab stops are left unchanged.
            if (this.RdoStartDVDVideo.IsChecked.Value == true)
            {
                this.RdoStartDVDVideo.IsTabStop = true;
                this.RdoStartDVDVR.IsTabStop = false;
            }
            else if (this.RdoStartDVDVR.IsChecked.Value == true)
            {
                this.RdoStartDVDVideo.IsTabStop = false;
                this.RdoStartDVDVR.IsTabStop = true;
            }
        }

        /// <summary>
        /// 点击RadioButton事件
        /// </summary>
        private void OnRedioButtonClick(object sender, RoutedEventArgs e)
        {
            SetRdoGroupTab();
        }

        /// <summary>
        /// 在RadioButton上按键，只接受Direction键
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Left or Up always selects Video, and Right or Down selects VR, with no wrap-around.
            // All four arrow keys are marked handled even when nothing changes, so default
            // navigation does not move focus away.
            RadioButton rdo = sender as RadioButton;
            if (e.Key == Key.Left || e.Key == Key.Up)
            {
                if (rdo == RdoStartDVDVR)
                {
                    this.RdoStartDVDVideo.IsChecked = true;
                    Keyboard.Focus(this.RdoStartDVDVideo);
                }
                SetRdoGroupTab(); //设置Tab
                e.Handled = true;
            }
            else if (e.Key == Key.Right || e.Key == Key.Down)
            {
                if (rdo == RdoStartDVDVideo)
                {
                    this.RdoStartDVDVR.IsChecked = true;
                    Keyboard.Focus(this.RdoStartDVDVR);
                }
                SetRdoGroupTab(); //设置Tab
                e.Handled = true;
            }
        }
    }
}
