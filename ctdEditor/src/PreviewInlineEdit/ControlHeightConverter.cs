namespace Bravenia.UI.Base.PreviewInlineEdit
{
    using System;
    using System.Windows.Data;
    using System.Globalization;

    /// <summary>
    /// this class implements IMultiValueConverter, it's for calculate textbox max height
    /// </summary>
    internal class ControlHeightConverter : IMultiValueConverter
    {
        /// <summary>
        /// A fixed amount added to every result of Convert.
        /// </summary>
        private static readonly double rate = 2;

        /// <summary>
        /// implementing convert operation for IMultiValueConverter 
        /// </summary>
        /// <param name="values">4 arguments: input text height, font size, canvas width and canvas height</param>
        /// <param name="targetType">unused</param>
        /// <param name="parameter">unused</param>
        /// <param name="culture">unused</param>
        /// <returns>return max height for textbox</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Double height = (Double)values[0];
                Double fntSize = (Double)values[1];
                Double canvasW = (Double)values[2];
                Double canvasH = (Double)values[3];
                return height * fntSize / canvasH + rate;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// implementing converBack operation for IMultiValueConverter
        /// </summary>
        /// <param name="value">unused</param>
        /// <param name="targetTypes">unused</param>
        /// <param name="parameter">unused</param>
        /// <param name="culture">unused</param>
        /// <returns>always return null, means there is no convert back operation</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
