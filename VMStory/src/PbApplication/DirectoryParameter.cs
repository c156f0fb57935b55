/*
 * Wraps a material list as a command-line parameter; CommandValue returns the same ArrayList
 * reference given to the constructor.
 */
using PbApplication;

namespace PbApplication
{
    public class DirectoryParameter : ICommandLineParameter
    {
        public DirectoryParameter(System.Collections.ArrayList materialList)
        {
            this.m_MaterialList = materialList;
        }

        public object CommandValue
        {
            get
            {
                return m_MaterialList;
            }
        }

        private System.Collections.ArrayList m_MaterialList;
    }
}
