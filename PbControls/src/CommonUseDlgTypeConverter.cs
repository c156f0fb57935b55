/*
 * Lets XAML or other string sources set a CommonUseDlgType property by its member name.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace PbControls
{
    /// <summary>Reads a CommonUseDlgType from its name (as written in XAML).</summary>
    public class CommonUseDlgTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // Parsing ignores case and surrounding spaces, so " bulksetting " gives
                // BulkSetting; a name that matches no member makes Enum.Parse throw.
                return (CommonUseDlgType)Enum.Parse(typeof(CommonUseDlgType), text.Trim(), true);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
