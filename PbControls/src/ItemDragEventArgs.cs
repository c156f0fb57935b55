using System.Windows;

namespace PbControls
{
    /// <summary>A drop onto one item; OriginalSource is the item, DragEventArgs the drop itself.</summary>
    public class ItemDragEventArgs : RoutedEventArgs
    {
        private readonly DragEventArgs m_DragEventArgs;

        public ItemDragEventArgs(object item, DragEventArgs dragEventArgs)
            : base(null, item)
        {
            m_DragEventArgs = dragEventArgs;
        }

        public DragEventArgs DragEventArgs
        {
            get { return m_DragEventArgs; }
        }
    }
}
