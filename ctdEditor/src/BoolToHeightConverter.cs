using System;
using System.Windows.Data;
using System.Globalization;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Convert a value to a height: the parameter, or zero when the value is -1.
    /// </summary>
    public class BoolToHeightConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The convert method
        /// </summary>
        /// <param name="value">-1 gives zero height; any other value gives the parameter.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">The height to use</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; a bool or null makes the cast throw.
            int result=(int)value;
            if (result!=-1)
            {
                return System.Convert.ToDouble(parameter);
            }
            else
            {
                // Returned as a double so the type matches the parameter branch.
                return 0.0;
            }
        }

        /// <summary>
        /// Convert Back
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
