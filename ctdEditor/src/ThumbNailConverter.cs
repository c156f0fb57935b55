using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using System;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// Convert a thumbnail image to a thumbnail bitmap source
	/// </summary>
	public class ThumbNailConverter : IValueConverter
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
            try
            {
                // A value that is not a BitmapSource throws here and falls through to the dummy
                // thumbnail in the catch block.
                BitmapSource source = (BitmapSource)value;

                if (null != source)
                {
                    // Each binding gets its own clone, so the returned image is not shared with
                    // the source object.
                    BitmapSource clonedSource = source.Clone();
                    // The local variable still holds the clone, so Target cannot be collected
                    // before it is returned and is never null here.
                    WeakReference weakRef = new WeakReference(clonedSource);
                    return (BitmapSource)weakRef.Target;
                }
                else
                {
                    BitmapSource clonedDummyImage = m_DummyThumbnail.Clone();
                    WeakReference weakRef = new WeakReference(clonedDummyImage);
                    return (BitmapSource)weakRef.Target;
                }
            }
            catch
            {
                // Any failure, including a bad cast, shows the placeholder instead of leaving the
                // image empty.
                BitmapSource clonedDummyImage = m_DummyThumbnail.Clone();
                WeakReference weakRef = new WeakReference(clonedDummyImage);
                return (BitmapSource)weakRef.Target;
            }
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
        /// Loaded once per converter instance from the application resources and cloned on every
        /// use.
        /// </summary>
        BitmapImage m_DummyThumbnail = new BitmapImage(new System.Uri("pack://application:,,,/res/Dummy_Thumbnail.PNG"));
	}
}
