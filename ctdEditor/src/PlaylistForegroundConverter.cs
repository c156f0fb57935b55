using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Provide the foreground of a playlist item
    /// </summary>
    public class PlaylistForegroundConverter : IValueConverter
    {
        ///<summary>
        ///Converts a value. 
        ///</summary>
        ///<returns>
        ///A converted value. If the method returns null, the valid null value is used.
        ///</returns>
        ///<param name="culture">
        ///The culture to use in the converter.
        ///</param>
        ///<param name="parameter">
        ///The converter parameter to use.
        ///</param>
        ///<param name="value">
        ///The value produced by the binding source.
        ///</param>
        ///<param name="targetType">
        ///The type of the binding target property.
        ///</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is ignored, so every playlist item gets the same foreground.
            return new BrushConverter().ConvertFromInvariantString(foregroundOfNormal);
        }

        ///<summary>
        ///Converts a value. 
        ///</summary>
        ///<returns>
        ///A converted value. If the method returns null, the valid null value is used.
        ///</returns>
        ///<param name="culture">
        ///The culture to use in the converter.
        ///</param>
        ///<param name="parameter">
        ///The converter parameter to use.
        ///</param>
        ///<param name="value">
        ///The value that is produced by the binding target.
        ///</param>
        ///<param name="targetType">
        ///The type to convert to.
        ///</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Held as a string and turned into a brush for the target property by Convert.
        /// </summary>
        private string foregroundOfNormal = "Black";
    }
}
