/*
 * Two WPF converters size the border around a list-item thumbnail from the bound bitmap's aspect
 * ratio. Each computes ratio = Width / Height, keeps the longer side at the base size (80 for
 * photos, 86 otherwise), scales the shorter side, then adds fixed padding. Photos get 20 on both
 * sides; other items get 30 horizontally and 42 vertically. The converter parameter "Photo" picks
 * the photo branch, and any other parameter, including null, takes the video branch. Both
 * converters are one-way and return null from ConvertBack.
 */
#region using
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;


#endregion
namespace Bravenia.UI.Base
{

    #region cBorderWidthConverter

    /// <summary>
    /// 画像のサムネイルの横幅を取得できる
    /// </summary>
    internal class ThumbnailBorderWidthConverter : IValueConverter
    {

        #region 定数
        /// <summary>
        /// These are mutable statics, and each converter class has its own copies, so changing a
        /// value here does not affect the height converter.
        /// </summary>
        static internal int LISTVIEWITEM_SIZE = 80;
        static internal int LISTVIEWITEM_PHOTO_BORDER_WIDTH = 20;
        static internal int LISTVIEWITEM_VIDEO_BORDER_WIDTH = 30;
        static internal int LISTVIEWITEM_VIDEO_BORDER_HEIGHT = 42;
        #endregion

        #region メソッド
        /// <summary>
        /// 実装クラスでオーバーライドすると、ソースからターゲットにデータを変換できます。
        /// </summary>
        /// <param name="value">バインディング ソースによって生成された値。</param>
        /// <param name="targetType">バインディング ターゲット プロパティの型。</param>
        /// <param name="parameter">使用するコンバーター パラメーター。</param>
        /// <param name="culture">コンバーターで使用するカルチャ。</param>
        /// <returns>
        /// 変換された値。
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Default when the value is not a BitmapSource: 100, which is used even for the
            // non-photo parameter.
            double width = LISTVIEWITEM_SIZE + LISTVIEWITEM_PHOTO_BORDER_WIDTH;
            double val = 1;
            BitmapSource bSrc = value as BitmapSource;

            if (bSrc != null)
            {
                // object.Equals compares the string by value, so only the exact text "Photo"
                // matches.
                if (object.Equals(parameter, "Photo"))
                {
                    // Width and Height are device-independent sizes rather than PixelWidth and
                    // PixelHeight, so the ratio uses DPI-adjusted dimensions.
                    double w = bSrc.Width;
                    double h = bSrc.Height;

                    // A zero or near-zero height leaves the ratio at 1, so the thumbnail is
                    // treated as square instead of dividing by zero.
                    if (h > double.Epsilon)
                    {
                        val = w / h;
                    }

                    // Example: a 400x300 photo gives ratio 1.33 and width 100. A 300x400 photo
                    // gives 0.75 and width 80*0.75+20 = 80.
                    if (val >= 1)
                    {
                        width = LISTVIEWITEM_SIZE + LISTVIEWITEM_PHOTO_BORDER_WIDTH;
                    }
                    else
                    {
                        width = LISTVIEWITEM_SIZE * val + LISTVIEWITEM_PHOTO_BORDER_WIDTH; ;
                    }
                }
                else
                {
                    double w = bSrc.Width;
                    double h = bSrc.Height;

                    if (h > double.Epsilon)
                    {
                        val = w / h;
                    }

                    // Example: a 1920x1080 frame (ratio 1.78) gives 86+30 = 116. A 1080x1920 frame
                    // (ratio 0.5625) gives 86*0.5625+30 = 78.375.
                    if (val >= 1)
                    {
                        width = LISTVIEWITEM_SIZE + 6 + LISTVIEWITEM_VIDEO_BORDER_WIDTH;
                    }
                    else
                    {
                        width = (LISTVIEWITEM_SIZE + 6) * val + LISTVIEWITEM_VIDEO_BORDER_WIDTH;
                    }
                }
            }

