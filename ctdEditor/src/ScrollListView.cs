/*
 * TreeView that restores its horizontal scroll position after scrolls the user did not cause. It
 * subscribes to ScrollChanged in EndInit and keeps the ScrollViewer that first raises the event.
 * Whenever the event fires with the mouse over that viewer, it records the horizontal offset. When
 * the static TreeviewIsUpdateScrollSign is set and the mouse is elsewhere, it scrolls back to the
 * recorded offset once and clears the sign.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base
{
    public class ScrollListView:TreeView
    {
        /// <summary>
        /// Static, so one sign serves every ScrollListView; the first tree to handle a scroll
        /// change with the mouse away from its viewer consumes it.
        /// </summary>
        private static bool m_IsUpdateScrollSign;

       

        private ScrollViewer m_TreeviewScrollViewer;

        private double m_LastHorizontalOffset;

        public ScrollListView()
        {

        }

        public override void EndInit()
        {
            // Registered in EndInit, so only instances that go through BeginInit/EndInit, such as
            // those built from XAML, get the handler.
            this.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnTreeviewScrollChanged));

            base.EndInit();
        }


        protected virtual void OnTreeviewScrollChanged(Object sender, ScrollChangedEventArgs e)
        {
            if (m_TreeviewScrollViewer == null)
            {
                // ScrollChanged bubbles, so the first viewer to raise it is cached, and later
                // events from other viewers act on this cached one.
                m_TreeviewScrollViewer = e.OriginalSource as ScrollViewer;
            }

            if (m_TreeviewScrollViewer != null)
            {
                if (!m_TreeviewScrollViewer.IsMouseOver)
                {
                    if (m_IsUpdateScrollSign)
                    {
                        // Clearing the sign before this scroll's own ScrollChanged arrives makes
                        // the restore happen once instead of looping.
                        this.m_TreeviewScrollViewer.ScrollToHorizontalOffset(m_LastHorizontalOffset);
                        m_IsUpdateScrollSign= false;
                        return;
                    }
                }
                else
                {
                    //由于鼠标滚轮滚动导致的滚动后就不进行滚动条偏移还原
                    m_IsUpdateScrollSign = false;
                    // Offsets are recorded only while the mouse is over the viewer, so the value
                    // restored is the last one the user scrolled to.
                    m_LastHorizontalOffset = e.HorizontalOffset;
                }
            }

          
        }

        #region   公共属性

        public static Boolean TreeviewIsUpdateScrollSign
        {
            get
            {
                return m_IsUpdateScrollSign;
            }
            set
            {
                m_IsUpdateScrollSign = value;
            }
        }


        /// <summary>
        /// Gets the Tree View's ScrollViewer.
        /// </summary>
        public ScrollViewer TreeviewScrollViewer
        {
            get
            {
                return m_TreeviewScrollViewer;
            }
            set
            {
                m_TreeviewScrollViewer =value;
            }
        }

        #endregion
    }
}
