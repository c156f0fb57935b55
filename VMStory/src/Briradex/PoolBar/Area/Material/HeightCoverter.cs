namespace Briradex.PoolBar.Area.Material
{
    #region Using

    using System;
    using System.Windows.Media;
    using System.Windows.Data;
    using System.Globalization;

    #endregion Using // Briradex.PoolBar.Area.Material

    /// <summary>
    /// ПёОо ДмЕюЗЮ РќДоЕШ ValueЗЮ ЛчРЬСюИІ АсСЄЧеДЯДй.
    /// </summary>
    public class HeightCoverter : IValueConverter
    {
        /// <summary>
        /// ЛчРЬСю ГєРЬРЧ УжДы АЊРдДЯДй.
        /// </summary>
        private const int MaxHeight = 83;

        /// <summary>
        /// ПјКЛ ЙЎРкП­ИІ ЕЧЕЙЗССнДЯДй.
        /// </summary>
        /// <param name="value">ПјКЛ ЙЎРкП­РдДЯДй.</param>
        /// <param name="targetType"> ЙЋНУЕЪ </param>
        /// <param name="parameter"> ЙЋНУЕЪ. </param>
        /// <param name="culture">ЙЎШ­АДУМРдДЯДй.</param>
        /// <returns>КЏШЏЕШ РЬЙЬСіИІ ЙнШЏЧеДЯДй.</returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-ImageSource or null value falls through and yields the full MaxHeight of 83,
            // so an unloaded image still gets a full-size slot.
            double resultValue = HeightCoverter.MaxHeight;
            ImageSource image = value as ImageSource;

            // 1РЬЙЬСіАЁ ГбОюПТ АЛМіПЭ ГєРЬ
            //БцРЬ УГИЎ ЗЮСї.
            if (image != null)
            {
                // Portrait and square images keep the full height; only wider-than-tall images are
                // scaled down by their aspect ratio.
                if (image.Width <= image.Height)
                {
                    resultValue = (int)HeightCoverter.MaxHeight; ;
                }
                else
                {
                    // Height over width scales 83 down, e.g. a 200x100 image gives 83 * 0.5 =
                    // 41.5; the result stays a double, as the cast applies only to MaxHeight.
                    resultValue = (int)HeightCoverter.MaxHeight * (image.Height / image.Width);
                }
            }

            return resultValue;
        }

        /// <summary>
        /// БИЧіЕЧСјЧЯСі ОЪДТ ЧдМіРдДЯДй.
        /// </summary>
        /// <param name="value"> ЙЋНУЕЪ. </param>
        /// <param name="targetType"> ЙЋНУЕЪ. </param>
        /// <param name="parameter"> ЙЋНУЕЪ. </param>
        /// <param name="culture"> ЙЋНУЕЪ.</param>
        /// <returns>НКЧУЗЮПьЗЮПьДй.</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding throws here.
            throw new System.NotImplementedException();
        }
    }
}
