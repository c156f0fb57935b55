/*
 * Runs the music picker window around one MusicBoxInitializeParam. The constructor loads volume,
 * mute and the chorus choice from it, OnLoaded restores the saved size and maximized state, and
 * OnClosing writes size, tab, channel, folder, chorus and volume back. Decide and cancel arrive as
 * commands through HookCommandMessage, which sets Result (and, on decide, SelectedFiles) before
 * closing. The window registers with MusicBoxDispatcher after InitializeComponent and unregisters
 * while closing, so commands stop reaching it once it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Interop;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music picker's window: holds the body (tabs, channel and folder lists, player) and the
    /// footer (filter, decide, cancel). It starts from the initialize parameter and writes the
    /// outcome back into it when it closes: Result, SelectedFiles and the state to keep.
    /// Opened by MusicBoxDispatcher.GetMusicBox.
    /// </summary>
    public partial class MusicBoxUI : Window, IWindowPart, IMusicBoxDispatcherTarget
    {
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";

        private MusicBoxInitializeParam m_param;
        private MusicBoxWaitHook m_waitHook = new MusicBoxWaitHook();

        public MusicBoxUI(MusicBoxInitializeParam param)
        {
            m_param = param;
            // Result starts as Cancel, so closing the window any way other than a successful
            // decide reports Cancel.
            m_param.Result = MusicBoxResult.Cancel;
            VolumeControl.Instance.Volume = param.SoundValue;
            VolumeControl.Instance.IsMute = param.IsMute;
            // SetWindowPart runs before InitializeComponent builds the body and foot, while the
            // command target is registered only after they exist.
            MusicBoxDispatcher.SetWindowPart(this);
            InitializeComponent();
            MusicBoxDispatcher.RegisterDispatcherTarget(this);
            this.Title = StringLoader.GetString(ID_COMMON_PROGRAM_NAME);
            // The chorus toggle exists only after InitializeComponent, so its saved state is
            // applied here.
            this.body.playControl.SabiPlay.IsChecked = param.IsPlaySabi;
        }

        public IBodyPart BodyPart
        {
            get { return this.body; }
        }

        public IFootPart FootPart
        {
            get { return this.foot; }
        }

        public MusicBoxWaitHook WaitHook
        {
            get { return m_waitHook; }
        }

        public IntPtr Hwnd
        {
            get { return new WindowInteropHelper(this).Handle; }
        }

        /// <summary>
        /// Decide closes the box with the selected music files; when the selection holds none (a
        /// folder, which the body opens instead) the box stays open. Cancel closes it.
        /// </summary>
        public void HookCommandMessage(object excuter, IMusicBoxCommand command, IDispatcherParam param)
        {
            switch (command.Option)
            {
            case MusicBoxCommandEnum.Foot_ClickDecideButton:
                List<string> files = new List<string>();
                IList<IMusicBoxDataItem> items = this.body.SelectedItems;
                if (items != null)
                {
                    foreach (IMusicBoxDataItem item in items)
                    {
                        // Only MusicFile items whose file still exists on disk are taken; a
                        // folder, or a file deleted since it was listed, is dropped.
                        if (item.DataType == MusicBoxDataTypeEnum.MusicFile && File.Exists(item.FileName))
                        {
                            files.Add(item.FileName);
                        }
                    }
                }
                // Returning here leaves Result and SelectedFiles untouched.
                if (files.Count == 0)
                {
                    return;
                }
                m_param.SelectedFiles = files;
                m_param.Result = MusicBoxResult.OK;
                Close();
                break;
            case MusicBoxCommandEnum.Foot_ClickCancelButton:
                m_param.Result = MusicBoxResult.Cancel;
                Close();
                break;
            default:
                break;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A stored width or height of 0 or less keeps the size from XAML; for example, Width
            // 800 and Height 0 restore only the width.
            if (m_param.WindowStates.Width > 0)
            {
                this.Width = m_param.WindowStates.Width;
            }
            if (m_param.WindowStates.Height > 0)
            {
                this.Height = m_param.WindowStates.Height;
            }
            if (m_param.WindowStates.Maximized == MaximizedStatus.Maximized)
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // When the window is maximized or minimized, RestoreBounds gives the normal-window
            // size to keep; in Normal state the actual size is used. The cast truncates, so 812.6
            // is stored as 812.
            Rect bounds = this.WindowState == WindowState.Normal ? new Rect(0, 0, this.ActualWidth, this.ActualHeight) : this.RestoreBounds;
            m_param.WindowStates.Width = (int)bounds.Width;
            m_param.WindowStates.Height = (int)bounds.Height;
            // A minimized window is stored as Normal, so the next opening never starts minimized.
            m_param.WindowStates.Maximized = this.WindowState == WindowState.Maximized ? MaximizedStatus.Maximized : MaximizedStatus.Normal;
            m_param.SelectedTabIndex = (int)this.body.TabEnum;
            // A negative channel number means no channel is selected, and the earlier saved
            // channel is kept.
            if (this.body.SelectedChannelNum >= 0)
            {
                m_param.SelectedChannelNum = this.body.SelectedChannelNum;
            }
            // Likewise, with no folder selected the earlier PathLocation is kept.
            if (this.body.SelectedFolder != null)
            {
                m_param.PathLocation = this.body.SelectedFolder.Path;
            }
            // IsChecked is a nullable bool, so an indeterminate toggle counts as off.
            m_param.IsPlaySabi = this.body.playControl.SabiPlay.IsChecked == true;
            m_param.SoundValue = VolumeControl.Instance.Volume;
            m_param.IsMute = VolumeControl.Instance.IsMute;
            MusicBoxDispatcher.UnRegisterDispatcherTarget(this);
        }
    }
}
