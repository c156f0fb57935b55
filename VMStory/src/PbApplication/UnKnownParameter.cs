namespace PbApplication
{
    /// <summary>
    /// A command line parameter that is not recognized.
    /// </summary>
    public class UnKnownParameter : ICommandLineParameter
    {
        private object m_CommandValue;

        /// <summary>
        /// Keeps the raw value as given, with no checking. Null is accepted.
        /// </summary>
        public UnKnownParameter(object commandValue)
        {
            m_CommandValue = commandValue;
        }

        public object CommandValue
        {
            get
            {
                return m_CommandValue;
            }
        }
    }
}
