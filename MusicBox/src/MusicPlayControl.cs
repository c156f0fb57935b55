/*
 * Builds a row of play, chorus and volume controls in code and plays one music file at a time
 * through a MediaPlayer. Setting CurrentMusicDataItem resets playback and enables Play only for an
 * existing music file. Play toggles between opening and playing that file and stopping it. The
 * player is registered with the shared VolumeControl, so its volume and mute follow the window's
 * setting, and the mute menu item writes back to it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Plays the selected music file: play / stop, the chorus ("sabi") choice, and the volume menu
    /// with its mute item.
    /// </summary>
    public class MusicPlayControl : UserControl
    {
        private MediaPlayer m_player = new MediaPlayer();
        private IMusicBoxDataItem m_currentItem;
        private Button m_playButton = new Button();
        private ToggleButton m_sabiPlay = new ToggleButton();
        private MenuButton m_volumeButton = new MenuButton();
        private VolumeMenuItem m_volumeItem = new VolumeMenuItem();
        private MenuItem m_muteItem = new MenuItem();
        private bool m_isPlaying;

        public MusicPlayControl()
        {
            m_playButton.Content = "Play";
            m_playButton.IsEnabled = false;
            m_playButton.Click += new RoutedEventHandler(OnPlayClick);
            m_sabiPlay.Content = "Chorus";
            m_volumeButton.Content = "Volume";
            m_muteItem.Header = "Mute";
            m_muteItem.IsCheckable = true;
            m_muteItem.IsChecked = VolumeControl.Instance.IsMute;
            m_muteItem.Click += new RoutedEventHandler(OnMuteClick);
            m_volumeButton.Items.Add(m_volumeItem);
            m_volumeButton.Items.Add(m_muteItem);
            m_volumeButton.Opened += new RoutedEventHandler(OnVolumeOpened);

            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Children.Add(m_playButton);
            panel.Children.Add(m_sabiPlay);
            panel.Children.Add(m_volumeButton);
            this.Content = panel;

            m_player.MediaEnded += new EventHandler(OnMediaEnded);
            // Registering calls Update, so the player takes the current volume and mute at once.
            VolumeControl.Instance.RegisteVolumeObserver(m_player, null);
        }

        public ToggleButton SabiPlay
        {
            get { return m_sabiPlay; }
        }

        /// <summary>
        /// The music file to play; setting it stops the one before. Only files that exist can be
        /// played.
        /// </summary>
        public IMusicBoxDataItem CurrentMusicDataItem
        {
            get { return m_currentItem; }
            set
            {
                // Reset clears m_currentItem and disables Play, so the new item and the enabled
                // state must be set after it.
                Reset();
                m_currentItem = value;
                m_playButton.IsEnabled = value != null && value.DataType == MusicBoxDataTypeEnum.MusicFile && File.Exists(value.FileName);
            }
        }

        public void Reset()
        {
            m_player.Stop();
            m_player.Close();
            m_isPlaying = false;
            m_currentItem = null;
            m_playButton.IsEnabled = false;
        }

        private void OnPlayClick(object sender, RoutedEventArgs e)
        {
            // m_isPlaying makes a second click on the same button stop playback; the next click
            // reopens the file and plays it from the start.
            if (m_isPlaying)
            {
                m_player.Stop();
                m_isPlaying = false;
                return;
            }
            if (m_currentItem == null)
            {
                return;
            }
            // The file name is parsed as an absolute URI, so it must be a full path; a relative
            // name throws UriFormatException here.
            m_player.Open(new Uri(m_currentItem.FileName, UriKind.Absolute));
            m_player.Play();
            m_isPlaying = true;
        }

        private void OnMediaEnded(object sender, EventArgs e)
        {
            // Clearing the flag when the file ends lets the next click play again instead of
            // stopping.
            m_player.Stop();
            m_isPlaying = false;
        }

        private void OnMuteClick(object sender, RoutedEventArgs e)
        {
            // The item's new check state becomes the shared mute, which Update passes to every
            // registered player.
            VolumeControl.Instance.IsMute = m_muteItem.IsChecked;
            m_volumeItem.IsMuting = m_muteItem.IsChecked;
        }

        private void OnVolumeOpened(object sender, RoutedEventArgs e)
        {
            // Mute may have been changed elsewhere, so the menu refreshes from VolumeControl each
            // time it opens.
            m_muteItem.IsChecked = VolumeControl.Instance.IsMute;
            m_volumeItem.IsMuting = VolumeControl.Instance.IsMute;
        }
    }
}
