/*
 * Event data and handlers for changes to the preview settings: the timeline preview quality and
 * the preview size option.
 */
using System;

namespace PbCore
{
    public class TimelinePreviewQualityChangedEventArgs : EventArgs
    {
        public TimelinePreviewQualityChangedEventArgs(TimelinePreviewQuality quality, bool isRaiseChangingEvent)
        {
            Quality = quality;
            IsRaiseChangingEvent = isRaiseChangingEvent;
        }

        public TimelinePreviewQuality Quality { get; private set; }

        /// <summary>
        /// Whether the change was announced beforehand with the changing event.
        /// </summary>
        public bool IsRaiseChangingEvent { get; private set; }
    }

    /// <summary>
    /// Handlers get only the event data, with no sender.
    /// </summary>
    public delegate void TimelinePreviewQualityChangedEventHandler(TimelinePreviewQualityChangedEventArgs e);

    /// <summary>
    /// Carries the size option that is now in use.
    /// </summary>
    public class PreviewSizeOptionChangedEventArgs : EventArgs
    {
        public PreviewSizeOptionChangedEventArgs(PreviewSizeOption option)
        {
            CurrentPreviewSizeOption = option;
        }

        public PreviewSizeOption CurrentPreviewSizeOption { get; private set; }
    }

    /// <summary>
    /// As with the quality event, the handler takes the event data alone.
    /// </summary>
    public delegate void PreviewSizeOptionChangedEventHandler(PreviewSizeOptionChangedEventArgs e);
}
