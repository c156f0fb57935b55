/*
 * Wraps one material file path as a command-line parameter and returns it unchanged, typed as
 * object, through CommandValue.
 */
using System;

namespace PbApplication
{
    public class MaterialParameter : ICommandLineParameter
    {
        private string m_MaterialFile = String.Empty;

        public MaterialParameter(string materialFile)
        {
            m_MaterialFile = materialFile;
        }

        #region ICommandLineParameter 成员

        public object CommandValue
        {
            get { return m_MaterialFile; }
        }

        #endregion
    }
}
