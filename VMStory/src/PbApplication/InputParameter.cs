/*
 * Wraps a list of files as an ICommandLineParameter. CommandValue returns the list that was passed
 * in, not a copy.
 */
namespace PbApplication
{
    #region using

    using System.Collections;

    using PbCore;

    #endregion

#region ICommandLineParameter の実装

    public class InputParameter : ICommandLineParameter
    {
        public InputParameter(ArrayList fileList)
        {
            m_fileList = fileList;
        }

        public object CommandValue
        {
            get
            {
                return m_fileList;
            }
        }

        private ArrayList m_fileList;
    }

#endregion
}
