// Stand-in for the authoring server's proxy library (ASProxy): a slideshow transition as the server
// describes it.
namespace ASProxy
{
    public class ASProxyTransitionInfo
    {
        private LGuid m_transitionID = new LGuid();
        private LGuid m_pluginID = new LGuid();
        private string m_name = string.Empty;
        private string m_transitionFilePath = string.Empty;

        public LGuid GetTransitionID() { return m_transitionID; }
        public void SetTransitionID(LGuid transitionID) { m_transitionID = transitionID; }
        public LGuid GetPluginID() { return m_pluginID; }
        public void SetPluginID(LGuid pluginID) { m_pluginID = pluginID; }
        public string GetName() { return m_name; }
        public void SetName(string name) { m_name = name; }
        public string GetTransitionFilePath() { return m_transitionFilePath; }
        public void SetTransitionFilePath(string transitionFilePath) { m_transitionFilePath = transitionFilePath; }
    }
}
