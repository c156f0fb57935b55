using System;
using System.IO;
using ASProxy;

namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// The disc exporter over the authoring server. CreateAuthoringServer2 starts the server (a
    /// second call while it runs keeps the running one); Destroy shuts it down. The server reads its
    /// template catalogue from AuthoringServer.xml beside the program.
    /// </summary>
    public class DiscExport : IDiscExport
    {
        private const string CATALOG_FILE = "AuthoringServer.xml";

        private AuthoringServerProxy m_authoringServer;
        private LangType m_langType = LangType.LANG_EN;

        public bool CreateAuthoringServer2(LangType langType)
        {
            m_langType = langType;
            if (m_authoringServer == null)
            {
                m_authoringServer = new AuthoringServerProxy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CATALOG_FILE));
            }
            return true;
        }

        public AuthoringServerResult CheckAuthoringServerStatus()
        {
            uint usableThemes = 0;
            if (m_authoringServer == null)
            {
                return AuthoringServerResult.ASR_ERR_NOT_ENOUGH_MEMORY;
            }
            return m_authoringServer.GetUsableThemes(ref usableThemes);
        }

        public IAuthoringServerProxy GetAuthoringServerInterface()
        {
            return m_authoringServer;
        }

        public void Destroy()
        {
            m_authoringServer = null;
        }
    }
}
