/*
 * Stores a command's kind and its dispatcher parameter. Subclasses set the kind through
 * OptionCore, and Option returns it unless a subclass overrides Option, as DecideCommnad does.
 */
namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Base of the commands: each sets OptionCore in its constructor.
    /// </summary>
    public abstract class MusicBoxCommandBase : IMusicBoxCommand
    {
        private MusicBoxCommandEnum m_option;
        private IDispatcherParam m_param;

        protected MusicBoxCommandEnum OptionCore
        {
            get { return m_option; }
            set { m_option = value; }
        }

        public virtual MusicBoxCommandEnum Option
        {
            get { return m_option; }
        }

        public IDispatcherParam Param
        {
            get { return m_param; }
            set { m_param = value; }
        }
    }
}
