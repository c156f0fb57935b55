/*
 * Shows an element only when the bound value is AnimationStyleEnum.TailMarker. Every other enum
 * member, and DependencyProperty.UnsetValue, gives Collapsed. Conversion back is not supported.
 */
using System;
using System.Windows.Data;
using PbCore;
using System.Windows;
using PbResource;


namespace Briradex.PoolBar.Area.Material
{
    public class TailToVisibility : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            Visibility vis = Visibility.Collapsed;
            // UnsetValue has to be screened out before the cast below, because unboxing it as the
            // enum would throw.
            if( DependencyProperty.UnsetValue != value )
            {
                AnimationStyleEnum animationTail = (AnimationStyleEnum)value;
                if ( AnimationStyleEnum.TailMarker == animationTail )
                {
                    vis = Visibility.Visible;
                }
            }

            return vis;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
