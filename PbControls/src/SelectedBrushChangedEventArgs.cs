using System;
using System.Windows.Media;

namespace PbControls
{
    /// <summary>The brush a colour button now holds, and its colour as an ARGB value.</summary>
    public class SelectedBrushChangedEventArgs : EventArgs
    {
        private readonly Brush m_NewBrush;

        public SelectedBrushChangedEventArgs(Brush newBrush)
        {
            m_NewBrush = newBrush;
        }

        public Brush NewBrush
        {
            get { return m_NewBrush; }
        }

        public ulong BrushCode
        {
            get
            {
                SolidColorBrush solid = m_NewBrush as SolidColorBrush;
                return solid == null ? 0 : ColorEntry.ColorToARGB(solid.Color);
            }
        }
    }
}
