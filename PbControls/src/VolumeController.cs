/*
 * Builds a horizontal panel holding a mute toggle and a slider. It re-raises their changes as
 * ValueChanged and MuteChanged, with this control as sender. Value and IsMuted read and write the
 * inner controls directly, so setting them from code also raises these events when the value
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PbControls
{
    /// <summary>A mute button and a volume slider (0 to 1).</summary>
    public class VolumeController : UserControl
    {
        private readonly ToggleButton m_MuteButton;
        private readonly Slider m_Slider;

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
        public event RoutedPropertyChangedEventHandler<bool> MuteChanged;

        public VolumeController()
        {
            m_MuteButton = new ToggleButton();
            m_MuteButton.Content = "Mute";
            m_Slider = new Slider();
            m_Slider.Minimum = 0;
            m_Slider.Maximum = 1;
            // The 0.5 start value raises no ValueChanged, because the handlers are attached only
            // afterwards.
            m_Slider.Value = 0.5;
            m_Slider.Width = 80;
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Children.Add(m_MuteButton);
            panel.Children.Add(m_Slider);
            Content = panel;

            m_Slider.ValueChanged += OnSliderValueChanged;
            m_MuteButton.Checked += OnMuteToggled;
            m_MuteButton.Unchecked += OnMuteToggled;
        }

        public double Value
        {
            get { return m_Slider.Value; }
            set { m_Slider.Value = value; }
        }

        public bool IsMuted
        {
            // IsChecked is a nullable bool; an indeterminate (null) state counts as not muted.
            get { return m_MuteButton.IsChecked == true; }
            set { m_MuteButton.IsChecked = value; }
        }

        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        private void OnMuteToggled(object sender, RoutedEventArgs e)
        {
            if (MuteChanged != null)
            {
                bool muted = IsMuted;
                // The event fires only on a toggle, so the old value is the opposite of the new
                // one: checking gives old false and new true.
                MuteChanged(this, new RoutedPropertyChangedEventArgs<bool>(!muted, muted));
            }
        }
    }
}
