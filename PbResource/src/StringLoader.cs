using System;
using System.Resources;

namespace PbResource
{
    /// <summary>
    /// Reads the program's UI strings from the file-based string table VMStory.resources in the
    /// StringTables folder beside the program.
    /// </summary>
    public class StringLoader
    {
        private const string RESOURCE_FILE_NAME = "VMStory";
        private const string RESOURCE_FILE_FOLDER = "StringTables";

        private static StringLoader m_GlobalStringLoader;

        private ResourceManager m_ResourceManager;

        public StringLoader()
        {
            m_ResourceManager = ResourceManager.CreateFileBasedResourceManager(RESOURCE_FILE_NAME, AppDomain.CurrentDomain.BaseDirectory + RESOURCE_FILE_FOLDER, null);
        }

        /// <summary>
        /// The one loader the whole program shares.
        /// </summary>
        public static StringLoader GlobalStringLoader
        {
            get
            {
                if (m_GlobalStringLoader == null)
                {
                    m_GlobalStringLoader = new StringLoader();
                }
                return m_GlobalStringLoader;
            }
        }

        public string GetString(string id)
        {
            return m_ResourceManager.GetString(id);
        }
    }
}
