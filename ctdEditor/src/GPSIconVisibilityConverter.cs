/*
 * Decides whether a GPS icon is shown: as a WPF binding converter, it returns Visible only when a
 * registry setting permits GPS and the bound value names the WGS 84 datum, and Collapsed
 * otherwise. The registry is read on the first Convert call of each instance, and the answer is
 * cached in a nullable field for later calls.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Bravenia.Utility;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// GPSパネルの使用表示変換
	/// </summary>
	internal class GPSIconVisibilityConverter : IValueConverter
	{
        /// <summary>GPS測地系文字列１</summary>
        private const string M_MAPDATUM_DATA_1 = "WGS-84";

        /// <summary>GPS測地系文字列2</summary>
        private const string M_MAPDATUM_DATA_2 = "WGS84";

        /// <summary>GPS測地系文字列3</summary>
        private const string M_MAPDATUM_DATA_3 = "WGS 84";

        /// <summary>GPS有効可否レジストリキー</summary>
        private const string M_USEGPS_KEY = @"UseGps";

        /// <summary>GPS使用不可</summary>
        private const string M_USEGPS_DISABLE = "0";

        /// <summary>GPS使用可能フラグ保持場所</summary>
        private bool? m_bIsUseGPS = null;

		/// <summary>
		/// 値変換
		/// </summary>
		/// <param name="value">値</param>
		/// <param name="targetType">移行タイプ</param>
		/// <param name="parameter">引数</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>変換値</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // GPS使用可否レジストリ読み込み
            if (!m_bIsUseGPS.HasValue)
            {
                // This runs only while the cache is unset, so later conversions by the same
                // instance reuse the first reading even if the registry changes.
                RegistryEditor registryEditor = new RegistryEditor();
                string readValue = registryEditor.ReadValue(
                            PelvovanProject.Temujin
                            , TemujinModule.Common
                            , M_USEGPS_KEY);

                // GPS defaults to enabled, and only the exact string "0" disables it; a missing or
                // empty value, or one like "1", keeps it on.
                m_bIsUseGPS = true;
                
                if(!string.IsNullOrEmpty(readValue) && readValue.Equals(M_USEGPS_DISABLE))
                {
                    m_bIsUseGPS = false;
                }
            }

            // GPS使用不可であれば表示不可にする
            if (m_bIsUseGPS == true)
            {
                if (value != null)
                {
                    // Both sides are lowered, so "wgs84" and "Wgs 84" match, but "WGS_84" or a
                    // value with surrounding spaces does not.
                    string sTa = value.ToString().ToLower();
                    if (sTa == M_MAPDATUM_DATA_1.ToLower()
                        || sTa == M_MAPDATUM_DATA_2.ToLower()
                        || sTa == M_MAPDATUM_DATA_3.ToLower())
                    {
                        return Visibility.Visible;
                    }
                }
            }

            // This is reached when GPS is disabled, the value is null or no spelling matched.
            return Visibility.Collapsed;
		}
		
		/// <summary>
		/// 逆値変換
		/// </summary>
		/// <param name="value">値</param>
		/// <param name="targetType">移行タイプ</param>
		/// <param name="parameter">引数</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>変換値</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only one-way binding is supported; writing back through this converter throws.
			throw new NotSupportedException();
		}
	}
}
