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
    }
}
