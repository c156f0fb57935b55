/*
 * A value converter that takes an ImageLoader as the bound value and a file name string as the
 * converter parameter, and returns the loaded image; only one-way conversion is supported.
 */
using System;

namespace Bravenia.UI.ResourceLoad
{
    public class ImageLoaderConverter : System.Windows.Data.IValueConverter
    {
        const string EXCEPTION_MESSAGE = "parameter not a string";
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string param = parameter as string;
            // A bound value of another type throws InvalidCastException here.
            ImageLoader vm = (ImageLoader)value;

            if (param != null)
            {
                return vm.GetImage(param);
            }
            throw new ArgumentException(EXCEPTION_MESSAGE);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
