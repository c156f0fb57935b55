/*
 * Handler signature for an IPreviewTimeline's events, Waitting included.
 */
namespace Bravenia.UI.Play
{
    public delegate void TimelineEventHandler(object sender, TimelineEventArgs e);
}
