// Stand-in for the authoring server's proxy library (ASProxy): how the server tells its caller that
// the information of the disc in the drive has been read (or could not be).
namespace ASProxy
{
    public interface IMediaInfoCallbackRef
    {
        void MediaInfoCompleted();
        void MediaInfoFailed(AuthoringServerResult result);
    }
}
