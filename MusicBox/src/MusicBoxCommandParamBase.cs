namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Base of the command parameters, tagged with the command they belong to.
    /// </summary>
    public abstract class MusicBoxCommandParamBase
    {
        private MusicBoxCommandEnum m_option;

        protected MusicBoxCommandEnum OptionCore
        {
            get { return m_option; }
            set { m_option = value; }
        }

        public MusicBoxCommandEnum Option
        {
            get { return m_option; }
        }
    }
}
