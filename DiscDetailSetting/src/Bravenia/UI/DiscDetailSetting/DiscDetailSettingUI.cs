/*
 * Declares the delegate types for the disc detail setting UI: a progress callback taking a double,
 * and sender-plus-args handlers for aspect, progress-finished and value events.
 */
using System;

namespace Bravenia.UI.DiscDetailSetting
{
    public delegate void MovieAspectChangedEventHandler(object sender, EventArgs e);

    public delegate void ProgressCallBack(double progress);

    public delegate void ProgressFinishedEventHandler(object sender, ProgressFinishedEventArgs e);

    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs e);
}
