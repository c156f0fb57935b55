using System;
using System.Windows.Controls;

namespace PbControls
{
    /// <summary>A drag held near the left or right edge of a list, with the list's scroll viewer to scroll by.</summary>
    public class DragOutLineEventArgs : EventArgs
    {
        private readonly OutLineType m_OutLineType;
        private readonly ScrollViewer m_InnerSrcoll;

        public DragOutLineEventArgs(OutLineType outLineType, ScrollViewer innerScroll)
        {
            m_OutLineType = outLineType;
            m_InnerSrcoll = innerScroll;
        }

        public OutLineType OutLineType
        {
            get { return m_OutLineType; }
        }

        public ScrollViewer InnerSrcoll
        {
            get { return m_InnerSrcoll; }
        }
    }
}
