/*
 * Draws a translucent rectangle over the adorned panel and, during a drag, selects each
 * ListViewItem child whose bounds touch it. The start point must be set through SetStartPoint
 * before StartSelection. Mouse moves redraw and reselect only while the adorner has mouse capture.
 * A left button release ends the drag and hides the rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Rubber-band selection over the music list's items panel: a drag from an empty spot draws a
    /// rectangle and selects the rows it touches.
    /// </summary>
    public class ListViewAdorner : Adorner
    {
        private Rectangle m_rectangle = new Rectangle();
        private Panel m_panel;
        private Point m_startPoint;
        private ScrollViewer m_scrollViewer;
        private bool m_isSelecting;

        public ListViewAdorner(Panel adornedElement) : base(adornedElement)
        {
            m_panel = adornedElement;
            m_rectangle.Stroke = SystemColors.HighlightBrush;
            // The system highlight colour at alpha 0x40, about a quarter opacity, leaves the rows
            // visible beneath the fill.
            m_rectangle.Fill = new SolidColorBrush(Color.FromArgb(0x40, SystemColors.HighlightColor.R, SystemColors.HighlightColor.G, SystemColors.HighlightColor.B));
            // Hit tests pass through the rectangle to what lies below it.
            m_rectangle.IsHitTestVisible = false;
            // Registering the rectangle as a visual child, together with VisualChildrenCount and
            // GetVisualChild, lets WPF render it.
            AddVisualChild(m_rectangle);
        }

        public Rectangle Rectangle
        {
            get { return m_rectangle; }
        }

        public void SetStartPoint(Point startPoint)
        {
            m_startPoint = startPoint;
        }

        public void SetScrollBar(ScrollViewer scrollViewer)
        {
            m_scrollViewer = scrollViewer;
        }

        public void StartSelection()
        {
            m_isSelecting = true;
            // Draws a zero-size rectangle at the start point before any mouse move.
            UpdateRectangle(m_startPoint);
            m_rectangle.Visibility = Visibility.Visible;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_isSelecting && IsMouseCaptured)
            {
                UpdateRectangle(e.GetPosition(m_panel));
                SelectItems();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (m_isSelecting)
            {
                m_isSelecting = false;
                ReleaseMouseCapture();
                m_rectangle.Visibility = Visibility.Hidden;
            }
            base.OnMouseLeftButtonUp(e);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_rectangle;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The rectangle is arranged over the whole adorner, and the margin and alignment from
            // UpdateRectangle then place it inside that area.
            m_rectangle.Arrange(new Rect(finalSize));
            return finalSize;
        }

        private Rect SelectionRect(Point current)
        {
            // Rect(Point, Point) normalizes the corners, so dragging up or left still gives a
            // positive size. For example, start (50,40) and current (10,100) give left 10, top 40,
            // width 40, height 60.
            return new Rect(m_startPoint, current);
        }

        private void UpdateRectangle(Point current)
        {
            Rect rect = SelectionRect(current);
            m_rectangle.Margin = new Thickness(rect.Left, rect.Top, 0, 0);
            m_rectangle.Width = rect.Width;
            m_rectangle.Height = rect.Height;
            m_rectangle.HorizontalAlignment = HorizontalAlignment.Left;
            m_rectangle.VerticalAlignment = VerticalAlignment.Top;
            InvalidateArrange();
        }

        private void SelectItems()
        {
            // Rebuilt from the margin and size, this is the same rectangle in panel coordinates.
            Rect rect = new Rect(m_rectangle.Margin.Left, m_rectangle.Margin.Top, m_rectangle.Width, m_rectangle.Height);
            foreach (UIElement child in m_panel.Children)
            {
                ListViewItem item = child as ListViewItem;
                if (item == null)
                {
                    continue;
                }
                // Each row's bounds are mapped into panel space. Rows touching the rectangle
                // become selected and all others are deselected.
                Rect bounds = item.TransformToAncestor(m_panel).TransformBounds(new Rect(item.RenderSize));
                item.IsSelected = bounds.IntersectsWith(rect);
            }
        }
    }
}
