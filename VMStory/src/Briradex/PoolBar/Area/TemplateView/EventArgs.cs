/*
 * Event argument types for the template view areas: one carries the selected category index, the
 * other the bottom area's mute flag, a changed flag and a new value. Plain properties with no
 * checks.
 */
using System;

namespace Briradex.PoolBar.Area.TemplateView
{		
    #region TemplateCategoryAreaEventArgs
    public class TemplateCategoryAreaEventArgs : EventArgs
    {
        private int m_selectedCategoryIndex;

        public int SelectedCategoryIndex
        {
            get { return m_selectedCategoryIndex; }
            set { m_selectedCategoryIndex = value; }
        }
    }
    #endregion
		
    #region BottomAreaEventArgs
    public class BottomAreaEventArgs : EventArgs
    {
        private bool m_IsMute = false;
        private bool m_IsValueChanged = false;
        /// <summary>
        /// The value starts at 50 when the sender does not set it.
        /// </summary>
        private double m_NewValue = 50;
        public BottomAreaEventArgs() : base()
        {
        }

        public bool IsMute 
        {
            get {return m_IsMute;}
            set {m_IsMute = value;}
        }

        public double NewValue
        {
            get {return m_NewValue;}
            set {m_NewValue = value;}
        }

        public bool IsValueChanged 
        {
            get {return m_IsValueChanged;}
            set {m_IsValueChanged = value;}
        }
    }
    #endregion
}
