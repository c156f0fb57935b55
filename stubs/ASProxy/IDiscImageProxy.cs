// Stand-in for the authoring server's proxy library (ASProxy): the disc image part of the server,
// through which its slideshow part is reached.
namespace ASProxy
{
    public interface IDiscImageProxy
    {
        ISlideShowProxy GetSlideShowInterface();
    }
}
