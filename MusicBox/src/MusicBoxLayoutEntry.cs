using System.Windows;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Lengths shared by the music box's layout.
    /// </summary>
    internal static class MusicBoxLayoutEntry
    {
        public static readonly GridLength LENGTH_1_STAR = new GridLength(1, GridUnitType.Star);
    }
}
