/*
 * Holds a title and a reason as two independent text values, each starting as an empty string.
 */
namespace Bravenia.UI.MessageDialog
{
    public class FileErrorMessage
    {
        private string m_Title = string.Empty;
        public string Title
        {
            get { return m_Title; }
            // Any value, null included, is stored as given with no checks.
            set { m_Title = value; }
        }

        private string m_Reason = string.Empty;
        public string Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }
    }

}
