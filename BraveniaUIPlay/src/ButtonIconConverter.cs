/*
 * Two one-way WPF value converters turn a bound bool into a Visibility for button icons. The
 * enable converter shows the element for true and the disable converter shows it for false; both
 * collapse it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// 有効状態のボタンアイコン表示用コンバーター
  /// </summary>
  public class EnableButtonIconConverter : IValueConverter
  {
    /// <summary>
    /// trueの場合に表示します
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The unboxing cast requires a bool: a value of any other type throws InvalidCastException,
      // and null throws NullReferenceException.
      bool isVisible = (bool)value;
      if (isVisible)
      {
        return Visibility.Visible;
      }
      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Because ConvertBack returns null, these converters work only in one-way bindings.
      return null;
    }
  }

  /// <summary>
  /// 無効状態のボタンアイコン表示用コンバーター
  /// </summary>
  public class DisableButtonIconConverter : IValueConverter
  {
    /// <summary>
    /// falseの場合に表示します
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      bool isVisible = !(bool)value;
      if (isVisible)
      {
        return Visibility.Visible;
      }
      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
