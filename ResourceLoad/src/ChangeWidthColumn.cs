/*
 * A GridView column whose Width is coerced against a minimum. Values below MinWidth are raised to
 * it, or set to zero when the column's header is collapsed. The static constructor registers a
 * ChangeWidth dependency property and adds GetColumnWidth as the coerce callback on the inherited
 * Width. GetColumnWidth passes each proposed width to the overridable ValidateWidth. Changing
 * ChangeWidth re-runs that coercion through OnColumnWidthChanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.ResourceLoad {
    public class ChangeWidthColumn : GridViewColumn {
        #region フィールド＆プロパティ

        /// <summary>
        /// 最小幅を変更する
        /// </summary>
        public double MinWidth {
            // MinWidth is a plain field rather than a dependency property, so changing it does not
            // re-coerce Width by itself. The new minimum takes effect on the next Width or
            // ChangeWidth change.
            get { return m_MinWidth; }
            set { m_MinWidth = value; }
        }

        /// <summary>
        /// 最小横幅
        /// </summary>
        private double m_MinWidth = 30;
        /// <summary>
        /// 変更幅
        /// 可変にしたい場合は、以下のコードで、指定すると可変になる
        /// <Binding>
        ///   <Binding.Path="Width"</Binding>
        ///   <Binding.Mode="TwoWay"</Binding>
        /// </Binding>
        /// </summary>
        public static readonly DependencyProperty ChangeWidthProperty;

        static ChangeWidthColumn() {
            // ChangeWidth defaults to 30.0, and each change to it calls OnColumnWidthChanged.
            ChangeWidthProperty = DependencyProperty.Register(
                                                              "ChangeWidth",
                                                              typeof(double),
                                                              typeof(ChangeWidthColumn),
                                                              new FrameworkPropertyMetadata(30.0,
                                                                                            OnColumnWidthChanged));
            WidthProperty.OverrideMetadata(typeof(ChangeWidthColumn),
                                           new FrameworkPropertyMetadata(null,
                                                                         GetColumnWidth));
        }

        /// <summary>
        /// Example with MinWidth 30: 20 becomes 30, or 0.0 when Header is a collapsed
        /// GridViewColumnHeader; 50 stays 50. NaN, the GridView auto-size width, is returned
        /// unchanged so auto sizing is not forced to a number.
        /// </summary>
        protected virtual double ValidateWidth(object baseValue) {
            double input = (double)baseValue;
            if (!double.IsNaN(input)) {
                if (input < this.MinWidth) {
                    // Only a Header that is itself a GridViewColumnHeader is checked for
                    // visibility; text or other header content always gets MinWidth.
                    GridViewColumnHeader cmh = this.Header as GridViewColumnHeader;
                    if (cmh != null) {
                        if (cmh.Visibility == Visibility.Collapsed) {
                            return 0.0;
                        }
                        return this.MinWidth;
                    }
                    return this.MinWidth;
                }
                return input;
            }
            return input;
        }

        /// <summary>
        /// Coerce callback for Width; any object that is not a ChangeWidthColumn gets the proposed
        /// value back unchanged.
        /// </summary>
        private static object GetColumnWidth(DependencyObject o, object baseValue) {
            ChangeWidthColumn col = o as ChangeWidthColumn;
            if (col != null) {
                return col.ValidateWidth(baseValue);
            }
            return baseValue;
        }

        /// <summary>
        /// 幅を変えるプロパティ
        /// </summary>
        public double ChangeWidth {
            get { return (double)GetValue(ChangeWidthProperty); }
            set { SetValue(ChangeWidthProperty, value); }
        }

        private static void OnColumnWidthChanged(DependencyObject o,
                                                 DependencyPropertyChangedEventArgs e) {
            ChangeWidthColumn column = o as ChangeWidthColumn;
            if (column != null) {
                // CoerceValue re-applies ValidateWidth to the current Width, so a new MinWidth or
                // header visibility takes effect when ChangeWidth is set.
                column.CoerceValue(ChangeWidthColumn.WidthProperty);
            }
        }
        #endregion
    }
}
