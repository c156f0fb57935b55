/*
 * Computes a sub-control's margin inside an inline-edited menu item from ten bound doubles: the
 * four menu offsets, the font area size, the menu size and the base image size, in that order.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class SubControlMarginConverter : System.Windows.Data.IMultiValueConverter
    {
        

        #region IMultiValueConverter メンバ
        private static readonly double rate_top = 1.5;
        private static readonly double rate_left = 1.5;
        private static readonly double rate_right = 1.5;
        private static readonly double rate_bottom = 1.5;
        /// <summary>
        /// Each side is half the gap between menu size and font size, plus the offset scaled from
        /// base-image units to font units, minus 1.5. Example: menu width 200, font width 100, base
        /// width 400 and left offset 40 give 50 + 10 − 1.5 = 58.5. All ten values must be boxed
        /// doubles, or the cast throws, and a zero base size gives an infinite or NaN margin.
        /// </summary>
        public object Convert(object[] values,
            System.Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double Menuleft = (double)values[0];
            double Menutop = (double)values[1];
            double Menuright = (double)values[2];
            double Menubottom = (double)values[3];

            double Fontwidth = (double)values[4];
            double FontHeight = (double)values[5];
            double Menuwidth = (double)values[6];
            double Menuheight = (double)values[7];
            double BaseImageWidth = (double)values[8];
            double BaseImageHeight = (double)values[9];
            // A CommandInformation parameter adds its control's own margins to the offsets before
            // scaling.
            if (parameter != null && parameter is CommandInformation)
            {
                CommandInformation controlInfo = parameter as CommandInformation;
                Menuleft = controlInfo.ContorlInfo.MarginLeft + Menuleft;
                Menutop = controlInfo.ContorlInfo.MarginTop + Menutop;
                Menuright = controlInfo.ContorlInfo.MarginRight + Menuright;
                Menubottom = controlInfo.ContorlInfo.MarginBottom + Menubottom;
            }

            Menuleft = Math.Abs((double)(Menuwidth - Fontwidth)) / 2 + (Menuleft * Fontwidth / BaseImageWidth) - rate_left;
            Menutop = Math.Abs((double)(Menuheight - FontHeight)) / 2 + (Menutop * FontHeight / BaseImageHeight) - rate_top;
            Menuright = Math.Abs((double)(Menuwidth - Fontwidth)) / 2 + (Menuright * Fontwidth / BaseImageWidth) - rate_right;
            Menubottom = Math.Abs((double)(Menuheight - FontHeight)) / 2 + (Menubottom * FontHeight / BaseImageHeight) - rate_bottom;

            return new Thickness(Menuleft, Menutop, Menuright, Menubottom);
        }

        public object[] ConvertBack(object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Returns null; the conversion runs one way only.
            return null;
        }
        #endregion
    }
}
