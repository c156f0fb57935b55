// Stand-in for the authoring server's proxy library (ASProxy): how the server reports a menu
// preview that it renders in the background (the details file of each step, the end, a failure).
namespace ASProxy
{
    public interface IPreviewCallbackRef : IInitializeCallbackRef
    {
        void PreviewProgress(PreviewProgressInfo progressInfo);
        void PreviewFailed(AuthoringServerResult result);
        void PreviewAborted();
    }
}
