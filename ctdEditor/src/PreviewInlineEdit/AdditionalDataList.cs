/*
 * Ties inline-edit controls to their command handling: each class registers itself with its owner
 * control on construction, and hooks one event when AttachEvent is called. The two text box
 * classes forward KeyDown to the key handler of the command processor the owner holds. The button
 * class builds a processor on each double-click and runs it. DetachEvent undoes the hook, so
 * callers should pair it with AttachEvent.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Media3D;


using Bravenia.UI.ResourceLoad;


namespace Bravenia.UI.Base.PreviewInlineEdit
{
    internal class DiscTitleTextBoxKeyDownOpt : IControlOperation
    {
        private LayoutDiscTitleTextBox m_EventOwner;

        /// <summary>
        /// Registering here means the owner holds a reference to this operation. Presumably the
        /// owner uses it to call AttachEvent and DetachEvent, but that is not shown.
        /// </summary>
        public DiscTitleTextBoxKeyDownOpt(LayoutDiscTitleTextBox owner)
        {
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        public void AttachEvent()
        {
            // The owner's CommandProcesser must be a DiscTitleEditCommandProcesser or the cast
            // throws InvalidCastException.
            m_EventOwner.KeyDown += new System.Windows.Input.KeyEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxKeyDownOpt);
        }

        public void DetachEvent()
        {
            // Removal matches delegates by target and method, so it only unhooks if
            // CommandProcesser is the same instance that was attached.
            m_EventOwner.KeyDown -= new System.Windows.Input.KeyEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxKeyDownOpt);
        }

        public System.Windows.Controls.Control EventOwner
        {
            get { return m_EventOwner; }
        }

        #endregion
    }

    internal class TitleTextBoxKeyDownOpt : IControlOperation
    {
        private LayoutTitleTextBox m_EventOwner;

        public TitleTextBoxKeyDownOpt(LayoutTitleTextBox owner)
        {
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        public void AttachEvent()
        {
            // The owner's CommandProcesser must be a TitleEditCommandProcesser, or the cast
            // throws.
            m_EventOwner.KeyDown += new System.Windows.Input.KeyEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxKeyDownOpt);
        }

        public void DetachEvent()
        {
            // As with attach, this unhooks only while the owner still holds the processor instance
            // used when attaching.
            m_EventOwner.KeyDown -= new System.Windows.Input.KeyEventHandler(((TitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxKeyDownOpt);
        }

        public System.Windows.Controls.Control EventOwner
        {
            get { return m_EventOwner; }
        }

        #endregion
    }

    internal class ButtonMouseDoubleClickOpt : IControlOperation
    {
        private LayoutButton m_EventOwner;
        /// <summary>
        /// Replaced on every double-click, so it only keeps the most recent processor.
        /// </summary>
        private CommandProcesser m_commandProcesser;

        public ButtonMouseDoubleClickOpt(LayoutButton owner)
        {
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
        }

        #region IControlOperation メンバ

        public void AttachEvent()
        {
            // Each call adds another subscription, so attaching twice runs the command twice per
            // double-click.
            m_EventOwner.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(m_EventOwner_MouseDoubleClick);
        }

        void m_EventOwner_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only PlayCommand gets a PlayCommandProcesser. Every other type, listed or not, falls
            // through to the base CommandProcesser.
            switch (m_EventOwner.CommandInformation.OperationInfo.CommandType)
            {
                case OperationType.PlayCommand:
                    m_commandProcesser = new PlayCommandProcesser(m_EventOwner.CommandInformation);
                    break;
                case OperationType.TitleEditCommand:
                case OperationType.ThumbnailEditCommand:
                case OperationType.TransitCOmmand:
                default:
                    m_commandProcesser = new CommandProcesser(m_EventOwner.CommandInformation);
                    break;
            }
            m_commandProcesser.Process();
        }

        public void DetachEvent()
        {
            // Removes the handler because a delegate to the same instance method on this object
            // compares equal.
            m_EventOwner.MouseDoubleClick -= new System.Windows.Input.MouseButtonEventHandler(m_EventOwner_MouseDoubleClick);
        }

        public System.Windows.Controls.Control EventOwner
        {
            get { return m_EventOwner; }
        }

        #endregion

    }
}
