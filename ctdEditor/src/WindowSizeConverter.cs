using System;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// 【プレビュー】ウィンドウの横幅及び、【閲覧再生メニュー】ウィンドウの横幅の最小値設定を行うコンバータです
    /// </summary>
    internal class WindowSizeWidthConverter : IValueConverter
    {
        #region 変数宣言

        /// <summary>
        /// 最小横幅です
        /// </summary>
        private const double MINWIDTH = 750;

        #endregion 変数宣言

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
            // 値をdoubleにキャストし変数へ格納します
            double tempWidth = (double)value;

            // 数値かどうかをチェックます
            if (double.IsNaN(tempWidth))
            {
                // 取得したウィンドウの横幅が不正でした、初期値として750を設定します
                tempWidth = 750;
            }
            // 最小横幅より小さいかどうかで条件を分岐をします
            else if (tempWidth < MINWIDTH)
            {
                // 処理で使用する最小横幅が指定された場合
                tempWidth = MINWIDTH;
            }

            // チェック後の値を返します
            return tempWidth;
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
            // ConvertBack is not used; the converter works one way only.
            return null;
        }
    }

    /// <summary>
    /// 【プレビュー】ウィンドウの縦幅、【閲覧再生メニュー】ウィンドウの縦幅の最小値設定を行うコンバータです
    /// </summary>
    internal class WindowSizeHeightConverter : IValueConverter
    {
        #region 変数宣言

        /// <summary>
        /// 最小縦幅です
        /// </summary>
        private const double MINWIDTH = 501;

        #endregion 変数宣言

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
            // 値をdoubleにキャストし変数へ格納します
            double tempHeight = (double)value;

            // 数値が正しいかチェックを実行ます
            if (double.IsNaN(tempHeight))
            {
                // 取得した値が不正でした、初期値として501を設定します
                tempHeight = 501;
            }
            // 条件を分岐
            else if (tempHeight < MINWIDTH)
            {
                // 最小縦幅を設定します
                tempHeight = MINWIDTH;
            }

            // 値を返却します
            return tempHeight;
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
    }
}
