/*
 * Holds a list of TemplateInfo and a current index into it; the index is a plain uint stored apart
 * from the list, so replacing the list leaves it unchanged.
 */
using System.Collections.ObjectModel;

namespace Bravenia.Model
{
    /// <summary>
    /// The templates of the chosen category and the one chosen.
    /// </summary>
    public class TemplateCollection
    {
        private ObservableCollection<TemplateInfo> m_templateList = new ObservableCollection<TemplateInfo>();
        private uint m_currentTemplateIndex;

        public void AddItem(ObservableCollection<TemplateInfo> templateList)
        {
            // Swaps in the caller's collection by reference; nothing is appended or copied.
            m_templateList = templateList;
        }

        public ObservableCollection<TemplateInfo> GetTemplateCollection()
        {
            return m_templateList;
        }

        public void SetCurrentTemplateIndex(uint index)
        {
            m_currentTemplateIndex = index;
        }

        public uint GetCurrentTemplateIndex()
        {
            return m_currentTemplateIndex;
        }
    }
}
