/*
 * Holds a title and a reason text for a file error; both start as empty strings and accept any
 * value, null included.
 */
namespace Bravenia.UI.ResourceLoad
{
    public class FileErrorMessage
    {
        private string m_Title = string.Empty;
        private string m_Reason = string.Empty;

        public string Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }
    }
}
