namespace Bravenia.UI.Play
{
    /// <summary>
    /// Loader of preview images (ImageLoadEngine).
    /// </summary>
    public interface IImageLoadEngine
    {
    }
}
