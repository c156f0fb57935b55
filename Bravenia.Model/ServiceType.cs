namespace Bravenia.Model
{
    /// <summary>
    /// The online album services that an album or a slideshow comes from.
    /// </summary>
    public enum ServiceType
    {
        Picasa = 0,
        WindowsLive = 1,
        WINDOWSLIVE = WindowsLive,

        // the other album services the main window asks the service proxy about (010)
        SERVICE_FLICKR = 2,
        SERVICE_FACEBOOK = 3,
        FrameIt = 4,
    }
}
