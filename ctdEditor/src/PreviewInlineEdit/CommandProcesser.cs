/*
 * Base for inline-edit command handlers: the constructor keeps the command information in a
 * protected field for subclasses, and Process is an empty virtual hook that they override.
 */
using System.Windows;
using System.Windows.Controls;
using Bravenia.UI.ctdeControl;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class CommandProcesser
    {
        public CommandProcesser(CommandInformation cmdInfo)
        {
            m_commandInformation = cmdInfo;
        }

        public virtual void Process()
        {

        }

        #region Data Member
        protected CommandInformation m_commandInformation = null;
        #endregion
    }

}
