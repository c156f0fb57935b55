/*
 * Context menu that links a play action to the next menu opening through two static flags shared
 * by every instance. When a menu closes with IsPlayContextClickSign set and a handler attached, it
 * raises PlayContextMeunClickEvent and sets IsDisPlaySign, so the next menu that loads collapses
 * itself instead of showing. Any other close clears IsDisPlaySign.
 */
using System.Windows.Controls;
using System.Windows;

namespace Bravenia.UI.Base
{
    class ListviewContentMenu : ContextMenu
    {

        #region Member
        /// <summary>
        /// Static, so a value set through the property is seen by every menu; it is set from
        /// outside before a close to request the play event.
        /// </summary>
        static bool m_IsPlayContextClickSign = false;
        public event PlayContextMeunClickEventHandle PlayContextMeunClickEvent;
        static bool m_IsDisPlaySign = false;
        #endregion        




        #region Constructor
        public ListviewContentMenu()
            : base()
        {
            Loaded += new RoutedEventHandler(ListviewContentMenu_Loaded);
            Closed += new RoutedEventHandler(ListviewContentMenu_Closed);
        }
        #endregion

        #region set Method
        private void SetVisibilityPropertyEvent()
        {

        }
        private void ListviewContentMenu_Closed(object sender, RoutedEventArgs e)
        {
            if (m_IsPlayContextClickSign == true)
            {
                if (PlayContextMeunClickEvent != null)
                {
                    m_IsDisPlaySign = true;
                    m_IsPlayContextClickSign = false;
                    PlayContextMeunClickEvent(this, e);
                    // DoEvents processes pending Windows messages, including work queued by the
                    // handler, before the close handler returns.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            else
            {
                m_IsDisPlaySign = false;
            }
        }

        private void ListviewContentMenu_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_IsDisPlaySign == true)
            {
                this.Visibility = Visibility.Collapsed;
                System.Windows.Forms.Application.DoEvents();
            }

            // Cleared on every load so that a request left over from an earlier menu isn't carried
            // into this one.
            m_IsPlayContextClickSign = false;
        }
        #endregion

        #region get / set
        public static bool IsPlayContextClickSign
        {
            get
            {
                // This getter returns the current value of the flag without changing it.
                return m_IsPlayContextClickSign;
            }
            set
            {
                m_IsPlayContextClickSign = value;
            }
        }

        public static bool IsDisPlaySign
        {
            get
            {
                return m_IsDisPlaySign;
            }
            set
            {
                m_IsDisPlaySign = value;
            }
        }

        #endregion

    }
}
