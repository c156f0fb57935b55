/*
 * Shortens text to fit a pixel width, measured in GDI+ with the system default font through a
 * graphics object from a hidden Windows Forms control. Over-wide text is cut to the longest prefix
 * that still fits with "..." appended.
 */
using System.Drawing;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// 表示幅に合わせて文字列を省略するクラス
    /// </summary>
    public class CharWidthConverter
    {
        /// <summary>
        /// 省略記号
        /// </summary>
        private const string ID_OMIT = "...";

        /// <summary>
        /// 指定幅に収まるように文字列を省略する
        /// </summary>
        /// <param name="str">対象文字列</param>
        /// <param name="controlWidth">表示幅</param>
        /// <returns>省略後の文字列</returns>
        public static string GetSubStringWithWidth(string str, double controlWidth)
        {
            int width = 0;
            width = GetCharWidth(str);
            if (width > controlWidth)
            {
                // Tries ever-longer prefixes. At the first one that, with "...", exceeds the
                // width, it returns the prefix one character shorter plus "...". If even one
                // character plus "..." is too wide, that is just "...".
                for (int length = 1; length <= str.Length; length++)
                {
                    if (GetCharWidth(str.Substring(0, length) + ID_OMIT) > controlWidth)
                    {
                        return str.Substring(0, length - 1) + ID_OMIT;
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// 文字列の表示幅を取得する
        /// </summary>
        /// <param name="text">対象文字列</param>
        /// <returns>表示幅</returns>
        public static int GetCharWidth(string text)
        {
            return (int)graphics.MeasureString(text, font).Width;
        }

        public CharWidthConverter()
        {
        }

        /// <summary>
        /// Static members, created on first use of the class, so every measurement shares the same
        /// graphics object and font.
        /// </summary>
        private static System.Windows.Forms.Control ctr = new System.Windows.Forms.Control();
        private static Graphics graphics = ctr.CreateGraphics();
        private static Font font = new Font(SystemFonts.DefaultFont.FontFamily, SystemFonts.DefaultFont.Size);
    }
}
