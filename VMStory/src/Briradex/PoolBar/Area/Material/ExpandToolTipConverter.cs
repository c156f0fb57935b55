/*
 * Picks a localized tooltip string for an expand/collapse control from two resource keys, using
 * the bound bool as the expanded state and the converter parameter to choose which way the keys
 * map; conversion is one-way.
 */
using System;
using System.Windows.Data;
using PbResource;

namespace Briradex.PoolBar.Area.Material
{
    public class ExpandToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool, or the cast throws.
            bool isExpanded = (bool)value;
            string source = parameter as string;
            string result = string.Empty;

            // The parameter must be a string, or source is null and Equals throws; "Default" gives
            // D_TLINE_TRAY_TIP_7 when collapsed and D_TLINE_TRAY_TIP_7_1 when expanded, and any
            // other text swaps them.
            if (source.Equals("Default"))
            {
                if(!isExpanded)
                {
                    result = StringLoader.GlobalStringLoader.GetString("D_TLINE_TRAY_TIP_7");
                }
                else
                {
                    result = StringLoader.GlobalStringLoader.GetString("D_TLINE_TRAY_TIP_7_1");
                }
            }
            else
            {
                if(!isExpanded)
                {
                    result = StringLoader.GlobalStringLoader.GetString("D_TLINE_TRAY_TIP_7_1");
                }
                else
                {
                    result = StringLoader.GlobalStringLoader.GetString("D_TLINE_TRAY_TIP_7");
                }
            }
	        return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
