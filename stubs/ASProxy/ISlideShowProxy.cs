// Stand-in for the authoring server's proxy library (ASProxy): the server's slideshow transitions.
namespace ASProxy
{
    public interface ISlideShowProxy
    {
        AuthoringServerResult GetNumOfTransition(ref uint count);
        AuthoringServerResult GetTransitionInfo(uint index, ASProxyTransitionInfo info);
    }
}
