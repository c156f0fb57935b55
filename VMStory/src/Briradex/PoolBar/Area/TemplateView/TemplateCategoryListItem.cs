/*
 * A list entry that pairs a template category's display name with its index; it can only be
 * created inside its own assembly and is read-only afterwards.
 */
namespace Briradex.PoolBar.Area.TemplateView
{
    /// <summary>
    /// テンプレート分類区分のリスト項目を表示するクラスです。
    /// </summary>
    public class TemplateCategoryListItem
    {
        private int   m_CategoryIndex;
        private string m_Name = string.Empty;

        internal TemplateCategoryListItem(string name, int categoryIndex)
        {
            m_Name = name;
            m_CategoryIndex = categoryIndex;
        }

        public string CategoryName
        {
            get { return m_Name; }
        }

        public int CategoryIndex
        {
            get { return m_CategoryIndex; }
        }

    }
}
