// Stand-in for the authoring server's proxy library (ASProxy): a template category as the server
// describes it.
namespace ASProxy
{
    public class ASProxyCategoryInfo
    {
        private LGuid m_categoryID = new LGuid();
        private string m_name = string.Empty;

        public LGuid GetCategoryID() { return m_categoryID; }
        public void SetCategoryID(LGuid categoryID) { m_categoryID = categoryID; }
        public string GetName() { return m_name; }
        public void SetName(string name) { m_name = name; }
    }
}
