/*
 * Keeps one process-wide volume and mute state and pushes it to every registered slider and
 * MediaPlayer. Setting Volume or IsMute calls Update, which copies the volume into each slider and
 * sets each player's mute and volume. A registered slider's ValueChanged writes back into Volume,
 * so moving one slider moves the others.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music box's one volume (0 to 100) and mute: registered sliders show and change it,
    /// registered players follow it.
    /// </summary>
    public class VolumeControl
    {
        private static VolumeControl s_instance = new VolumeControl();

        /// <summary>
        /// A new instance starts at full volume, 100 on the 0 to 100 scale.
        /// </summary>
        private double m_volume = 100.0;
        private bool m_isMute;
        private List<MediaPlayer> m_players = new List<MediaPlayer>();
        private List<Slider> m_sliders = new List<Slider>();

        public static VolumeControl Instance
        {
            get { return s_instance; }
        }

        public double Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                Update();
            }
        }

        public bool IsMute
        {
            get { return m_isMute; }
            set
            {
                m_isMute = value;
                Update();
            }
        }

        /// <summary>
        /// Either argument may be null. A slider is registered once.
        /// </summary>
        public void RegisteVolumeObserver(MediaPlayer player, Slider slider)
        {
            if (player != null && !m_players.Contains(player))
            {
                m_players.Add(player);
            }
            if (slider != null && !m_sliders.Contains(slider))
            {
                // The range and current value are set before the handler is attached, so this
                // first value does not feed back into Volume.
                slider.Minimum = 0.0;
                slider.Maximum = 100.0;
                slider.Value = m_volume;
                slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(OnSliderValueChanged);
                m_sliders.Add(slider);
            }
            Update();
        }

        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Update setting a slider raises this handler again; the comparison stops that from
            // starting another Update when the value already matches.
            if (m_volume != e.NewValue)
            {
                Volume = e.NewValue;
            }
        }

        private void Update()
        {
            foreach (Slider slider in m_sliders)
            {
                if (slider.Value != m_volume)
                {
                    slider.Value = m_volume;
                }
            }
            foreach (MediaPlayer player in m_players)
            {
                player.IsMuted = m_isMute;
                // MediaPlayer.Volume runs from 0 to 1, so the 0 to 100 value is divided: 75
                // becomes 0.75.
                player.Volume = m_volume / 100.0;
            }
        }
    }
}
