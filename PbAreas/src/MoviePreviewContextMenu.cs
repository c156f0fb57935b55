/*
 * Builds the player's context menu in code from two submenus of SingleSelectedMenuItem entries,
 * marked through IsGroupChecked. A size item calls PbProjectMgr.SetPreviewSize directly, while a
 * quality item goes through ChangeQuality. The marks follow the two change handlers, which the
 * constructor runs once with the current settings and then registers with PbProjectMgr.
 */
using System.Windows;
using System.Windows.Controls;
using PbControls;
using PbCore;

namespace PbAreas
{
    /// <summary>
    /// The context menu of the timeline player: the picture size (actual pixels or fitted to
    /// the window) and the preview quality. It follows the project's settings through the
    /// handlers it registers (the player takes them off again when it unloads).
    /// </summary>
    public class MoviePreviewContextMenu : ContextMenu
    {
        private readonly SingleSelectedMenuItem m_ActualPixels;
        private readonly SingleSelectedMenuItem m_FitWindow;
        private readonly MenuItem m_Quality;
        private readonly SingleSelectedMenuItem m_Standard;
        private readonly SingleSelectedMenuItem m_High;
        private readonly SingleSelectedMenuItem m_ExtraHigh;

        public MoviePreviewContextMenu()
        {
            MenuItem size = new MenuItem { Header = "Size" };
            m_ActualPixels = AddItem(size, "Actual pixels", delegate { PbProjectMgr.SetPreviewSize(PreviewSizeOption.Actual); });
            m_FitWindow = AddItem(size, "Fit to window", delegate { PbProjectMgr.SetPreviewSize(PreviewSizeOption.FitToWindow); });
            Items.Add(size);

            m_Quality = new MenuItem { Header = "Quality" };
            // Quality clicks go through ChangeQuality rather than straight to PbProjectMgr, so the
            // equality check and the queued change apply to them.
            m_Standard = AddItem(m_Quality, "Standard", delegate { ChangeQuality(TimelinePreviewQuality.Standard); });
            m_High = AddItem(m_Quality, "High", delegate { ChangeQuality(TimelinePreviewQuality.High); });
            m_ExtraHigh = AddItem(m_Quality, "Extra high", delegate { ChangeQuality(TimelinePreviewQuality.ExtraHigh); });
            Items.Add(m_Quality);

            // Runs the handlers once by hand, so the marks match the settings already in effect
            // before any change is reported.
            OnMoviePreviewSizeOptionChanged(new PreviewSizeOptionChangedEventArgs(PbProjectMgr.GetPreviewSize()));
            OnTimelinePreviewQualityChanged(new TimelinePreviewQualityChangedEventArgs(PbProjectMgr.GetTimelinePreviewQuality(), false));
            PbProjectMgr.RegisteMoviePreviewSizeOptionChanged(OnMoviePreviewSizeOptionChanged);
            PbProjectMgr.RegisteTimelinePreviewQualityChanged(OnTimelinePreviewQualityChanged);
        }

        /// <summary>The quality items are offered only while the timeline (not a file) is played.</summary>
        public bool IsEnabledQualityItem
        {
            // Only the Quality submenu is switched; the Size items stay usable.
            get { return m_Quality.IsEnabled; }
            set { m_Quality.IsEnabled = value; }
        }

        public void OnMoviePreviewSizeOptionChanged(PreviewSizeOptionChangedEventArgs e)
        {
            // An option outside the listed cases leaves every mark as it was; the quality handler
            // below behaves the same way.
            switch (e.CurrentPreviewSizeOption)
            {
                case PreviewSizeOption.Actual:
                    m_ActualPixels.IsGroupChecked = true;
                    break;
                case PreviewSizeOption.FitToWindow:
                    m_FitWindow.IsGroupChecked = true;
                    break;
            }
        }

        public void OnTimelinePreviewQualityChanged(TimelinePreviewQualityChangedEventArgs e)
        {
            switch (e.Quality)
            {
                case TimelinePreviewQuality.Standard:
                    m_Standard.IsGroupChecked = true;
                    break;
                case TimelinePreviewQuality.High:
                    m_High.IsGroupChecked = true;
                    break;
                case TimelinePreviewQuality.ExtraHigh:
                    m_ExtraHigh.IsGroupChecked = true;
                    break;
            }
        }

        private void ChangeQuality(TimelinePreviewQuality quality)
        {
            // Choosing the quality already in effect does nothing.
            if (PbProjectMgr.GetTimelinePreviewQuality() != quality)
            {
                // Queued so that the menu closes before the change runs.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Threading.ThreadStart(() => PbProjectMgr.ChangeQuality(quality, true)));
            }
        }

        /// <summary>
        /// Creates one item, wires its click and appends it under the given parent, returning it so
        /// the caller can keep it for later check marks.
        /// </summary>
        private static SingleSelectedMenuItem AddItem(MenuItem parent, string header, RoutedEventHandler click)
        {
            SingleSelectedMenuItem item = new SingleSelectedMenuItem { Header = header };
            item.Click += click;
            parent.Items.Add(item);
            return item;
        }
    }
}
