/*
 * Binding converter that shows an element only when the bound AnimationStyleEnum value is
 * IsMarksAnimated. It collapses the element otherwise, including while the binding has no value.
 */
using System.Windows;
using System.Windows.Data;
using PbCore;

namespace Briradex.PoolBar.Area.Material
{
    public class BodayToVisibility : IValueConverter
    {
        #region IValueConverter 成員

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            // UnsetValue is filtered out before the cast; null or a boxed value of an unrelated
            // type throws on the cast.
            if (DependencyProperty.UnsetValue != value)
            {
                AnimationStyleEnum dayOption = (AnimationStyleEnum)value;
                if (AnimationStyleEnum.IsMarksAnimated == dayOption)
                {
                    visibility = Visibility.Visible;
                }
            }
            return visibility;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: converting back throws.
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
