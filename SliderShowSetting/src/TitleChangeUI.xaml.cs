/*
 * Dialog for editing a title. It opens with the passed title selected in txtDiscTitle. On OK,
 * MusicTitle exposes the trimmed new text, or an empty string when the text equals the starting
 * title. Edits made after construction mark the main window as changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// TitleChangeUI.xaml 的交互逻辑
    /// </summary>
    public partial class TitleChangeUI : Window
    {
        // 主界面
        SliderShowSettingUI m_mainWin;
        // 标题
        private string m_Title = string.Empty;
        public string MusicTitle
        {
            get { return m_Title; }
        }
        public TitleChangeUI(SliderShowSettingUI mainWin, string title)
        {
            InitializeComponent();

            m_mainWin = mainWin;

            // 用传入的标题初始化
            if (!string.IsNullOrEmpty(title))
            {
                // A null or empty title leaves m_Title empty and the box unfilled.
                m_Title = title;
                txtDiscTitle.Text = title;
                txtDiscTitle.Focus();
                txtDiscTitle.SelectAll();
            }
            // The field initializer sets this true before the constructor body runs, so filling
            // the box above is not counted as an edit in OnTitleChanged.
            m_IsLoadedState = false;

        }
        // 是否处于加载状态
        private bool m_IsLoadedState = true;
        private void OnTitleChanged(object sender, EventArgs e)
        {
            if (!m_IsLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }
        }

        // ok按钮
        private void OnOK(object sender, RoutedEventArgs e)
        {
            txtDiscTitle.Text = txtDiscTitle.Text.Trim();
            // Example: starting with "Trip", an entry of " Trip " is trimmed to "Trip", which
            // matches, so MusicTitle becomes empty; "Trip 2" would be returned as is.
            if (txtDiscTitle.Text != m_Title)
            {
                m_Title  = txtDiscTitle.Text;
            }
            else
            {
                m_Title = string.Empty;
            }
            Close();
        }

        // 取消按钮
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            
            // Cancel leaves MusicTitle at the starting title.
            Close();
        }
    }
}
