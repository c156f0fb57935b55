/*
 * Declares the callback signatures shared by the UI layer. Menu selection passes a MenuSelectEnum
 * and navigation passes NavigateEventArgs. The started-working handler takes
 * DataEventArgs<object>, so any payload can be carried.
 */
using System;
using System.Windows;

namespace Bravenia.UI.Base
{
    internal delegate void IsUndoEnableChanged(bool isUndoEnable);

    public delegate void MenuSelectEventHandler(MenuSelectEnum selectMenu);

    public delegate void NavigateEventHandler(NavigateEventArgs e);

    public delegate void OnCheckCompleted(object sender, CheckCompletedEventArgs e);

    /// <summary>
    /// INavigator.TypeSelected uses this signature, which carries WPF RoutedEventArgs.
    /// </summary>
    public delegate void OnTypeSelected(object sender, RoutedEventArgs e);

    public delegate void PlayContextMeunClickEventHandle(object sender, EventArgs e);

    public delegate void ProgressWorkingEventHandler(object sender, ProgressWorkingEventArgs e);

    public delegate void StartedWorkingEventHandler(object sender, DataEventArgs<object> e);

    public delegate void WatchDiscWorkingEventHandler(object sender, WatchWorkingEventArgs e);
}
