/*
 * Draws a translucent rubber-band rectangle over an adorned panel and selects the ListBoxItem
 * children it touches. The owner supplies the start point and an optional ScrollViewer, then calls
 * StartSelection. After that, each preview mouse move with the left button down builds a
 * normalized Rect from start to pointer, scrolls one line when the pointer leaves the viewer
 * vertically, sets IsSelected on each child by intersection, and stores the Rect so
 * ArrangeOverride can place the rectangle. Mouse up hides the rectangle, zeroes its size and
 * clears the drag flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Bravenia.UI.Base
{
    public class ListViewAdorner : Adorner
    {
        /// <summary>
        /// ARGB strings parsed by BrushConverter in the constructor; the fill's alpha byte is below
        /// full, so selected items stay visible under the band.
        /// </summary>
        private const string STROKE_COLOR = "#FF3399FF";
        private const string FILL_COLOR = "#4C0F6AC8";

        private Window m_window;

        private UIElement m_adornedElement; // The adorned element on which the MouseAdorner is adding graphical content
        private ScrollViewer m_ScrollBar;

        /// <summary>
        /// True from the first pressed-button move until EndSelection, so the owner can tell a drag
        /// from a plain click.
        /// </summary>
        private bool m_IsDragSelecting;
        public bool IsDragSelecting
        {
            get { return m_IsDragSelecting; }
        }
        
        private Rectangle m_Rectangle = new Rectangle();
        /// <summary>
        /// Rect.Empty until the first drag move; ArrangeOverride uses that to keep the rectangle at
        /// zero size.
        /// </summary>
        private Rect m_selectRect = new Rect();
        /// <summary>
        /// Must be set through SetStartPoint in the adorned element's coordinates, because
        /// DrawSelection measures the end point in that same space.
        /// </summary>
        private Point m_StartPoint = new Point();
        private Point m_EndPoint = new Point();

        private BrushConverter m_brushConverter = new BrushConverter();
        
        public ListViewAdorner(UIElement adornedElement) : base(adornedElement) 
        {
            m_adornedElement = adornedElement;
            // Empty rather than a zero Rect, so the first arrange takes the zero-size branch.
            m_selectRect = Rect.Empty;
            Rectangle.Stroke = (Brush)m_brushConverter.ConvertFromString(STROKE_COLOR);
            Rectangle.StrokeThickness = 1;
            Rectangle.Fill = (Brush)m_brushConverter.ConvertFromString(FILL_COLOR);

            // Registers the rectangle as this adorner's only visual, matching VisualChildrenCount
            // and GetVisualChild.
            AddVisualChild(Rectangle);

            // Preview handlers on the adorner, so these fire only while the adorner receives the
            // mouse, for example while it holds capture.
            PreviewMouseMove += DrawSelection;
            PreviewMouseUp += EndSelection;
        }

        public Rectangle Rectangle
        {
            get { return m_Rectangle; }
        }
       
        public Window Window
        {
            set { m_window = value; }
        }

        /// <summary>
        /// The rectangle is the single child; GetVisualChild ignores its index.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Optional; with null, DrawSelection skips auto-scrolling.
        /// </summary>
        public void SetScrollBar(ScrollViewer scrollBar)
        {
            m_ScrollBar = scrollBar;
        }

        public void SetStartPoint(Point startPoint)
        {
            m_StartPoint = startPoint;
        }


        protected override Size ArrangeOverride(Size size)
        {
            Size finalSize = base.ArrangeOverride(size);

            // Places the rectangle at the stored selection Rect; before any drag it is arranged at
            // the origin with no size.
            if (Rect.Empty != m_selectRect)
            {
                ((UIElement)this.GetVisualChild(0)).Arrange(m_selectRect);
            }
            else
            {
                ((UIElement)this.GetVisualChild(0)).Arrange(new Rect(new Point(0, 0), new Size(0, 0)));
            }
            return finalSize;
        }

        /// <summary>
        /// Only makes the band visible; the start point and scroll viewer must already be set for
        /// DrawSelection to measure correctly.
        /// </summary>
        public void StartSelection()
        {
            if (Rectangle.Visibility != Visibility.Visible)
            {
                Rectangle.Visibility = Visibility.Visible;
            }
        }

        private void DrawSelection(object sender, MouseEventArgs e)
        {
            try
            {
                // Moves without the left button pressed change nothing, so hovering after mouse up
                // leaves the selection as it was.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    m_IsDragSelecting = true;
                    m_EndPoint = e.GetPosition(m_adornedElement);
                    Point y;

                    // For example, start (50,40) and pointer (20,90) give X=20, Y=40, width 30,
                    // height 50.
                    Rect newRect = standardlizeRect(m_StartPoint, m_EndPoint);

                    if (m_ScrollBar != null)
                    {
                        y = e.GetPosition(m_ScrollBar);
                        // The pointer is measured against the viewer, so above its top is negative
                        // Y and below it is past ActualHeight; each such move scrolls one line.
                        if (y.Y < 0)
                        {
                            m_ScrollBar.LineUp();
                        }
                        else if (y.Y > m_ScrollBar.ActualHeight)
                        {
                            m_ScrollBar.LineDown();
                        }
                    }
                    
                    // The three panel branches run the same pass; only the cast differs. A child
                    // that is not a ListBoxItem throws, and the empty catch ends the pass for that
                    // move.
                    if (m_adornedElement is StackPanel)
                    {
                        foreach (ListBoxItem logicaltemp in (m_adornedElement as StackPanel).Children)
                        {
                            // Offset is relative to the child's visual parent, which is the
                            // adorned panel, so it shares coordinates with the selection Rect.
                            Vector offset = VisualTreeHelper.GetOffset(logicaltemp);

                            Rect view = new Rect();
                            view.X = offset.X;
                            view.Y = offset.Y;
                            view.Width = logicaltemp.ActualWidth;
                            view.Height = logicaltemp.ActualHeight;
                            // Intersect turns the child's bounds into Rect.Empty when they do not
                            // meet the band; any overlap keeps it non-empty and selects the item.
                            view.Intersect(newRect);

                            // Each move sets every child from scratch, so items leave the
                            // selection when the band shrinks away from them.
                            if (view.IsEmpty)
                            {
                                Selector.SetIsSelected(logicaltemp, false);
                            }
                            else
                            {
                                Selector.SetIsSelected(logicaltemp, true);
                            }
                        }
                    }
                    else if (m_adornedElement is WrapPanel)
                    {
                        foreach (ListBoxItem logicaltemp in (m_adornedElement as WrapPanel).Children)
                        {
                            Vector offset = VisualTreeHelper.GetOffset(logicaltemp);

                            Rect view = new Rect();
                            view.X = offset.X;
                            view.Y = offset.Y;
                            view.Width = logicaltemp.ActualWidth;
                            view.Height = logicaltemp.ActualHeight;
                            view.Intersect(newRect);

                            if (view.IsEmpty)
                            {
                                Selector.SetIsSelected(logicaltemp, false);
                            }
                            else
                            {
                                Selector.SetIsSelected(logicaltemp, true);
                            }
                        }
                    }
                    else if (m_adornedElement is ctdeControl.VirtualizingWrapPanel)
                    {
                        foreach (ListBoxItem logicaltemp in (m_adornedElement as ctdeControl.VirtualizingWrapPanel).Children)
                        {
                            Vector offset = VisualTreeHelper.GetOffset(logicaltemp);

                            Rect view = new Rect();
                            view.X = offset.X;
                            view.Y = offset.Y;
                            view.Width = logicaltemp.ActualWidth;
                            view.Height = logicaltemp.ActualHeight;
                            view.Intersect(newRect);

                            if (view.IsEmpty)
                            {
                                Selector.SetIsSelected(logicaltemp, false);
                            }
                            else
                            {
                                Selector.SetIsSelected(logicaltemp, true);
                            }
                        }
                    }

                    // The size is set here, and the position comes from Arrange with the stored
                    // Rect on the next layout pass.
                    m_Rectangle.Width = newRect.Size.Width;
                    m_Rectangle.Height = newRect.Size.Height;
                    
                    m_selectRect = newRect;

                    // Invalidating the layer's arrange is what triggers ArrangeOverride; a missing
                    // layer throws and the catch swallows it.
                    AdornerLayer theLayer = AdornerLayer.GetAdornerLayer(m_adornedElement);
                    theLayer.InvalidateArrange();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handled stops the mouse up from reaching the elements beneath. m_selectRect keeps its
        /// last value, but the hidden, zero-sized rectangle does not show it.
        /// </summary>
        private void EndSelection(object sender, MouseButtonEventArgs e)
        {
            // Releases any mouse capture this adorner holds, so later mouse events go back to the
            // elements under the pointer.
            ReleaseMouseCapture();
            Rectangle.Visibility = Visibility.Hidden;

            m_IsDragSelecting = false;
            m_Rectangle.Width = 0;
            m_Rectangle.Height = 0;
            e.Handled = true;
        }

        protected override Visual GetVisualChild(int index)
        {
            return Rectangle;
        }

        /// <summary>
        /// Turns two corner points into a Rect with positive width and height, whichever way the
        /// drag went.
        /// </summary>
        public static Rect standardlizeRect(Point startPoint, Point endPoint)
        {
            Rect newRect = new Rect();
            try
            {
                // The four branches cover strict inequalities on both axes; each takes the smaller
                // X and Y as the top-left corner.
                if (startPoint.X < endPoint.X && startPoint.Y < endPoint.Y)
                {
                    newRect.Location = startPoint;
                    newRect.Width = endPoint.X - startPoint.X;
                    newRect.Height = endPoint.Y - startPoint.Y;
                }
                else if (startPoint.X < endPoint.X && startPoint.Y > endPoint.Y)
                {
                    newRect.X = startPoint.X;
                    newRect.Y = endPoint.Y;
                    newRect.Width = endPoint.X - startPoint.X;
                    newRect.Height = startPoint.Y - endPoint.Y;
                }
                else if (startPoint.X > endPoint.X && startPoint.Y < endPoint.Y)
                {
                    newRect.X = endPoint.X;
                    newRect.Y = startPoint.Y;
                    newRect.Width = startPoint.X - endPoint.X;
                    newRect.Height = endPoint.Y - startPoint.Y;
                }
                else if (startPoint.X > endPoint.X && startPoint.Y > endPoint.Y)
                {
                    newRect.Location = endPoint;
                    newRect.Width = startPoint.X - endPoint.X;
                    newRect.Height = startPoint.Y - endPoint.Y;
                }
                else
                {
                    // Equal X or equal Y falls here, so start (10,10) and end (10,80) give a 0×0
                    // Rect at (10,10), not a line.
                    newRect = new Rect(startPoint.X, startPoint.Y, 0, 0);
                }
            }
            catch
            {
            }

            // Writes every result to the trace listeners, once per mouse move during a drag.
            System.Diagnostics.Trace.WriteLine("rect:" + newRect);

            return newRect;
        }
    }
}
