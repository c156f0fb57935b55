/*
 * One page of MusicRandomPageList. It keeps the list it is given, so Count and enumeration follow
 * that list's items in their order.
 */
using System.Collections;
using System.Collections.Generic;

namespace PbControls
{
    internal class MusicRandomPage : IMusicRandomPage
    {
        private readonly List<object> m_Items;

        public MusicRandomPage(List<object> items)
        {
            m_Items = items;
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
