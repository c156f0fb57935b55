/*
 * Draws a translucent rectangle over a Panel and selects the ListBox items it touches. The caller
 * sets the start point, optionally the ScrollViewer, and then calls StartSelection. Each mouse
 * move stretches the band from the start point to the cursor, scrolls one line when the cursor
 * leaves the panel above or below, and recomputes the selection. The band's Rect is kept in the
 * rectangle's Tag, so ArrangeOverride can place the rectangle there. Selecting ends on left button
 * up, or on the first move with the button no longer pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PbControls
{
    /// <summary>
    /// The rubber band over a list's items panel: pressed on the panel and dragged, it selects
    /// the items whose containers it touches.
    /// </summary>
    public class ListViewAdorner : Adorner
    {
        private readonly Panel m_Panel;
        private readonly Rectangle m_Rectangle;
        /// <summary>
        /// Holds the rectangle as this adorner's only visual child. VisualChildrenCount and
        /// GetVisualChild expose it through here.
        /// </summary>
        private readonly VisualCollection m_Visuals;
        private Point m_StartPoint;
        private ScrollViewer m_ScrollViewer;
        private bool m_IsDragSelecting;

        public ListViewAdorner(Panel panel)
            : base(panel)
        {
            m_Panel = panel;
            m_Rectangle = new Rectangle();
            m_Rectangle.Stroke = SystemColors.HighlightBrush;
            // Alpha 0x40 keeps the fill see-through, so the items under the band stay visible.
            m_Rectangle.Fill = new SolidColorBrush(Color.FromArgb(0x40, 0x33, 0x99, 0xFF));
            m_Visuals = new VisualCollection(this);
            m_Visuals.Add(m_Rectangle);
        }

        /// <summary>The band itself.</summary>
        public Rectangle Rectangle
        {
            get { return m_Rectangle; }
        }

        /// <summary>True from StartSelection until the mouse is released.</summary>
        public bool IsDragSelecting
        {
            get { return m_IsDragSelecting; }
        }

        public void SetStartPoint(Point point)
        {
            m_StartPoint = point;
        }

        public void SetScrollBar(ScrollViewer scrollViewer)
        {
            m_ScrollViewer = scrollViewer;
        }

        public void StartSelection()
        {
            m_IsDragSelecting = true;
            // Clearing Tag makes ArrangeOverride place a zero-size band at the start point until
            // the first move gives it a size.
            m_Rectangle.Tag = null;
            m_Rectangle.Width = 0;
            m_Rectangle.Height = 0;
            m_Rectangle.Visibility = Visibility.Visible;
            InvalidateArrange();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_IsDragSelecting)
            {
                return;
            }
            // If the button was released without this adorner getting the up event, the next move
            // ends the selection instead of leaving the band stuck.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                EndSelection();
                return;
            }
            Point current = e.GetPosition(m_Panel);
            if (m_ScrollViewer != null)
            {
                // Scrolls one line per mouse move while the cursor is above or below the panel.
                if (current.Y < 0) m_ScrollViewer.LineUp();
                else if (current.Y > m_Panel.ActualHeight) m_ScrollViewer.LineDown();
            }
            // Rect(Point, Point) normalises its corners, so dragging up-left works. For example,
            // start (50,80) and cursor (20,30) give X=20, Y=30, width 30, height 50.
            Rect band = new Rect(m_StartPoint, current);
            m_Rectangle.Width = band.Width;
            m_Rectangle.Height = band.Height;
            m_Rectangle.Tag = band;
            InvalidateArrange();
            SelectItems(band);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            EndSelection();
        }

        private void EndSelection()
        {
            m_IsDragSelecting = false;
            m_Rectangle.Visibility = Visibility.Hidden;
            // Capture is released only when it is held, so ending without capture does nothing
            // extra.
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }

        private void SelectItems(Rect band)
        {
            ListBox owner = ItemsControl.GetItemsOwner(m_Panel) as ListBox;
            // Single-selection lists are left alone. Only lists that allow several selected items
            // are changed.
            if (owner == null || owner.SelectionMode == SelectionMode.Single)
            {
                return;
            }
            foreach (UIElement child in m_Panel.Children)
            {
                ListBoxItem container = child as ListBoxItem;
                if (container == null)
                {
                    continue;
                }
                // Each container's bounds are taken in panel coordinates. Every container is set,
                // selected or not, so shrinking the band deselects what it no longer touches.
                Rect bounds = container.TransformToAncestor(m_Panel).TransformBounds(new Rect(container.RenderSize));
                container.IsSelected = bounds.IntersectsWith(band);
            }
        }

        protected override int VisualChildrenCount
        {
            get { return m_Visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_Visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Before the first move Tag is null, and the band collapses to the start point.
            Rect band = m_Rectangle.Tag is Rect ? (Rect)m_Rectangle.Tag : new Rect(m_StartPoint, new Size(0, 0));
            m_Rectangle.Arrange(band);
            return finalSize;
        }

        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // The adorner is hit only while dragging. At other times, returning null lets clicks
            // pass through to the items beneath.
            return m_IsDragSelecting ? new PointHitTestResult(this, hitTestParameters.HitPoint) : null;
        }
    }
}
