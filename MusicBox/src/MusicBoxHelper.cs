using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Small checks and measures of the music box.
    /// </summary>
    internal static class MusicBoxHelper
    {
        /// <summary>
        /// True when at least one of the paths is a file (not a folder).
        /// </summary>
        public static bool ItemsHasFile(IList<string> items)
        {
            foreach (string item in items)
            {
                if (!string.IsNullOrEmpty(item) && File.Exists(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The width of the text in the text block's font.
        /// </summary>
        public static double GetTextBlockWidth(TextBlock textBlock, string text)
        {
            FormattedText formatted = new FormattedText(text, CultureInfo.CurrentUICulture, textBlock.FlowDirection,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize, textBlock.Foreground);
            return formatted.WidthIncludingTrailingWhitespace;
        }
    }
}
