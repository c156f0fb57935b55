namespace Bravenia.UI.Base
{
    /// <summary>
    /// Rotations of a picture as MediaFileProperty.Direction holds them (degrees clockwise;
    /// none = as taken).
    /// </summary>
    internal static class Rotation
    {
        public const int none = 0;
        public const int right = 90;
        public const int upsideDown = 180;
        public const int left = 270;
    }
}
