// Stand-in for the player engine's power notification: which power event happened.
using System;

namespace Bravenia.Utility
{
    public class PowerManagerCallBackEventArgs : EventArgs
    {
        private readonly PowerCodes m_code;

        public PowerManagerCallBackEventArgs(PowerCodes code)
        {
            m_code = code;
        }

        public PowerCodes Code
        {
            get { return m_code; }
        }
    }
}
