/*
 * Connects a disc-title or title text box's SizeChanged event to the TBoxSizeChangedOpt handler of
 * its command processor. Each constructor stores the text box and registers the operation with it
 * through AddControlOperation, and AttachEvent and DetachEvent add and remove the handler.
 */
using System.Windows.Controls;
using System.Windows;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    internal class DiscTitleTextBoxSizeChangedOpt : IControlOperation
    {
        #region private fields
        /// <summary>
        /// 事件拥有者
        /// </summary>
        private LayoutDiscTitleTextBox m_EventOwner;
        #endregion

        #region contructor
        public DiscTitleTextBoxSizeChangedOpt(LayoutDiscTitleTextBox owner)
        {
            this.m_EventOwner = owner;
            this.m_EventOwner.AddControlOperation(this);
        }
        #endregion

        #region implement IEventOperation
        public void AttachEvent()
        {
            // CommandProcesser is cast to the disc-title processor type; a processor of another
            // type throws InvalidCastException here.
            this.m_EventOwner.SizeChanged += new SizeChangedEventHandler(((DiscTitleEditCommandProcesser)this.m_EventOwner.CommandProcesser).TBoxSizeChangedOpt);
        }

        public void  DetachEvent()
        {
            // Removal works with a fresh delegate because delegates over the same target object
            // and method compare equal, so CommandProcesser must return the same object it
            // returned at attach time.
            this.m_EventOwner.SizeChanged -= new SizeChangedEventHandler(((DiscTitleEditCommandProcesser)this.m_EventOwner.CommandProcesser).TBoxSizeChangedOpt);
        }

        public Control EventOwner
        {
            get { return m_EventOwner;}
        }
        #endregion 
    }

    internal class TitleTextBoxSizeChangedOpt : IControlOperation
    {

        #region private fields
        /// <summary>
        /// 事件拥有者
        /// </summary>
        private LayoutTitleTextBox m_EventOwner;
        #endregion

        #region contructor
        public TitleTextBoxSizeChangedOpt(LayoutTitleTextBox owner)
        {
            this.m_EventOwner = owner;
            this.m_EventOwner.AddControlOperation(this);
        }
        #endregion

        #region implement IEventOperation
        public void AttachEvent()
        {
            // Same pattern as the disc-title version, cast to the title processor type.
            this.m_EventOwner.SizeChanged += new SizeChangedEventHandler(((TitleEditCommandProcesser)this.m_EventOwner.CommandProcesser).TBoxSizeChangedOpt);
        }

        public void DetachEvent()
        {
            this.m_EventOwner.SizeChanged -= new SizeChangedEventHandler(((TitleEditCommandProcesser)this.m_EventOwner.CommandProcesser).TBoxSizeChangedOpt);
        }

        public Control EventOwner
        {
            get { return m_EventOwner; }
        }
        #endregion 
    }
}
