/*
 * Keeps the category list and the chosen index side by side, and nothing ties the index to the
 * list, so callers must keep the two in step.
 */
using System.Collections.ObjectModel;

namespace Bravenia.Model
{
    /// <summary>
    /// The template categories shown to the user and the one chosen.
    /// </summary>
    public class CategoryCollection
    {
        private ObservableCollection<CategoryInfo> m_categoryList = new ObservableCollection<CategoryInfo>();
        private uint m_currentCategoryIndex;

        /// <summary>
        /// Replaces the list rather than appending to it, and keeps the caller's own collection
        /// object instead of a copy.
        /// </summary>
        public void AddItem(ObservableCollection<CategoryInfo> categoryList)
        {
            m_categoryList = categoryList;
        }

        public ObservableCollection<CategoryInfo> GetCategoryCollection()
        {
            return m_categoryList;
        }

        public void SetCurrentCategoryIndex(uint index)
        {
            m_currentCategoryIndex = index;
        }

        public uint GetCurrentCategoryIndex()
        {
            return m_currentCategoryIndex;
        }
    }
}
