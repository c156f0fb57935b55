/*
 * Switches a button's tooltip between a default text and a changed text as its ChangeStatus moves
 * between Default and Change. It builds on the click toggle in ChangeButtonBase. Empty texts leave
 * the current tooltip in place, while a null default clears it.
 */
using System.Windows;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// ボタンの処理
  /// </summary>
  internal class ImageToolTipChangeButton : ChangeButtonBase
  {
    #region 依存プロパティ

    public static readonly DependencyProperty DefaultToolTipProperty =
      DependencyProperty.Register("DefaultToolTip", typeof(string), typeof(ImageToolTipChangeButton),
                                  new UIPropertyMetadata(string.Empty, DefaultToolTipPropertyChanged));

    /// <summary>
    /// DefaultToolTipを保持します。
    /// </summary>
    public string DefaultToolTip
    {
      get
      {
        return (string)GetValue(DefaultToolTipProperty);
      }
      set
      {
        SetValue(DefaultToolTipProperty, value);
      }
    }

    /// <summary>
    /// 依存プロパティの変更を通知するためのコールバックです。
    /// </summary>
    private static void DefaultToolTipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var button = d as ImageToolTipChangeButton;
      // A null default clears the tooltip, but an empty string leaves whatever tooltip is already
      // shown.
      if (null == e.NewValue)
      {
        button.ToolTip = string.Empty;
        return;
      }
      // A new default text is shown at once, even while the status is Change, until the next
      // status change applies the matching text.
      if (false == string.IsNullOrEmpty(e.NewValue.ToString()))
      {
        button.ToolTip = e.NewValue.ToString();
      }
    }

    public static readonly DependencyProperty ChangedToolTipProperty =
      DependencyProperty.Register("ChangedToolTip", typeof(string), typeof(ImageToolTipChangeButton),
                                  new UIPropertyMetadata(string.Empty));

    /// <summary>
    /// ChangedToolTipを保持します。
    /// </summary>
    public string ChangedToolTip
    {
      get
      {
        return (string)GetValue(ChangedToolTipProperty);
      }
      set
      {
        SetValue(ChangedToolTipProperty, value);
      }
    }

    #endregion

    /// <summary>
    /// ステータス変更の処理
    /// </summary>
    /// <param name="e">ChangeStatus</param>
    protected override void OnStatusChanged(ChangeStatusChangedEventArgs e)
    {
      switch (e.Status)
      {
        case ChangeStatus.Default:
          if (false == string.IsNullOrEmpty(DefaultToolTip))
          {
            ToolTip = DefaultToolTip;
          }
          break;
        case ChangeStatus.Change:
          if (false == string.IsNullOrEmpty(ChangedToolTip))
          {
            ToolTip = ChangedToolTip;
          }
          break;
      }
      // The tooltip is updated before the base method raises ChangeStatusChanged, so subscribers
      // see the new tooltip. Statuses other than Default and Change leave the tooltip unchanged.
      base.OnStatusChanged(e);
    }
  }
}
