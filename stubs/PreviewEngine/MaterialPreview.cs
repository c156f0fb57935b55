// Stands in for the preview engine's material preview window: it would play the material that
// the material manager marked as the current one, from the given start point, and let the user
// step to other materials (Material is the one shown last). With no decoder here it shows a
// black area until closed; Material stays null.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PreviewControls
{
    public class MaterialPreview : Window
    {
        private readonly long m_StartPoint;

        public MaterialPreview(long startPoint)
        {
            m_StartPoint = startPoint;
            Width = 640;
            Height = 480;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = new Border { Background = Brushes.Black };
        }

        public long StartPoint
        {
            get { return m_StartPoint; }
        }

        /// <summary>The material shown when the window closed.</summary>
        public object Material { get; set; }
    }
}
