/*
 * Holds one control's edge positions from the XML definition, its enabled flag, the root grid size
 * and an optional parent, and derives layout margins from them. With a parent, the left and top
 * margins are offsets from the parent's left and top edges, and the right and bottom margins are
 * distances to the parent's right and bottom edges. Without a parent, left and top are used as
 * they are, while right and bottom are measured from the root size. All values are set in the
 * constructor and only read afterwards.
 */
using System.Windows;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    internal class ControlInformation
    {
        /// <summary>
        /// Only the parent's raw XML edges are read, never its margins, so a margin depends on this
        /// control and its direct parent alone.
        /// </summary>
        private ControlInformation m_parent;
        private double m_xmlLeft;
        private double m_xmlTop;
        private double m_xmlRight;
        private double m_xmlBottom;
        private bool m_isEnable;

        /// <summary>
        /// This size is used only when there is no parent, to turn right and bottom edges into
        /// distances from the root's far sides.
        /// </summary>
        private Size m_rootSize;

        public ControlInformation(double left,double top, double right ,double bottom , bool isenable, Size root,ControlInformation parent)
        {
            m_xmlLeft = left; // XML定義
            m_xmlTop = top;
            m_xmlRight = right;
            m_xmlBottom = bottom;

            m_isEnable = isenable;
            m_parent = parent; //親コントロールの情報

            m_rootSize = root; // root grid Size  
            
        }

        public ControlInformation Parent
        {
            get
            {
                return m_parent;
            }
        }

        // Left 値取得
        public double MarginLeft
        {
            get
            {
                // Example: root 1920×1080 and edges 100, 50, 300, 150 give margins 100, 50, 1620
                // and 930. With a parent at 80, 40, 400, 200, the margins are 20, 10, 100 and 50.
                if(m_parent != null)
                {
                    // 親コントロールの情報を持っている場合, その情報からマージンを計算する。
                    return (m_xmlLeft - m_parent.XMLLeft);
                }
                return m_xmlLeft; // 親コントロールはルート要素
            }
        }

        public double XMLLeft
        {
            get
            {
                return m_xmlLeft;
            }
        }

        // Top 値を取得する
        public double MarginTop
        {
            get
            {
                if(m_parent != null)
                {
                    return (m_xmlTop - m_parent.XMLTop);
                }
                return m_xmlTop;
            }
        }
        public double XMLTop
        {
            get
            {
                return m_xmlTop;
            }
        }

        // Right値を取得            
        public double MarginRight
        {
            get
            {
                if(m_parent != null)
                {
                    // For the right side, the order is reversed: parent edge minus own edge gives
                    // the gap between the control and the parent's right side.
                    return (m_parent.XMLRight - m_xmlRight);
                }
                return (m_rootSize.Width - m_xmlRight);
            }
        }
        public double XMLRight
        {
            get
            {
                return m_xmlRight;
            }
        }
        
        // Bottom 値を取得
        public double MarginBottom
        {
            get
            {
                if(m_parent != null)
                {
                    return (m_parent.XMLBottom - m_xmlBottom);
                }
                return (m_rootSize.Height - m_xmlBottom);
            }
        }
        public double XMLBottom
        {
            get
            {
                return m_xmlBottom;
            }
        }

        // 幅を取得
        public double Width
        {
            // Width and Height come straight from the XML edges, so they do not depend on whether
            // there is a parent. The example edges give 200 by 100.
            get { return m_xmlRight - m_xmlLeft; }
        }

        public double Height
        {
            get { return m_xmlBottom - m_xmlTop; }
        }

        // Enable/Unable Vlaue
        public bool IsEnable
        {
            get
            {
                return m_isEnable;
            }
        }

        public Size RootSize
        {
            get
            {
                return m_rootSize;
            }
        }


    }
}
