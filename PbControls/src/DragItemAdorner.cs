/*
 * SetLocation stores the point and invalidates the visual, and OnRender then draws the brush as a
 * half-opaque rectangle of the fixed size at that point, in the adorned element's coordinates.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace PbControls
{
    /// <summary>The half-transparent picture of the dragged item that follows the mouse.</summary>
    internal class DragItemAdorner : Adorner
    {
        private readonly Brush m_Brush;
        private readonly Size m_Size;
        private Point m_Location;

        public DragItemAdorner(UIElement adornedElement, Brush brush, Size size)
            : base(adornedElement)
        {
            m_Brush = brush;
            m_Size = size;
            // Not hit-testable, so mouse and drop events go to the elements under the picture.
            IsHitTestVisible = false;
        }

        public void SetLocation(Point location)
        {
            m_Location = location;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.PushOpacity(0.5);
            drawingContext.DrawRectangle(m_Brush, null, new Rect(m_Location, m_Size));
            drawingContext.Pop();
        }
    }
}
