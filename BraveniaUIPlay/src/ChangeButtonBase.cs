/*
 * Provides a WPF button with a two-state ChangeStatus that flips between Default and Change on
 * each click and raises ChangeStatusChanged when a non-negative status is assigned. The
 * dependency-property callback sends binding and style updates through the CLR setter, so those
 * updates raise the event too. ErrorChangeStatus re-raises the event with the current status. When
 * IsChangeStatusBinds is true, a click leaves the status alone, so the status changes only from
 * outside. Derived buttons override OnStatusChanged to update their appearance.
 */
using System.Windows;
using System.Windows.Controls;
using Bravenia.Utility;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// 内部用Event
  /// </summary>
  public class ChangeButtonBase : Button
  {
    public static readonly DependencyProperty ErrorChangeStatusProperty =
      DependencyProperty.Register("ErrorChangeStatus", typeof(bool), typeof(ChangeButtonBase),
                                  new UIPropertyMetadata(false));

    /// <summary>
    /// デバイス連結失敗状態
    /// </summary>
    public bool ErrorChangeStatus
    {
      get
      {
        return (bool)GetValue(ErrorChangeStatusProperty);
      }
      set
      {
        SetValue(ErrorChangeStatusProperty, value);
        // Setting the error flag re-raises ChangeStatusChanged with the unchanged status so
        // subscribers can refresh. A value that a binding sets through SetValue skips this setter
        // and raises nothing.
        OnStatusChanged(ChangeStatus);
      }
    }

    #region ChangeStatus Property

    /// <summary>
    /// ChangeStatus Propertyを表すものです
    /// </summary>
    public static readonly DependencyProperty ChangeStatusProperty =
      DependencyProperty.Register("ChangeStatus", typeof(ChangeStatus), typeof(ChangeButtonBase),
                                  new UIPropertyMetadata(ChangeStatusPropertyChangedCallback));

    /// <summary>
    /// Status変更プロパティ
    /// </summary>
    public ChangeStatus ChangeStatus
    {
      get
      {
        return (ChangeStatus)GetValue(ChangeStatusProperty);
      }
      set
      {
        SetValue(ChangeStatusProperty, value);
        OnStatusChanged(ChangeStatus);
      }
    }

    /// <summary>
    /// 依存プロパティの変更を通知するためのコールバックです。
    /// </summary>
    private static void ChangeStatusPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var button = (ChangeButtonBase)d;
      // Bindings and styles call SetValue directly and bypass the CLR setter, so assigning through
      // the setter here is what raises ChangeStatusChanged for them. The inner SetValue stores an
      // equal value, so it does not re-enter this callback.
      button.ChangeStatus = (ChangeStatus)e.NewValue;
    }
    #endregion

    #region ChangeStatusBinds Property

    /// <summary>
    /// Status変更プロパティ
    /// </summary>
    public static readonly DependencyProperty IsChangeStatusBindsProperty =
    DependencyProperty.Register("IsChangeStatusBinds", typeof(bool), typeof(ChangeButtonBase),
                                new UIPropertyMetadata(false));

    /// <summary>
    /// Status変更プロパティ
    /// </summary>
    public bool IsChangeStatusBinds
    {
      get
      {
        return (bool)GetValue(IsChangeStatusBindsProperty);
      }
      set
      {
        SetValue(IsChangeStatusBindsProperty, value);
      }
    }

    #endregion

    #region Event

    /// <summary>
    /// ChangeStatusChangedEventHandler Eventです
    /// </summary>
    public event ChangeStatusChangedEventHandler ChangeStatusChanged;

    /// <summary>
    /// ChangeStatusChangedEventEventを通知するためのメソッドです。
    /// </summary>
    /// <param name="e">ChangeStatusChangedEventEventのイベントクラスです。</param>
    protected virtual void OnStatusChanged(ChangeStatusChangedEventArgs e)
    {
      if (null != ChangeStatusChanged)
      {
        ChangeStatusChanged(this, e);
      }
    }

    /// <summary>
    /// ChangeStatusChangedEventEventを通知するためのメソッドです。
    /// </summary>
    /// <param name="ChangeStatus">ChangeStatusです。</param>
    private void OnStatusChanged(ChangeStatus ChangeStatus)
    {
      // Negative status values are not reported, so subscribers only see statuses whose underlying
      // value is zero or more.
      if (0 <= (int)ChangeStatus)
      {
        OnStatusChanged(new ChangeStatusChangedEventArgs(ChangeStatus));
      }
    }

    /// <summary>
    /// OnClickイベント処理
    /// </summary>
    protected override void OnClick()
    {

      if (false == IsChangeStatusBinds)
      {
        // The toggle runs before base.OnClick, so Click handlers and the button's command already
        // see the new status.
        ChangeStyle();
      }
      base.OnClick();
    }

    #endregion

    /// <summary>
    /// スタイルを変更します
    /// </summary>
    protected virtual void ChangeStyle()
    {
      switch (ChangeStatus)
      {
        case ChangeStatus.Default:
          ChangeStatus = ChangeStatus.Change;
          break;
        case ChangeStatus.Change:
          ChangeStatus = ChangeStatus.Default;
          break;
        // A status other than Default or Change is left as it is on click.
        default:
          break;
      }
    }
  }
}
