/*
 * Lets the user set how long each picture is shown. The constructor loads the last time and the
 * allowed minimum and maximum from the SlideShow registry module, falling back to 3, 1 and 99, and
 * builds a digit-count regex from the limits. OnLoad writes the time into txtMaxSpace, and the
 * repeat buttons step it within the limits. On_TextChanged checks each edit and puts back the last
 * good value when the input is rejected. GetShowPicSpan and UnLoaded parse the text box back into
 * m_showPicSpanTime.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bravenia.UI.SliderShowSetting
{
    using Bravenia.UI.ResourceLoad;
    using Bravenia.Utility;

    /// <summary>
    /// ShowOtherSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class ShowOtherSettingPage : Page
    {
        private const int NUMBER_1 = 1;
        private const int NUMBER_3 = 3;
        private const int NUMBER_99 = 99;
        private RegistryEditor m_registryEditor = new RegistryEditor();
        private StringLoader m_newStringLoader = new StringLoader();
        private void WriteLog(string logMessage)
        {
        }
        // 图片显示时间
        private uint m_showPicSpanTime;
        
        // 图片显示的最大时间
        private int m_MaxShowPicSpan;

        // 图片显示的最小时间
        private int m_MinShowPicSpan;

        // 显示间隔时间正则表达式
        private Regex m_CharacterRegex;
        /// <summary>
        /// Stays true until OnLoad has filled the text box, so text set while loading does not mark
        /// the main window as changed.
        /// </summary>
        private bool m_IsLoadedState = true;

        // 主界面
        private SliderShowSettingUI m_mainWin;

        // 构造函数
        public ShowOtherSettingPage(SliderShowSettingUI mainWin)
        {
            InitializeComponent();
            m_mainWin = mainWin;

            // 获取上次设置的图片显示持续时间
            string tempShowTime = m_registryEditor.ReadValue(PelvovanProject.PCG, TemujinModule.SlideShow, "ShowTime");
            if (!string.IsNullOrEmpty(tempShowTime))
            {
                try
                {
                    // Convert.ToUInt32 throws on text such as "abc" or "-1", and the catch falls
                    // back to 3.
                    m_showPicSpanTime = System.Convert.ToUInt32(tempShowTime);
                }
                catch
                {
                    m_showPicSpanTime = 3;
                }
            }
            // 如果注册表无该字段，则设置图片显示持续时间为3
            else
            {
                m_showPicSpanTime = 3;
            }

            // 初始化最大显示时间
            string tempShowMaxTime = m_registryEditor.ReadValue(PelvovanProject.PCG, TemujinModule.SlideShow, "ShowTimeMax");
            if (!string.IsNullOrEmpty(tempShowMaxTime))
            {
                try
                {
                    // The limits are ints. A missing or unparsable maximum becomes 99, and the
                    // minimum below becomes 1 in the same cases.
                    m_MaxShowPicSpan = System.Convert.ToInt32(tempShowMaxTime);
                }
                catch
                {
                    m_MaxShowPicSpan = 99;
                }
            }
            // 如果注册表无该字段，则设置最大显示时间为99
            else
            {
                m_MaxShowPicSpan = 99;
            }

            // 初始化最小显示时间
            string tempShowMinTime = m_registryEditor.ReadValue(PelvovanProject.PCG, TemujinModule.SlideShow, "ShowTimeMin");
            if (!string.IsNullOrEmpty(tempShowMinTime))
            {
                try
                {
                    m_MinShowPicSpan = System.Convert.ToInt32(tempShowMinTime);
                }
                catch
                {
                    m_MinShowPicSpan = 1;
                }
            }
            // 如果注册表无该字段，则设置最小显示时间为1
            else
            {
                m_MinShowPicSpan = 1;
            }

            // Builds a quantifier from the limits, so the defaults 1 and 99 give ^\d{1,99}$. The
            // regex therefore bounds the number of digits, not the value; the numeric maximum is
            // checked separately in On_TextChanged.
            string regexMax = m_MinShowPicSpan.ToString() + ",";
            string regexMin = m_MaxShowPicSpan.ToString();
           	string regexString = @"^\d{" + regexMax + regexMin + "}$";
            m_CharacterRegex = new Regex(regexString);
                        
        }

        // 首页加载事件
        public void OnLoad(object sender, EventArgs e)
        {
            
            // Inserts the stored time into a localized format string, and the result becomes the
            // box text. Later reads parse this text back as a number.
            txtMaxSpace.Text = string.Format(m_newStringLoader.GetString("Scr-5_STR_3-OB-3"), System.Convert.ToString(m_showPicSpanTime));

            m_IsLoadedState = false;
            WriteLog("OnLoad");
        }

        // 回收事件
        private void UnLoaded(object sender, EventArgs e)
        {
            // Saves the box value on unload. An empty box keeps the previous time, and unparsable
            // text becomes 3.
            if (!string.IsNullOrEmpty(txtMaxSpace.Text))
            {
                try
                {
                    m_showPicSpanTime = System.Convert.ToUInt32(txtMaxSpace.Text);
                }
                catch
                {
                    m_showPicSpanTime = 3;
                }
            }
            WriteLog("UnLoaded");
        }

        // 图片显示持续时间增加/减少
        private void On_RepeatClick(object sender, RoutedEventArgs e)
        {
            int tempSpaceTime = 0;
            try
            {
                // Stepping happens only while the box is enabled and has text.
                if (txtMaxSpace.IsEnabled && !string.IsNullOrEmpty(txtMaxSpace.Text) && !string.IsNullOrEmpty(txtMaxSpace.Text))
                {
                    try
                    {
                        // Unparsable text is treated as 3, so pressing add on it yields "4".
                        tempSpaceTime = System.Convert.ToInt32(txtMaxSpace.Text);
                    }
                    catch
                    {
                        tempSpaceTime = 3;
                    }
                    // Any sender other than btnSpaceAdd decrements.
                    if (btnSpaceAdd == sender)
                    {
                        // Clamps at the limits. With maximum 99, "99" stays "99" on add; with
                        // minimum 1, "1" stays "1" on subtract.
                        if (tempSpaceTime < m_MaxShowPicSpan)
                        {
                            txtMaxSpace.Text = System.Convert.ToString(tempSpaceTime + 1);
                        }
                    }
                    else
                    {
                        if (tempSpaceTime > m_MinShowPicSpan)
                        {
                            txtMaxSpace.Text = System.Convert.ToString(tempSpaceTime - 1);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WriteLog(exception.Message);
            }
            WriteLog("On_RepeatClick");
        }

        // 获取图片显示时间
        public uint GetShowPicSpan()
        {
            WriteLog("GetShowPicSpan");
            // Once the page exists, the text box takes priority over the cached value. The cached
            // value is returned unchanged only when the box is empty.
            if (!string.IsNullOrEmpty(txtMaxSpace.Text))
            {
                try
                {
                    m_showPicSpanTime = System.Convert.ToUInt32(txtMaxSpace.Text);
                }
                catch
                {
                    m_showPicSpanTime = 3;
                }
            }
            return m_showPicSpanTime;
        }

        // 设置图片显示时间
        public void SetShowPicSpan(uint showPicSpan)
        {
            WriteLog("SetShowPicSpan");
            // Updates only the cached value. The box shows it the next time OnLoad runs.
            m_showPicSpanTime = showPicSpan;
        }

        // 获取焦点时，全选
        private void OnGotFocus(object sender, EventArgs e)
        {
            // Selecting all lets typed digits replace the current value.
            txtMaxSpace.SelectAll();
        }

        // 鼠标右键松开
        private void OnMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            // Replacing the menu with a new hidden one means no menu appears when the box is
            // right-clicked.
            txtMaxSpace.ContextMenu = new ContextMenu();
            txtMaxSpace.ContextMenu.Visibility = Visibility.Hidden;
        }

        // 文本框内容动态改变
        private void On_TextChanged(object sender, RoutedEventArgs e)
        {
            // Any edit after loading marks the main window as changed, before validation, even if
            // the edit is then reverted.
            if (!m_IsLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }

            int i;
            TextBox textBox = sender as TextBox;
            string regexInput = textBox.Text;
            // When TryParse fails, i is 0, so the test reduces to "the text contains no space".
            // Non-numeric input such as "a", or an empty box, restores the last valid time and
            // stops.
            if (!int.TryParse(textBox.Text, out i))
            {
                if (0 <= i && 0 > textBox.Text.IndexOf(' '))
                {
                    textBox.Text = Convert.ToString(m_showPicSpanTime);
                    return;
                }
            }
            if (!string.IsNullOrEmpty(regexInput))
            {
                // Text with a space skips the check above but fails the digits-only regex here.
                // Values above the maximum are also rejected: "100" with maximum 99 fits the digit
                // count but is restored to the last valid time.
                if (!m_CharacterRegex.IsMatch(regexInput) || i > m_MaxShowPicSpan)
                {
                    textBox.Text = Convert.ToString(m_showPicSpanTime);
                    return;
                }
                if ((textBox.Text.Length > 1))
                {
                    // Keeps only the second character when the first is zero, so "05" becomes "5".
                    // Any further characters are dropped as well: "012" becomes "1".
                    if ("0" == textBox.Text.Substring(0, 1))
                    {
                        textBox.Text = textBox.Text.Substring(1, 1);
                    }
                    try
                    {
                        m_showPicSpanTime = System.Convert.ToUInt32(textBox.Text);
                    }
                    catch
                    {
                        m_showPicSpanTime = 3;
                    }
                }
                else if ("0" == textBox.Text)
                {
                    // A lone "0" is replaced by "1".
                    textBox.Text = "1";
                    try
                    {
                        m_showPicSpanTime = System.Convert.ToUInt32(textBox.Text);
                    }
                    catch
                    {
                        m_showPicSpanTime = 1;
                    }
                }
                // Places the caret after the digits: at 2 for two-digit values and at 1 for single
                // digits, so typing continues at the end of the rewritten text.
                if (m_showPicSpanTime > 9)
                {
                    try
                    {
                        m_showPicSpanTime = System.Convert.ToUInt32(textBox.Text);
                        txtMaxSpace.SelectionStart = 2;
                    }
                    catch
                    {
                        m_showPicSpanTime = 3;
                    }
                }
                else
                {
                    try
                    {
                        m_showPicSpanTime = System.Convert.ToUInt32(textBox.Text);
                        txtMaxSpace.SelectionStart = 1;
                    }
                    catch
                    {
                        m_showPicSpanTime = 3;
                    }
                }
            }
            else
            {
                textBox.Text = "1";
                txtMaxSpace.Focusable = true;
                txtMaxSpace.SelectAll();
            }
        }
    }
}