            return width;
        }
        /// <summary>
        /// 実装クラスでオーバーライドすると、ターゲットからソースにデータを変換できます。
        /// </summary>
        /// <param name="value">ターゲットが生成した値。</param>
        /// <param name="targetType">変換するオブジェクトの型。</param>
        /// <param name="parameter">使用するコンバーター パラメーター。</param>
        /// <param name="culture">コンバーターで使用するカルチャ。</param>
        /// <returns>
        /// 変換された値。
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
    #endregion cBorderWidthConverter
    #region cBorderHeightConverter

    /// <summary>
    /// 画像のサムネイルの高さを取得できる
    /// </summary>
    internal class ThumbnailBorderHeightConverter : IValueConverter
    {

        #region 定数
        static internal int LISTVIEWITEM_SIZE = 80;
        static internal int LISTVIEWITEM_PHOTO_BORDER_WIDTH = 20;
        static internal int LISTVIEWITEM_VIDEO_BORDER_WIDTH = 30;
        static internal int LISTVIEWITEM_VIDEO_BORDER_HEIGHT = 42;
        #endregion

        #region メソッド
        /// <summary>
        /// 実装クラスでオーバーライドすると、ソースからターゲットにデータを変換できます。
        /// </summary>
        /// <param name="value">バインディング ソースによって生成された値。</param>
        /// <param name="targetType">バインディング ターゲット プロパティの型。</param>
        /// <param name="parameter">使用するコンバーター パラメーター。</param>
        /// <param name="culture">コンバーターで使用するカルチャ。</param>
        /// <returns>
        /// 変換された値。
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The default of 100 applies when no bitmap is bound, matching the width converter's
            // default.
            double height = LISTVIEWITEM_SIZE + LISTVIEWITEM_PHOTO_BORDER_WIDTH;
            double val = 1;
            BitmapSource bSrc = value as BitmapSource;

            if (bSrc != null)
            {
                if (object.Equals(parameter, "Photo"))
                {
                    double w = bSrc.Width;
                    double h = bSrc.Height;

                    if (h > double.Epsilon)
                    {
                        val = w / h;
                    }

                    // A square image (ratio exactly 1) takes the full-size branch here and in the
                    // width converter, giving 100 by 100 for photos.
                    if (val <= 1)
                    {
                        height = LISTVIEWITEM_SIZE + LISTVIEWITEM_PHOTO_BORDER_WIDTH;
                    }
                    else
                    {
                        // Example: a 400x300 photo gives 80/1.33+20 = 80, so together with the
                        // width converter it gets a 100x80 border.
                        height = LISTVIEWITEM_SIZE / val + LISTVIEWITEM_PHOTO_BORDER_WIDTH;
                    }
                }
                else
                {
                    double w = bSrc.Width;
                    double h = bSrc.Height;

                    if (h > double.Epsilon)
                    {
                        val = w / h;
                    }

                    if (val <= 1)
                    {
                        height = LISTVIEWITEM_SIZE + 6 + LISTVIEWITEM_VIDEO_BORDER_HEIGHT;
                    }
                    else
                    {
                        // Example: a 1920x1080 frame gives 86/1.78+42 = 90.375. A portrait frame
                        // with ratio below 1 gets 86+42 = 128.
                        height = (LISTVIEWITEM_SIZE + 6) / val + LISTVIEWITEM_VIDEO_BORDER_HEIGHT;
                    }
                }
            }

            return height;
        }
        /// <summary>
        /// 実装クラスでオーバーライドすると、ターゲットからソースにデータを変換できます。
        /// </summary>
        /// <param name="value">ターゲットが生成した値。</param>
        /// <param name="targetType">変換するオブジェクトの型。</param>
        /// <param name="parameter">使用するコンバーター パラメーター。</param>
        /// <param name="culture">コンバーターで使用するカルチャ。</param>
        /// <returns>
        /// 変換された値。
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion

    }
    #endregion cBorderHeightConverter

}   // namespace end
