/*
 * Backs a window that refuses to close until its owner allows it, and that signals an
 * EventWaitHandle supplied by the caller when it is shown. The caller passes the handle to the
 * constructor and sets IshHDDCheck before the window loads to hide the second message. Text is
 * updated through SetMessage and SetTitle. SettingDigClose(true) must be called before Close, or
 * the Closing handler cancels the close. WndProc sets the handle when it sees WM_SHOWWINDOW, and
 * OnClosed resets it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace Bravenia.UI.Base
{
    public partial class DiscPreviewAddcontent : Window
    {

        #region Private Field

        private const string DiscPreviewAddcontent_Icon_01 = "././res/001.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_02 = "././res/002.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_03 = "././res/003.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_04 = "././res/004.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_05 = "././res/005.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_06 = "././res/006.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_07 = "././res/007.png";		//TreeViewItem 图标资源
        private const string DiscPreviewAddcontent_Icon_08 = "././res/008.png";		//TreeViewItem 图标资源
        /// <summary>
        /// Win32 message sent when a window is about to be shown or hidden.
        /// </summary>
        private const uint WM_SHOWWINDOW = 0x00000018;		//窗口显示消息ID

        /// <summary>
        /// Supplied by the caller and may be null. It is set on show and reset on close, so a
        /// waiter can block until the window is shown.
        /// </summary>
        private EventWaitHandle m_EventWaitHandle;

        /// <summary>
        /// Stays false until SettingDigClose(true) is called, so every close attempt before that is
        /// cancelled, including one from the title bar.
        /// </summary>
        private bool m_IsAddcontentDigClose = false;

        private bool m_IshHDDCheck = false;
        #endregion

        #region Constructor

        public DiscPreviewAddcontent(EventWaitHandle temp)
        {
            InitializeComponent();
            m_EventWaitHandle = temp;
            this.Closing += new CancelEventHandler(DiscPreviewAddcontent_Closing);
            this.Focusable = false;
        }

        #endregion

        /// <summary>
        /// 窗口被关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscPreviewAddcontent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_IsAddcontentDigClose)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 设置是否允许关闭
        /// </summary>
        /// <param name="sign"></param>
        public void SettingDigClose(bool sign)
        {
            m_IsAddcontentDigClose = sign;
        }

        /// <summary>
        /// 窗口已加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, EventArgs e)
        {
            // Read only at load time, so setting IshHDDCheck after loading no longer hides
            // Message2.
            if (m_IshHDDCheck)
            {
                Message2.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 窗口已卸载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloaded(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 窗口过程函数
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Any WM_SHOWWINDOW, whether for showing or hiding, sets the handle. handled stays
            // false and zero is returned, so the message still gets normal processing.
            if (WM_SHOWWINDOW == msg)
            {
                if (m_EventWaitHandle != null)
                {
                    m_EventWaitHandle.Set();
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// 窗口已关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosed(object sender, EventArgs e)
        {
            if (m_EventWaitHandle != null)
            {
                // Resetting returns the handle to non-signalled, so a later wait blocks until the
                // window is shown again.
                m_EventWaitHandle.Reset();
            }
        }

        /// <summary>
        /// 图标转换
        /// </summary>
        /// <param name="str">文件路径</param>
        private BitmapImage ConverterTreeViewItemIconTpye(string str, BitmapImage icon)
        {
            // A new image is always built and returned. BeginInit and EndInit bracket the
            // UriSource assignment, so the relative path is applied when initialisation ends.
            icon = new BitmapImage();
            icon.BeginInit();
            Uri uri = new Uri(str, UriKind.Relative);
            icon.UriSource = uri;
            icon.EndInit();

            return icon;
        }

        public bool IshHDDCheck
        {
            set
            {
                m_IshHDDCheck = value;
            }
        }

        /// <summary>
        /// 设置Message区的显示文字
        /// </summary>
        /// <param name="messageStr">显示文字列</param>
        public void SetMessage(string messageStr)
        {
            // A null message is shown as empty text.
            if (!string.IsNullOrEmpty(messageStr))
            {
                this.Message1.Text = messageStr;
            }
            else
            {
                this.Message1.Text = string.Empty;
            }
        }

        /// <summary>
        /// 设置标题的显示文字
        /// </summary>
        /// <param name="titleStr">显示文字列</param>
        public void SetTitle(string titleStr)
        {
            // A null title becomes an empty title.
            if (!string.IsNullOrEmpty(titleStr))
            {
                this.Title = titleStr;
            }
            else
            {
                this.Title = string.Empty;
            }
        }

    }
}
