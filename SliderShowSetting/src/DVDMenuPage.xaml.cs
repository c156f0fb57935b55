/*
 * Side menu page with three checkable items: music, effect and other. Each click handler first
 * asks the main window to show the matching settings view. It then checks its own item and clears
 * the other two, so exactly one item stays checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// DVDMenuPage.xaml 的交互逻辑
    /// </summary>
    public partial class DVDMenuPage : Page
    {
        // 主界面
        SliderShowSettingUI m_mainWin;

        private void WriteLog(string logMessage)
        {
        }

        // 构造函数
        public DVDMenuPage(SliderShowSettingUI mainWindow)
        {
            InitializeComponent();
            m_mainWin = mainWindow;
            // The page starts in the same check state that OnShowMusicSetting leaves: music
            // checked, effect and other cleared.
            MusicMenu.IsChecked = true;
            ExpressMenu.IsChecked = false;
            OtherMenu.IsChecked = false;
            WriteLog("DVDMenuPage");
        }

        // 音乐设置
        private void OnShowMusicSetting(object sender, EventArgs e)
        {
            WriteLog("OnShowMusicSetting");
            // Hands the view change to the main window given to the constructor; if that window
            // was null, this line throws before any check state changes.
            m_mainWin.OnShowMusicSetting();
            MusicMenu.IsChecked = true;
            ExpressMenu.IsChecked = false;
            OtherMenu.IsChecked = false;
        }

        // 效果设置
        private void OnExpressSetting(object sender, EventArgs e)
        {
            WriteLog("OnExpressSetting");
            m_mainWin.OnExpressSetting();
            MusicMenu.IsChecked = false;
            ExpressMenu.IsChecked = true;
            OtherMenu.IsChecked = false;
        }

        // 其他设置
        private void OnOtherSetting(object sender, EventArgs e)
        {
            WriteLog("OnOtherSetting");
            m_mainWin.OnOtherSetting();
            MusicMenu.IsChecked = false;
            ExpressMenu.IsChecked = false;
            OtherMenu.IsChecked = true;
        }
    }
}
