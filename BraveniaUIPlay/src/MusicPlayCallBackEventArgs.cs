namespace Bravenia.UI.Play
{
    /// <summary>
    /// MusicPlayCallBackEventArgs
    /// </summary>
    public class MusicPlayCallBackEventArgs
    {
        /// <summary>
        /// MessageID
        /// </summary>
        private uint m_msgid;

        /// <summary>
        /// param1
        /// </summary>
        private ulong m_param1;

        /// <summary>
        /// param2
        /// </summary>
        private ulong m_param2;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msgid">MessageID</param>
        /// <param name="param1">param1</param>
        /// <param name="param2">param2</param>
        public MusicPlayCallBackEventArgs(uint msgid, ulong param1, ulong param2)
        {
            // The message id and both parameters are set only here and exposed read-only, so an
            // instance never changes after construction.
            this.m_msgid = msgid;
            this.m_param1 = param1;
            this.m_param2 = param2;
        }

        /// <summary>
        /// MsgID
        /// </summary>
        public uint MsgID
        {
            get
            {
                return m_msgid;
            }
        }

        /// <summary>
        /// param1
        /// </summary>
        public ulong Param1
        {
            get
            {
                return m_param1;
            }
        }

        /// <summary>
        /// param2
        /// </summary>
        public ulong Param2
        {
            get
            {
                return m_param2;
            }
        }
    }
}
