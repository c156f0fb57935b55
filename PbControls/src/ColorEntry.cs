using System;
using System.Windows.Media;

namespace PbControls
{
    /// <summary>
    /// A colour held as a 32-bit ARGB value, with the conversions between the ARGB order of the
    /// dialogs and the ABGR order in which titles store their colours.
    /// </summary>
    public class ColorEntry
    {
        private ulong m_ARGB;

        /// <summary>An entry with no colour (ARGB 0); each call gives a new entry.</summary>
        public static ColorEntry Empty
        {
            get { return new ColorEntry(); }
        }

        public ulong ARGB
        {
            get { return m_ARGB; }
            set { m_ARGB = value; }
        }

        /// <summary>True when the entry holds a colour, that is, anything but the empty value.</summary>
        public bool IsEnable
        {
            get { return m_ARGB != 0; }
        }

        /// <summary>Swaps the red and blue bytes: ABGR to ARGB.</summary>
        public static ulong ABGRtoARGB(ulong abgr)
        {
            return SwapRedBlue(abgr);
        }

        /// <summary>Swaps the red and blue bytes: ARGB to ABGR.</summary>
        public static ulong ARGBtoABGR(ulong argb)
        {
            return SwapRedBlue(argb);
        }

        private static ulong SwapRedBlue(ulong value)
        {
            ulong a = (value >> 24) & 0xFF;
            ulong x = (value >> 16) & 0xFF;
            ulong g = (value >> 8) & 0xFF;
            ulong y = value & 0xFF;
            return (a << 24) | (y << 16) | (g << 8) | x;
        }

        /// <summary>The colour as a "#AARRGGBB" string that BrushConverter reads.</summary>
        public static string ulongToColorStr(ulong argb)
        {
            return "#" + (argb & 0xFFFFFFFF).ToString("X8");
        }

        /// <summary>True when both brushes are solid brushes of the same colour.</summary>
        public static bool Equal(Brush first, Brush second)
        {
            SolidColorBrush a = first as SolidColorBrush;
            SolidColorBrush b = second as SolidColorBrush;
            if (a == null || b == null)
            {
                return object.ReferenceEquals(first, second);
            }
            return a.Color == b.Color;
        }

        public static ulong ColorToARGB(Color color)
        {
            return ((ulong)color.A << 24) | ((ulong)color.R << 16) | ((ulong)color.G << 8) | color.B;
        }
    }
}
