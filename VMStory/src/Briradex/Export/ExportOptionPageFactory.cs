/*
 * Lazily creates one settings page per export option type and keeps it in a static table. Later
 * calls for the same type return that same instance until ReleaseResources empties the table. A
 * type with no matching case gives null, is never stored, and so goes through the switch again on
 * every call.
 */
using System.Collections;

namespace Briradex.Export
{
    public class ExportOptionPageFactory
    {
        static Hashtable m_ExportOptionPageTable = new Hashtable();

        /// <summary>
        /// GetExportOptionPage; 
        /// </summary>
        /// <returns>IExportOptionPage</returns>
        public static IExportOptionPage GetExportOptionPage(ExportOptionType exportOptionType)
        {
            // A Hashtable indexer returns null for a missing key instead of throwing, which is
            // what sends a first request into the switch below.
            IExportOptionPage exportOptionPage = (IExportOptionPage)m_ExportOptionPageTable[exportOptionType];

            if (null == exportOptionPage)
            {
                switch (exportOptionType)
                {
                    case ExportOptionType.EotExportFile:
                        exportOptionPage = new FileExportSettingPage();
                        break;

                    case ExportOptionType.EotWebUpload:
                        exportOptionPage = new WebUploadSettingPage();
                        break;

                    case ExportOptionType.EotExportToDisc:
                        exportOptionPage = new WriteToDiscSettingPage();
                        break;

                    default:
                        exportOptionPage = null;
                        break;
                }

                if (null != exportOptionPage)
                {
                    m_ExportOptionPageTable[exportOptionType] = exportOptionPage;
                }
            }

            return exportOptionPage;
        }

        public static void ReleaseResources()
        {
            // After clearing, the next request for any type builds a new page.
            m_ExportOptionPageTable.Clear();
        }

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private ExportOptionPageFactory()
        {
        }
    }
}
