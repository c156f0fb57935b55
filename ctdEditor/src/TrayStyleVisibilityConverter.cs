/*
 * WPF binding converters for tray display. The multi-value converter shows a title only when both
 * bound styles are List, and the single-value converter shows a text box only when the style is
 * not List. AlbumIconConverter turns a playlist's service type into a logo image stored as a
 * resource in the ctdEditor assembly. Each of the three is one-way, and ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Temujin.Model;
using Bravenia.Logic.DiscPreview;
using System.Windows.Controls;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// 根据Tray的Style去隐藏或者显示Title
    /// </summary>
	class TrayStyleVisibilityConverter : IMultiValueConverter
	{
        
         /// <summary>
         /// 两个Style都为List时，Title显示，否则，Title隐藏
         /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values are cast to int, so a non-int value throws. If either style is not List,
            // the title is Hidden, which keeps its layout space.
            if ((int)values[0]  == (int)DisplayModel.List && ((int)values[1]) == (int)DisplayModel.List )
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Hidden;
            }
        }




        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("The method or the operation is not implemented !");
        }
	}

    /// <summary>
    /// 根据Tray的Style显示或者隐藏TextBox
    /// </summary>
    public class ListAreaTextBoxVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses Collapsed, not Hidden, so a List style frees the text box's layout space.
            if ((int)value != (int)DisplayModel.List)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }

    /// <summary>
    /// 显示Album图标
    /// </summary>
    class AlbumIconConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a non-PlaylistData value gives null.
            PlaylistData menu = value as PlaylistData;
            System.Windows.Media.Imaging.BitmapSource source = null;
            string sourcePath = null;
            try
            {
                if (menu != null)
                {
                    // Only FrameIt and Picasa have logos. Any other service type leaves the path
                    // null, so no image is created.
                    switch (menu.ServiceType)
                    {
                        case ServiceType.FrameIt:
                            sourcePath = "pack://Application:,,,/ctdEditor;component/res/Web_service_FrameItLogo.png";
                            break;
                        case ServiceType.Picasa:
                            sourcePath = "pack://Application:,,,/ctdEditor;component/res/web_service_01_PicasaLogo.png";
                            break;
                        default:
                            break;
                    }
                }
                if (string.IsNullOrEmpty(sourcePath) == false)
                {
                    // If loading the image throws, the catch below swallows it and the result
                    // stays null, so the binding shows no image.
                    source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(sourcePath));
                }
            }
            catch (Exception)
            {
            }
            return source;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
