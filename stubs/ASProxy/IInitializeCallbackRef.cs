// Stand-in for the authoring server's proxy library (ASProxy): how the server tells its caller that
// it has finished starting (or failed to).
namespace ASProxy
{
    public interface IInitializeCallbackRef
    {
        void AuthoringCompleted();
        void AuthoringFailed(AuthoringServerResult result);
    }
}
