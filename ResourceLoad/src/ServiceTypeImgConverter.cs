using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;



/// <summary>
/// Temujin.UI.ResourceLoad.ServiceTypeImgConverter (Class)
/// 名前空間 : Temujin.UI.ResourceLoad
/// クラス名 : ServiceTypeImgConverter
/// Assembly : ResourceLoad.dll
/// オンライン：ISVALBUM  
/// Web content source type 
/// The Class Implement IValueConverter Interface that has a method to convert the picasa/winlive online album type 
///   to visibility of bitmap.
/// </summary>
namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// Binding converter that picks the logo for an online album service type.
    /// </summary>
    public class ServiceTypeImgConverter : System.Windows.Data.IValueConverter
    {
        #region Constants
        private const string PICASA_IMAGE_PATH = "web_service_01_PicasaLogo_w+alpha.png";
        private const string WINLIVE_IMAGE_PATH = "Web_service_02_FrameItLogo_w+alpha.png";
        private const string IMAGEDIR = "pack://Application:,,,/OnlineAlbumSetting;component/Images/";
        #endregion
        #region IValueConverter Members

        /// <summary>
        /// IValueConverter#convert
        /// Method Name : convert
        /// </summary>
        /// <param name="value">
        /// Original data
        /// </param>
        /// <param name="targetType">
        /// (Not used)Data type of return value by Binding.Converter
        /// </param>
        /// <param name="parameter">
        /// (Not used)Parameter of the convert method  
        /// </param>
        /// <param name="culture">
        /// (Not used)Language
        /// </param>
        /// <return>
        ///    If the service is picasa,return the picasa logo bitmap,
        ///    or return the other service logo bitmap.
        /// </return>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the value is null or of another type, such as UnsetValue during
            // binding setup.
            Bravenia.Model.ServiceType serviceType = (Bravenia.Model.ServiceType)value;
            if (serviceType == Bravenia.Model.ServiceType.Picasa)
            {
                return GetSource(PICASA_IMAGE_PATH);
            }
            else
            {
                // Every service other than Picasa gets the second logo.
                return GetSource(WINLIVE_IMAGE_PATH);
            }
        }
        /// <summary>
        /// IValueConverter#convertBack
        /// Method Name : convertBack
        /// </summary>
        /// <param name="value">
        /// (Not used)Converted data
        /// </param>
        /// <param name="targetType">
        /// (Not used)Data type of original data
        /// </param>
        /// <param name="parameter">
        /// (Not used)Parameter of the convert method  
        /// </param>
        /// <param name="culture">
        /// (Not used)Language
        /// </param>
        /// <return>
        ///  This method don't support now.
        /// </return>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only. Two-way bindings using this converter will throw.
            throw new System.NotSupportedException();
        }
        /// <summary>
        ///Get source by file name
        /// </summary>
        /// <param name="fileName">
        ///filename
        /// </param>
        /// <return>
        ///The bitmap of the file in the image folder.
        ///If it can not be loaded,return null
        /// </return>
        public static BitmapSource GetSource(string fileName)
        {
            try
            {
                // Pack URI into the OnlineAlbumSetting assembly's Images folder. That assembly
                // must be loadable when the image is requested.
                Uri dir = new Uri(IMAGEDIR + fileName, UriKind.RelativeOrAbsolute);
                BitmapImage b = new BitmapImage(dir);
                return b;
            }
            catch
            {
                // A null result shows no image in a binding, instead of letting the exception
                // escape.
                return null;
            }
        }
        #endregion
    }
}
