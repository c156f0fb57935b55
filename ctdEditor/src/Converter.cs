/*
 * WPF value converters for one-way bindings that turn a bound value into a bool, a double, a
 * height, a width or a Visibility. Every converter calls ToString on the value or casts it, so the
 * value must not be null. Several converters test the text with String.Compare against "0". That
 * is a culture-sensitive text comparison, not a numeric one.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Base for every converter here. ConvertBack throws NotImplementedException, so these
    /// converters only work in OneWay or OneTime bindings.
    /// </summary>
    public abstract class OneWayValueConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    class ZeroToFalseConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns true only when the text sorts after "0" under the current culture. For
            // example, "3" gives true, while "0" or an empty string gives false.
            string str = value.ToString();

            if (String.Compare(str, "0") > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Function: below 0 to unvisible
    /// </summary>
    class BelowZeroToUnVisibleConverter : OneWayValueConverter
    {
        /// <summary>
        /// Starts at Visible and collapses only when the text parses as an Int32 below zero. For
        /// example, "-2" gives Collapsed, while "abc" or "" stays Visible.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int cur;
            Visibility re = Visibility.Visible;

            string str = value.ToString();

            if (!String.IsNullOrEmpty(str) && Int32.TryParse(str, out cur))
            {
                if (cur < 0)
                {
                    re = Visibility.Collapsed;
                }
            }
            return re;
        }
    }

    /// <summary>
    /// Function: below 0 to visible
    /// </summary>
    class BelowZeroToVisibleConverter : OneWayValueConverter
    {
        /// <summary>
        /// Mirror of BelowZeroToUnVisibleConverter. Text that is not numeric stays Collapsed.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int cur;
            Visibility re = Visibility.Collapsed;

            string str = value.ToString();

            if (!String.IsNullOrEmpty(str) && Int32.TryParse(str, out cur))
            {
                if (cur < 0)
                {
                    re = Visibility.Visible;
                }
            }
            return re;
        }
    }

    class ZeroToUnVisibleConverter : OneWayValueConverter
    {
        /// <summary>
        /// Collapses only when the text parses to exactly zero. "00" parses to 0 and also
        /// collapses, while "5" or "x" stays Visible.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int cur;
            Visibility re = Visibility.Visible;

            string str = value.ToString();

            if (!String.IsNullOrEmpty(str) && Int32.TryParse(str, out cur))
            {
                if (cur == 0)
                {
                    re = Visibility.Collapsed;
                }
            }
            return re;
        }
    }

    class TextShowConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Uses the same text comparison as ZeroToFalseConverter but returns doubles. Text
            // after "0" gives 0.0 and anything else gives 1.0.
            string str = value.ToString();

            if (String.Compare(str, "0") > 0)
            {
                return 0d;
            }
            else
            {
                return 1d;
            }
        }
    }

    class BelowZeroToHeightConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes the value straight to int, so a boxed value of any other type throws
            // InvalidCastException. Only -1 returns the parameter as a double, e.g. parameter "20"
            // gives 20.0; every other value gives 0.
            int progress = (int)value;

            if (progress == -1)
            {
                return System.Convert.ToDouble(parameter);
            }
            else
            {
                return 0d;
            }
        }
    }

    class ListShowConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checks only the first character. "1", "10" and "150" all give 0.01, and any other
            // text gives 1.0.
            string str = value.ToString();

            if (!String.IsNullOrEmpty(str) && str.StartsWith("1"))
            {
                return 0.01;
            }
            else
            {
                return 1d;
            }
        }
    }

    class ContentInfoGridShowConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Text that sorts after "0" shows the element and anything else hides it, e.g. "4"
            // gives Visible and "0" gives Collapsed.
            string str = value.ToString();

            if (String.Compare(str, "0") > 0)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
    }

    class TriangleMaskShowConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Inverse of ContentInfoGridShowConverter: the element shows only when the text does
            // not sort after "0".
            string str = value.ToString();

            if (String.Compare(str, "0") > 0)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }
    }

    class PlaylistShowConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //PlaylistToggle Button Checked is true, Unchecked is false
            bool? result = (bool?)value;
            // A null value (an indeterminate toggle) and false both collapse, so only an explicit
            // true shows the target.
            if (result.HasValue && result.Value)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }           
        }
    }

    /// <summary>
    /// navi left and right region, set the width of listbox
    /// </summary>
    class NaviListBoxWidthConverter : OneWayValueConverter
    {
        /// <summary>
        /// Subtracted from the bound width, e.g. 300.0 becomes 252.0.
        /// </summary>
        private const int MARGIN_WIDTH = 48;
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Requires a boxed double. The result is not clamped, so a source narrower than 48
            // yields a negative width.
            return (double)value - MARGIN_WIDTH;
        }
    }
}
