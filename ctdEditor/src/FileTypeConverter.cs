/*
 * Turns a media file type and a fallback string from a multi-binding into display text for the
 * type of a selected file. values[0] must be a MediaFileType and values[1] a string. Known video
 * types map to localized strings that StringLoader looks up by key. Unknown and Optimium types
 * show the supplied string, and picture-only items show a separate no-property text. Converting
 * back throws, so the binding must be one-way.
 */
using System;
using System.Windows.Data;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// 选用文件类型转换
    /// </summary>
    public class FileTypeConverter : IMultiValueConverter
    {
        /// <summary>
        /// Resource keys passed to StringLoader.GetString; the number in each key does not follow
        /// the order of the switch cases below.
        /// </summary>
        private const string MES_COMMON_VIDEO_FILE_1 = "DISC_COMMON_VIDEO_FILE_1";
        private const string MES_COMMON_VIDEO_FILE_2 = "DISC_COMMON_VIDEO_FILE_2";
        private const string MES_COMMON_VIDEO_FILE_3 = "DISC_COMMON_VIDEO_FILE_3";
        private const string MES_COMMON_VIDEO_FILE_4 = "DISC_COMMON_VIDEO_FILE_4";
        private const string MES_COMMON_VIDEO_FILE_5 = "DISC_COMMON_VIDEO_FILE_5";
        private const string MES_COMMON_VIDEO_FILE_6 = "DISC_COMMON_VIDEO_FILE_6";
        private const string MES_COMMON_VIDEO_FILE_7 = "DISC_COMMON_VIDEO_FILE_7";
        private const string MES_COMMON_VIDEO_FILE_8 = "DISC_COMMON_VIDEO_FILE_8";
        private const string MES_COMMON_VIDEO_FILE_9 = "DISC_COMMON_VIDEO_FILE_9";
        private const string MES_COMMON_NON_PROPERTY_DATA = "DISC_COMMON_NON_PROPERTY_DATA";

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A new loader is created on every conversion.
            StringLoader stringLoader = new StringLoader();		//资源文件读取类
            string fileType = string.Empty;

            // These direct casts throw if values[0] is null or not a MediaFileType, or if
            // values[1] is not a string.
            MediaFileType mediaFileType = (MediaFileType)values[0];
            string noFileName = (string)values[1];

            // PictureOnly skips the switch and falls through to the no-property text at the end.
            if (mediaFileType != MediaFileType.PictureOnly)
            {
                switch (mediaFileType)
                {
                    // For example, miscH264 shows the text under key 6, while miscMPEG0 uses key
                    // 1.
                    case MediaFileType.miscH264:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_6);
                            break;
                        }
                    case MediaFileType.miscMP4:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_7);
                            break;
                        }
                    case MediaFileType.miscVC1:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_4);
                            break;
                        }
                    case MediaFileType.miscMPEG1:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_8);
                            break;
                        }
                    case MediaFileType.miscVC1HD:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_5);
                            break;
                        }
                    case MediaFileType.miscSD:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_3);
                            break;
                        }
                    case MediaFileType.miscMPEG0:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_1);
                            break;
                        }
                    case MediaFileType.miscAVCHD:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_2);
                            break;
                        }
                    case MediaFileType.BDJ:
                        {
                            fileType = stringLoader.GetString(MES_COMMON_VIDEO_FILE_9);
                            break;
                        }
                    // An unknown type shows the fallback string as it is, including null.
                    case MediaFileType.unknown:
                        {
                            fileType = noFileName;
                            break;
                        }
                    case MediaFileType.Optimium:
                        {
                            // An empty fallback gives an empty result, and any other value,
                            // including null, is shown as it is.
                            if (noFileName != string.Empty)
                                fileType = noFileName;
                            else
                                fileType = string.Empty;
                            break;
                        }
                    // Any other file type shows nothing.
                    default:
                        {
                            fileType = string.Empty;
                            break;
                        }
                }
                return fileType;
            }
            // Reached only for PictureOnly.
            return stringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
