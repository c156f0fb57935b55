using System.Windows;
using System.Windows.Controls;

namespace PbAreas
{
    /// <summary>
    /// The seek bar under the timeline player: a horizontal slider (0 to 1000) whose position
    /// is the played share of the timeline.
    /// </summary>
    public class TimelinePlaySeekBar : UserControl
    {
        private readonly Slider m_Slider;

        public TimelinePlaySeekBar()
        {
            m_Slider = new Slider();
            m_Slider.Orientation = Orientation.Horizontal;
            m_Slider.Minimum = 0;
            m_Slider.Maximum = 1000;
            m_Slider.IsMoveToPointEnabled = true;
            Content = m_Slider;
        }

        /// <summary>The slider itself.</summary>
        public Slider CurrentSlider
        {
            get { return m_Slider; }
        }

        public double Value
        {
            get { return m_Slider.Value; }
            set { m_Slider.Value = value; }
        }
    }
}
