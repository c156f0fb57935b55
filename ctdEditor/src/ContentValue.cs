using System;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Content data.
    /// </summary>
    public class ContentValue
    {
        /// <summary>
        /// Content
        /// </summary>
        public MediaFileProperty Content
        {
            // Content starts as a fresh MediaFileProperty, so it is null only if null is assigned.
            get { return m_content; }
            set { m_content = value; }
        }
        /// <summary>
        /// Index
        /// </summary>
        public int Index
        {
            // Index defaults to 0.
            get { return m_index; }
            set { m_index = value; }
        }

        /// <summary>
        /// Content
        /// </summary>
        private MediaFileProperty m_content = new MediaFileProperty();

        /// <summary>
        /// Index
        /// </summary>
        private int m_index;
    }
}
