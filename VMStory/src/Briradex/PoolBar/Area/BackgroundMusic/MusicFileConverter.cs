namespace Briradex.PoolBar.Area.BackgroundMusic
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// MusicFileConverterの実装
    /// </summary>
    public class MusicFileConverter : IValueConverter
    {
        /// <summary>
        /// ファイルの存在を確認する
        /// </summary>
        /// <param name="value">他者から渡されたファイルパス</param>
        /// <param name="targetType">型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">国のコード</param>
        /// <returns>MusicNameTextBlockの表示設定</returns>
        public object Convert(object value,Type targetType,object parameter,System.Globalization.CultureInfo culture)
        {
            // Collapsed is the default, so a null or non-string value or a missing file hides the
            // name text.
            Visibility result = Visibility.Collapsed;
            string filePath = value as string;
            
            if (File.Exists(filePath))
            {
                result = Visibility.Visible;
            }
            return result;
        }

        /// <summary>
        /// 逆変換はサポートしない
        /// </summary>
        /// <param name="value">未使用</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用</param>
        /// <returns>未使用</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
