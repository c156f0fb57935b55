/*
 * Shows a brush-filled rectangle of a given size over an element during a drag and keeps the
 * rectangle under the pointer at the spot where it was grabbed. Callers set PointMouseDown to the
 * grab point and then call UpdateDragAdornerLocation as the mouse moves. That method subtracts the
 * grab point from the mouse position relative to the adorned element and stores the results as
 * offsets. Each offset change asks the parent AdornerLayer to update, which applies the offsets as
 * a translation after the base transform.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Bravenia.UI.Base {
    public class PlayListDragAdorner : Adorner {

        Rectangle child = null;
        double offsetLeft = 0;
        double offsetTop = 0;
        private UIElement m_AdornedElement;
        private Point m_PointMouseDown;


        /// <summary>
        /// Turning off hit testing on the rectangle keeps mouse events reaching the elements
        /// beneath it during the drag.
        /// </summary>
        public PlayListDragAdorner(UIElement adornedElement, Size size, Brush brush)
            : base(adornedElement) {
            Rectangle r = new Rectangle();
            r.Fill = brush;
            r.Width = size.Width;
            r.Height = size.Height;
            r.IsHitTestVisible = false;
            this.child = r;

            m_AdornedElement = adornedElement;
           
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform) {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(this.offsetLeft, this.offsetTop));
            return result;
        }

        public double OffsetLeft {
            get { return this.offsetLeft; }
            set {
                this.offsetLeft = value;
                UpdateLocation();
            }
        }

        /// <summary> Update the offset of the adorner. </summary>
        public void SetOffsets(double left, double top) {
            this.offsetLeft = left;
            this.offsetTop = top;
            UpdateLocation();
        }

        public double OffsetTop {
            get { return this.offsetTop; }
            set {
                this.offsetTop = value;
                UpdateLocation();
            }
        }

        protected override Size MeasureOverride(Size constraint) {
            this.child.Measure(constraint);
            return this.child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize) {
            this.child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// index is ignored because VisualChildrenCount reports exactly one child.
        /// </summary>
        protected override Visual GetVisualChild(int index) {
            return this.child;
        }

        protected override int VisualChildrenCount {
            get { return 1; }
        }

        /// <summary>
        /// Without a parent AdornerLayer, the offsets are stored but not redrawn.
        /// </summary>
        private void UpdateLocation() {
            AdornerLayer adornerLayer = this.Parent as AdornerLayer;
            if (adornerLayer != null)
                adornerLayer.Update(this.AdornedElement);
        }
        

        /// <summary>
        /// Exceptions here are not caught. With a grab point of (10,5) and a mouse at (110,45), the
        /// offsets become (100,40). If PointMouseDown was never set, it stays (0,0), so the
        /// rectangle's top-left corner follows the pointer.
        /// </summary>
        public void UpdateDragAdornerLocation() {
            if (m_AdornedElement != null) {
                Point dropPosition = MouseUtilities.GetMousePosition(m_AdornedElement);
                SetOffsets(dropPosition.X - m_PointMouseDown.X,
                           dropPosition.Y - m_PointMouseDown.Y);
            }
        }


        /// <summary>
        /// The property is write-only and should be set before the first UpdateDragAdornerLocation
        /// call.
        /// </summary>
        public Point PointMouseDown {
            set { m_PointMouseDown = value; }
        }
    }
}
