/*
 * Playback button bar for the preview area that turns button clicks into public events. Each
 * private click handler passes its sender and event arguments unchanged to the matching event, and
 * does nothing when no one has subscribed. The owner calls SetStatus to show either the play or
 * the pause button as playback state changes. It calls SetCtrlEnabled to enable or disable the
 * playback buttons together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>
    /// PlayCtrlArea.xaml 的交互逻辑
    /// </summary>
    public partial class PlayCtrlArea : UserControl
    {
        #region 变量
        /// <summary>
        /// 按钮可见性枚举
        /// </summary>
        public enum ButtonStatus
        {
            BUTTON_VISIBILE = 0,
            BUTTON_HIDDENT = 1
        }
        /// <summary>
        /// Long copies of the enum values, needed because SetStatus takes an Int64 and switches on
        /// constants. A caller passing (long)ButtonStatus.BUTTON_HIDDENT lands on the same case as
        /// one passing 1.
        /// </summary>
        const long BUTTON_VISIBILE = 0;
        const long BUTTON_HIDDENT = 1;
        #endregion

        #region 委托
        /// <summary>
        /// All seven events share this signature, which matches a routed click handler, so the
        /// arguments pass straight through.
        /// </summary>
        public delegate void CtrlHandler(object sender, RoutedEventArgs e);
        #endregion

        #region 事件
        public event CtrlHandler CtrlBackwardPlay;
        public event CtrlHandler CtrlBWSlowPlay;
        public event CtrlHandler CtrlFDSlowPlay;
        public event CtrlHandler CtrlFowardPlay;
        public event CtrlHandler CtrlPause;
        public event CtrlHandler CtrlPlay;
        public event CtrlHandler CtrlStop;
        #endregion

        #region 构造
        public PlayCtrlArea()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 设置播放暂停的显示状态
        /// </summary>
        /// <param name="Flag">枚举变量</param>
        public void SetStatus(Int64 Flag)
        {
            // 0 shows play and hides pause, and 1 does the reverse; any other value leaves both
            // buttons as they are. Hidden, not Collapsed, keeps the hidden button's layout space,
            // so the bar's layout does not shift when the two swap.
            switch (Flag)
            {
                case BUTTON_VISIBILE:
                    btnPlay.Visibility = Visibility.Visible;
                    btnPause.Visibility = Visibility.Hidden;
                    break;
                case BUTTON_HIDDENT:
                    btnPlay.Visibility = Visibility.Hidden;
                    btnPause.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置按钮是否可用
        /// </summary>
        /// <param name="enabledFlag">标记</param>
        public void SetCtrlEnabled(bool enabledFlag)
        {
            // Covers six buttons; the stop button keeps whatever IsEnabled state it already has.
            btnPlay.IsEnabled = enabledFlag;
            btnPause.IsEnabled = enabledFlag;
            btnBackward.IsEnabled = enabledFlag;
            btnForward.IsEnabled = enabledFlag;
            btnBwSlow.IsEnabled = enabledFlag;
            btnFdSlow.IsEnabled = enabledFlag;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 后退播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlBackwardPlayClick(object sender, RoutedEventArgs e)
        {
            // An event with no subscribers is null, and invoking it would throw, hence the check.
            if (this.CtrlBackwardPlay != null)
            {
                this.CtrlBackwardPlay(sender, e);
            }
        }

        /// <summary>
        /// 慢速后退播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlBWSlowPlayClick(object sender, RoutedEventArgs e)
        {
            if (this.CtrlBWSlowPlay != null)
            {
                this.CtrlBWSlowPlay(sender, e);
                // Keyboard focus is put on this button after the subscriber returns, and only when
                // a subscriber exists. The normal-speed buttons leave focus as it is.
                Keyboard.Focus(btnBwSlow);
            }
        }

        /// <summary>
        /// 慢速前进播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlFDSlowPlayClick(object sender, RoutedEventArgs e)
        {
            if (this.CtrlFDSlowPlay != null)
            {
                this.CtrlFDSlowPlay(sender, e);
                Keyboard.Focus(btnFdSlow);
            }
        }

        /// <summary>
        /// 前进播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlFowardPlayClick(object sender, RoutedEventArgs e)
        {
            if (this.CtrlFowardPlay != null)
            {
                this.CtrlFowardPlay(sender, e);
            }
        }

        /// <summary>
        /// 暂停播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlPauseClick(object sender, RoutedEventArgs e)
        {
            // The handler does not swap the play and pause buttons; the owner has to do that
            // through SetStatus.
            if (this.CtrlPause != null)
            {
                this.CtrlPause(sender, e);
            }
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlPlayClick(object sender, RoutedEventArgs e)
        {
            if (this.CtrlPlay != null)
            {
                this.CtrlPlay(sender, e);
            }
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CtrlStopClick(object sender, RoutedEventArgs e)
        {
            if (this.CtrlStop != null)
            {
                this.CtrlStop(sender, e);
            }
        }
        #endregion
    }
}
