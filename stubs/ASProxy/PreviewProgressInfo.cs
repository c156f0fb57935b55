// Stand-in for the authoring server's proxy library (ASProxy): one step of a background menu
// preview, naming the details file that the server wrote for it.
namespace ASProxy
{
    public class PreviewProgressInfo
    {
        public string previewDetailFilePath;
    }
}
