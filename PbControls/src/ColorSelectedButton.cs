/*
 * Each accepted brush, whether assigned in code or picked in the dialog, goes through the
 * SelectedBrush setter, which sets the background and raises the event.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace PbControls
{
    /// <summary>
    /// A button that shows a colour and lets the user pick another (through the system colour
    /// dialog); SelectedBrushChanged is raised whenever the brush changes.
    /// </summary>
    public class ColorSelectedButton : Button
    {
        private Brush m_SelectedBrush;

        public event SelectedBrushChangedEventHandler SelectedBrushChanged;

        public Brush SelectedBrush
        {
            get { return m_SelectedBrush; }
            set
            {
                // Solid brushes of the same colour count as equal, so re-picking the current
                // colour raises no event; other brushes are compared by reference.
                if (ColorEntry.Equal(m_SelectedBrush, value))
                {
                    return;
                }
                m_SelectedBrush = value;
                Background = value;
                if (SelectedBrushChanged != null)
                {
                    SelectedBrushChanged(this, new SelectedBrushChangedEventArgs(value));
                }
            }
        }

        protected override void OnClick()
        {
            // Click handlers run before the dialog opens.
            base.OnClick();
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                SolidColorBrush current = m_SelectedBrush as SolidColorBrush;
                // Only a solid brush can preset the dialog; otherwise it opens on its default
                // colour.
                if (current != null)
                {
                    dialog.Color = System.Drawing.Color.FromArgb(current.Color.A, current.Color.R, current.Color.G, current.Color.B);
                }
                // Cancelling the dialog leaves the brush unchanged.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Drawing.Color c = dialog.Color;
                    SelectedBrush = new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));
                }
            }
        }
    }
}
