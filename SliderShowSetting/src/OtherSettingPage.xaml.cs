/*
 * Holds the show-caption option. A caller can preset it with SetShowCaptionFlag before the page
 * loads. OnLoaded then copies it into the Caption check box, and GetShowCaptionFlag reads the box
 * back. Toggling the box after loading marks the main window as changed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// OtherSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class OtherSettingPage : Page
    {
        /// <summary>
        /// Cached caption choice. It reaches the check box only when OnLoaded runs, so calling
        /// SetShowCaptionFlag after loading does not update the box.
        /// </summary>
        private bool m_showCaptionFlag;
        // 主界面
        private SliderShowSettingUI m_mainWin;

        private void WriteLog(string logMessage)
        {
        }

        private bool isLoadedState = true;

        public OtherSettingPage(SliderShowSettingUI mainWin)
        {
            InitializeComponent();
            m_mainWin = mainWin;
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 显示照片标题的初始化
            if (m_showCaptionFlag)
            {
                Caption.IsChecked = true;
            }
            else
            {
                Caption.IsChecked = false;
            }

            // Cleared only after the check box has been set, so the assignment above is not
            // counted as a user edit in SettingCaption.
            isLoadedState = false;
            WriteLog("OnLoaded");
        }

        // 设置标题显示
        private void SettingCaption(object sender, RoutedEventArgs e)
        {
            if (!isLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }
            if (Caption.IsChecked == true)
            {
                m_showCaptionFlag = true;
            }
            else
            {
                m_showCaptionFlag = false;
            }
            WriteLog("SettingCaption");
        }

        // 获取标题是否显示
        public bool GetShowCaptionFlag()
        {
            // Reads the check box rather than the cached flag. IsChecked is a nullable bool, so an
            // indeterminate null state counts as false.
            if (Caption.IsChecked == true)
            {
                m_showCaptionFlag = true;
            }
            else
            {
                m_showCaptionFlag = false;
            }
            WriteLog("GetShowCaptionFlag");
            return m_showCaptionFlag;
        }

        // 设置标题是否显示
        public void SetShowCaptionFlag(bool showCaptionFlag)
        {
            WriteLog("SetShowCaptionFlag");
            m_showCaptionFlag = showCaptionFlag;
        }
    }
}
