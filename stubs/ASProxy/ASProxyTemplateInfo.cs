// Stand-in for the authoring server's proxy library (ASProxy): a disc menu template as the server
// describes it.
namespace ASProxy
{
    public class ASProxyTemplateInfo
    {
        private LGuid m_templateID = new LGuid();
        private string m_name = string.Empty;
        private string m_thumbnailPath = string.Empty;

        public LGuid GetTemplateID() { return m_templateID; }
        public void SetTemplateID(LGuid templateID) { m_templateID = templateID; }
        public string GetName() { return m_name; }
        public void SetName(string name) { m_name = name; }
        public string GetThumbnailPath() { return m_thumbnailPath; }
        public void SetThumbnailPath(string thumbnailPath) { m_thumbnailPath = thumbnailPath; }
    }
}
