using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Pairs a WPF Page with a typeSet tag that says which settings section it shows. Both
    /// properties are plain get/set with no checks, so the page stays null and the tag stays Common
    /// until they are assigned.
    /// </summary>
    internal class DiscExportPage
    {
        /// <summary>
        /// Common is the first member, so it is the value an unassigned ShowType holds.
        /// </summary>
        public enum typeSet
        {
            Common,
            JavaMenu,
            PicMenu,
            DiscMade,
            SetHeight,
            SetAdvanced,
            Message
        }
        private System.Windows.Controls.Page m_page;
        private typeSet m_typeSet;
        public System.Windows.Controls.Page ShowPage
        {
            get { return m_page; }
            set { m_page = value; }
        }
        public typeSet ShowType
        {
            get { return m_typeSet; }
            set { m_typeSet = value; }
        }
    }
}
