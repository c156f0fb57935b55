/*
 * Draws a brush-filled square over an element as an adorner and shifts it by a left/top offset.
 * The offsets become a translation in GetDesiredTransform. Each change to them calls
 * UpdateLocation, which asks the parent AdornerLayer to update the adorned element so the
 * transform is applied again. UpdateDragAdornerLocation reads the mouse position relative to the
 * adorned element and sets the offsets from it, so the square follows the pointer.
 */
using System;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Bravenia.UI.Base {
    public class DragAdorner : Adorner {

        private const int DEFAULTDPI = 96;

        Rectangle child = null;
        double offsetLeft = 0;
        double offsetTop = 0;
        private UIElement m_AdornedElement;
        private double dragAdornerOpacity = 0.7;

        /// <summary>
        /// rectValue sets both width and height, so the rectangle is always square; turning off hit
        /// testing lets mouse input pass through to elements under it.
        /// </summary>
        public DragAdorner(UIElement adornedElement, Brush brush, double rectValue)
            : base(adornedElement) {
            Rectangle r = new Rectangle();
            r.Fill = brush;
            r.Width = rectValue;
            r.Height = rectValue;
            r.IsHitTestVisible = false;
            this.child = r;

            m_AdornedElement = adornedElement;
           
        }

        /// <summary>
        /// The translation is added after the base transform, so the offsets move the square from
        /// where the layer would otherwise place it.
        /// </summary>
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

        /// <summary>
        /// The adorner takes the child's desired size, so it is as big as the square allows within
        /// the constraint.
        /// </summary>
        protected override Size MeasureOverride(Size constraint) {
            this.child.Measure(constraint);
            return this.child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize) {
            this.child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// index is ignored, which holds only because VisualChildrenCount reports a single child.
        /// </summary>
        protected override Visual GetVisualChild(int index) {
            return this.child;
        }

        protected override int VisualChildrenCount {
            get { return 1; }
        }

        /// <summary>
        /// Parent is null until the adorner is in a layer; offsets set before then are stored but
        /// nothing is redrawn.
        /// </summary>
        private void UpdateLocation() {

            AdornerLayer adornerLayer = this.Parent as AdornerLayer;
            if (adornerLayer != null)
                adornerLayer.Update(this.AdornedElement);
        }

        public double DragAdornerOpacity {
            get { return dragAdornerOpacity; }
            set {
                // Both bounds are accepted: 0.0 and 1.0 pass, while 1.5 or -0.1 throw.
                if (value < 0.0 || value > 1.0) {
                    throw new ArgumentOutOfRangeException("DragAdornerOpacity", value,
                        "Must be between 0 and 1.");
                }
                dragAdornerOpacity = value;
            }
        }

        /// <summary>
        /// Any exception from reading the mouse or setting offsets is swallowed, and the square
        /// stays where it was; a mouse at (100,100) gives offsets (38,20).
        /// </summary>
        public void UpdateDragAdornerLocation() {
            try {
                Point dropPosition = MouseUtilities.GetMousePosition(m_AdornedElement);
                SetOffsets(dropPosition.X - 62,
                           dropPosition.Y - 80);
            } catch (Exception) {
            }
        }
    }
}
