using System.Windows;
using System.Windows.Controls;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// Adds three double-valued dependency properties, BlackWidth, BlueWidth and RedWidth, to a
    /// progress bar. Each one defaults to NaN until something sets it. The registered names are the
    /// names that XAML styles and bindings use.
    /// </summary>
    public class DiscSpaceProgressBar : ProgressBar
    {
        #region Property
        public double BlackWidth
        {
            get { return (double)GetValue(DiscSpaceProgressBar.BlackWidthProperty); }
            set
            {
                // Skips SetValue when the value is unchanged. Because NaN never equals NaN,
                // setting NaN while the value is already NaN still calls SetValue.
                if ((double)GetValue(DiscSpaceProgressBar.BlackWidthProperty) != value)
                {
                    SetValue(DiscSpaceProgressBar.BlackWidthProperty, value);
                }
            }
        }
        public double BlueWidth
        {
            get { return (double)GetValue(DiscSpaceProgressBar.BlueWidthProperty); }
            set
            {
                if ((double)GetValue(DiscSpaceProgressBar.BlueWidthProperty) != value)
                {
                    SetValue(DiscSpaceProgressBar.BlueWidthProperty, value);
                }
            }
        }
        public double RedWidth
        {
            get { return (double)GetValue(DiscSpaceProgressBar.RedWidthProperty); }
            set
            {
                if ((double)GetValue(DiscSpaceProgressBar.RedWidthProperty) != value)
                {
                    SetValue(DiscSpaceProgressBar.RedWidthProperty, value);
                }
            }
        }
        #endregion
        #region DependencyProperty
        /// <summary>
        /// Registered once when the type is initialised; the default metadata makes the unset value
        /// NaN rather than 0.
        /// </summary>
        private static DependencyProperty BlackWidthProperty = DependencyProperty.Register
        (
            "BlackWidth",
            typeof(double),
            typeof(DiscSpaceProgressBar),
            new PropertyMetadata(double.NaN)
        );
        private static DependencyProperty BlueWidthProperty = DependencyProperty.Register
        (
            "BlueWidth",
            typeof(double),
            typeof(DiscSpaceProgressBar),
            new PropertyMetadata(double.NaN)
        );
        private static DependencyProperty RedWidthProperty = DependencyProperty.Register
        (
            "RedWidth",
            typeof(double),
            typeof(DiscSpaceProgressBar),
            new PropertyMetadata(double.NaN)
        );
        #endregion
    }

}
