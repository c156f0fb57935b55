using System;
using System.Collections;
using System.Collections.Generic;

namespace PbControls
{
    /// <summary>
    /// The tracks of a channel cut into pages of a fixed size, in their order (the last page
    /// holds the rest). RandomNextPage moves to a page chosen at random, never the current one
    /// when there is another.
    /// </summary>
    public class MusicRandomPageList
    {
        private static readonly Random s_Random = new Random();

        private readonly List<IMusicRandomPage> m_Pages = new List<IMusicRandomPage>();
        private int m_CurrentIndex = -1;

        public MusicRandomPageList(IEnumerable musicCollection, int pageSize)
        {
            if (pageSize <= 0)
            {
                throw new ArgumentOutOfRangeException("pageSize");
            }
            List<object> page = new List<object>();
            if (musicCollection != null)
            {
                foreach (object music in musicCollection)
                {
                    page.Add(music);
                    if (page.Count == pageSize)
                    {
                        m_Pages.Add(new MusicRandomPage(page));
                        page = new List<object>();
                    }
                }
            }
            if (page.Count > 0)
            {
                m_Pages.Add(new MusicRandomPage(page));
            }
        }

        public int PageCount
        {
            get { return m_Pages.Count; }
        }

        /// <summary>The current page; null before the first RandomNextPage or when there are no tracks.</summary>
        public IMusicRandomPage CurrentPage
        {
            get { return m_CurrentIndex < 0 ? null : m_Pages[m_CurrentIndex]; }
        }

        public void RandomNextPage()
        {
            if (m_Pages.Count == 0)
            {
                return;
            }
            if (m_Pages.Count == 1)
            {
                m_CurrentIndex = 0;
                return;
            }
            int next;
            lock (s_Random)
            {
                do
                {
                    next = s_Random.Next(m_Pages.Count);
                }
                while (next == m_CurrentIndex);
            }
            m_CurrentIndex = next;
        }
    }
}
