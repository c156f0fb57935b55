/*
 * One-way converter that unboxes the bound value to a double and returns it unchanged. The value
 * must be a boxed double or the cast throws. Converting back is not supported, so the converter
 * only suits one-way bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bravenia.UI.ctdeControl;
using System.Windows.Data;


namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class GridSizeConverter : System.Windows.Data.IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, 
            System.Globalization.CultureInfo culture)
        {
            double size = (double)value;
            return size;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
