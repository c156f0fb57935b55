/*
 * Lays out item containers in a grid of square cells of ChildSize, filled left to right and then
 * row by row, and creates containers only for the rows that the vertical offset and the viewport
 * cover. MeasureOverride refreshes the extent and viewport, works out the visible index range,
 * generates and measures containers for it, and then drops those outside it. ArrangeOverride
 * places each realized child in its cell and reports it through ArrangePanelChildHappened.
 * Scrolling is vertical only: SetVerticalOffset clamps the offset, shifts the whole panel through
 * a TranslateTransform and invalidates measure so that the realized range follows it. _extent,
 * _viewport and _offset are shared by layout and the IScrollInfo members.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// A wrap panel for item lists that creates containers only for the rows in view and scrolls
    /// by itself. It tells its owner when a container is placed (ArrangePanelChildHappened) and when
    /// one leaves the view and is cleaned up (CleanUpPanelChildHappened), so that the owner can keep
    /// thumbnails only for visible items.
    /// </summary>
    public class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
    {
        /// <summary>
        /// Defaults to 120; AffectsMeasure and AffectsArrange make a change recompute columns, rows
        /// and the realized range.
        /// </summary>
        public static readonly DependencyProperty ChildSizeProperty =
            DependencyProperty.Register("ChildSize", typeof(double), typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Children are arranged at unscrolled grid positions (row * ChildSize), so translating the
        /// panel by the negative offset is what brings the scrolled rows into view.
        /// </summary>
        private TranslateTransform _trans = new TranslateTransform();
        /// <summary>
        /// The whole grid: columns * ChildSize wide by rows * ChildSize high.
        /// </summary>
        private Size _extent = new Size(0, 0);
        private Size _viewport = new Size(0, 0);
        /// <summary>
        /// Only Y is ever set; X stays 0 because horizontal scrolling does nothing.
        /// </summary>
        private Point _offset;

        public event CleanUpPanelChildEventHandler CleanUpPanelChildHappened;
        public event ArrangePanelChildEventHandler ArrangePanelChildHappened;

        public VirtualizingWrapPanel()
        {
            // The transform is installed once here; SetVerticalOffset only changes its Y
            // afterwards.
            this.RenderTransform = _trans;
        }

        public double ChildSize
        {
            get { return (double)GetValue(ChildSizeProperty); }
            set { SetValue(ChildSizeProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Must come first, because GetVisibleRange reads the _extent and _viewport stored
            // here.
            UpdateScrollInfo(availableSize);

            int firstVisibleItemIndex, lastVisibleItemIndex;
            GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);

            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            // With no items, or a zero-height viewport at offset 0, the last index falls below the
            // first and nothing is generated.
            if (generator != null && lastVisibleItemIndex >= firstVisibleItemIndex)
            {
                GeneratorPosition startPos = generator.GeneratorPositionFromIndex(firstVisibleItemIndex);
                // Offset 0 means the item already has a realized child at startPos.Index;
                // otherwise the new child goes just after that one (Index -1, Offset 1 with
                // nothing realized gives 0).
                int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;

                // Passing true makes already realized containers come back too, so they are
                // remeasured rather than skipped.
                using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
                {
                    for (int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex)
                    {
                        bool newlyRealized;
                        UIElement child = generator.GenerateNext(out newlyRealized) as UIElement;
                        if (child == null)
                        {
                            break;
                        }
                        // Only new containers are inserted, at childIndex, so that children stay
                        // in item order; ArrangeOverride and CleanUpItems rely on that order when
                        // they map child i through GeneratorPosition(i, 0).
                        if (newlyRealized)
                        {
                            if (childIndex >= children.Count)
                            {
                                base.AddInternalChild(child);
                            }
                            else
                            {
                                base.InsertInternalChild(childIndex, child);
                            }
                            // Prepared only after being added to the children.
                            generator.PrepareItemContainer(child);
                        }
                        // Every child gets the same square cell, whatever size it would like.
                        child.Measure(new Size(ChildSize, ChildSize));
                    }
                }
            }

            // Runs after generation, so children realized for the new range are kept and only
            // those outside it are dropped.
            CleanUpItems(firstVisibleItemIndex, lastVisibleItemIndex);

            // In unbounded space the panel asks for the whole grid; otherwise it takes all the
            // space offered.
            if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
            {
                return _extent;
            }
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            UpdateScrollInfo(finalSize);

            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                // Maps the i-th realized child back to its item index, which sets its cell even
                // when earlier items have no containers.
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                Rect rect = GetChildRect(itemIndex, finalSize);
                child.Arrange(rect);

                ArrangePanelChildEventHandler handler = ArrangePanelChildHappened;
                Control control = child as Control;
                if (handler != null && control != null)
                {
                    // X and Y are unscrolled panel coordinates, before the TranslateTransform is
                    // applied.
                    handler(control, itemIndex, rect.X, rect.Y, ChildSize);
                }
            }
            return finalSize;
        }

        private void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            if (generator == null)
            {
                return;
            }

            // Goes backwards so that removing a child does not shift the indices still to be
            // visited.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                    CleanUpPanelChildEventHandler handler = CleanUpPanelChildHappened;
                    Control control = children[i] as Control;
                    if (handler != null && control != null)
                    {
                        // Raised before removal, while the container is still a child of the
                        // panel.
                        handler(control, itemIndex);
                    }
                    // The generator and the children are both trimmed so that they stay in step.
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// For Remove, Replace and Move, the containers at the given position are taken out of the
        /// children; other actions leave the children as they are until the next measure.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        private int ItemCount
        {
            get
            {
                ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
                // Gives 0 when the panel has no owning ItemsControl or that owner has no items.
                return itemsControl == null ? 0 : itemsControl.HasItems ? itemsControl.Items.Count : 0;
            }
        }

        /// <summary>
        /// Never returns 0, so the division and modulo that use its result stay defined. For
        /// example, width 500 with ChildSize 120 gives floor(4.17) = 4 per row, while an infinite
        /// width or a non-positive ChildSize puts every item on a single row.
        /// </summary>
        private int ChildrenPerRow(Size availableSize)
        {
            if (double.IsInfinity(availableSize.Width) || ChildSize <= 0)
            {
                return Math.Max(1, this.ItemCount);
            }
            return Math.Max(1, (int)Math.Floor(availableSize.Width / ChildSize));
        }

        private void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            int childrenPerRow = ChildrenPerRow(_extent);
            // Example: ChildSize 120, 4 per row, offset 250 and viewport height 300 give first =
            // floor(2.08) * 4 = 8 and last = ceil(4.58) * 4 - 1 = 19, so rows 2 to 4 are realized,
            // including the partly shown ones.
            firstVisibleItemIndex = (int)Math.Floor(_offset.Y / ChildSize) * childrenPerRow;
            lastVisibleItemIndex = (int)Math.Ceiling((_offset.Y + _viewport.Height) / ChildSize) * childrenPerRow - 1;

            int itemCount = this.ItemCount;
            if (lastVisibleItemIndex >= itemCount)
            {
                lastVisibleItemIndex = itemCount - 1;
            }
        }

        private Rect GetChildRect(int itemIndex, Size finalSize)
        {
            int childrenPerRow = ChildrenPerRow(finalSize);
            // Example: item 9 with 4 per row lands in row 2, column 1, giving the rect (120, 240,
            // 120, 120).
            int row = itemIndex / childrenPerRow;
            int column = itemIndex % childrenPerRow;
            return new Rect(column * ChildSize, row * ChildSize, ChildSize, ChildSize);
        }

        private void UpdateScrollInfo(Size availableSize)
        {
            int childrenPerRow = ChildrenPerRow(availableSize);
            // Example: 10 items at 4 per row give ceil(2.5) = 3 rows, so the extent is 480 by 360.
            int rows = (int)Math.Ceiling((double)this.ItemCount / childrenPerRow);
            Size extent = new Size(childrenPerRow * ChildSize, ChildSize * rows);

            // The ScrollOwner is told only when a value actually changes, so that it re-reads
            // extent and viewport.
            if (extent != _extent)
            {
                _extent = extent;
                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }
            if (availableSize != _viewport)
            {
                _viewport = availableSize;
                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }
        }

        #region IScrollInfo

        /// <summary>
        /// Neither CanHorizontallyScroll nor CanVerticallyScroll is read by the panel.
        /// </summary>
        public ScrollViewer ScrollOwner { get; set; }
        public bool CanHorizontallyScroll { get; set; }
        public bool CanVerticallyScroll { get; set; }
        public double HorizontalOffset { get { return _offset.X; } }
        public double VerticalOffset { get { return _offset.Y; } }
        public double ExtentHeight { get { return _extent.Height; } }
        public double ExtentWidth { get { return _extent.Width; } }
        public double ViewportHeight { get { return _viewport.Height; } }
        public double ViewportWidth { get { return _viewport.Width; } }

        /// <summary>
        /// Line and wheel steps move 10 units and page steps move one viewport height; all of them
        /// go through SetVerticalOffset's clamping.
        /// </summary>
        public void LineUp() { SetVerticalOffset(this.VerticalOffset - 10); }
        public void LineDown() { SetVerticalOffset(this.VerticalOffset + 10); }
        public void PageUp() { SetVerticalOffset(this.VerticalOffset - _viewport.Height); }
        public void PageDown() { SetVerticalOffset(this.VerticalOffset + _viewport.Height); }
        public void MouseWheelUp() { SetVerticalOffset(this.VerticalOffset - 10); }
        public void MouseWheelDown() { SetVerticalOffset(this.VerticalOffset + 10); }
        /// <summary>
        /// The horizontal members do nothing, so the horizontal offset stays 0.
        /// </summary>
        public void LineLeft() { }
        public void LineRight() { }
        public void PageLeft() { }
        public void PageRight() { }
        public void MouseWheelLeft() { }
        public void MouseWheelRight() { }
        public void SetHorizontalOffset(double offset) { }

        /// <summary>
        /// Returns the rectangle as given and leaves the offset unchanged.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return rectangle;
        }

        public void SetVerticalOffset(double offset)
        {
            // Example: extent 360 and viewport 300 turn a request of 100 into 60; a negative
            // request, or a viewport at least as tall as the extent, gives 0.
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else if (offset + _viewport.Height >= _extent.Height)
            {
                offset = _extent.Height - _viewport.Height;
            }

            _offset.Y = offset;
            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }
            // Negative, so the content moves up as the offset grows.
            _trans.Y = -offset;
            // Re-measuring recomputes the visible range for the new offset, realizing and cleaning
            // up containers.
            InvalidateMeasure();
        }

        #endregion
    }
}
