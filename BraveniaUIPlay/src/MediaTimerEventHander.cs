/*
 * Handler signature for an IMediaTimer's Started, Stoped, Progressing and Ended events.
 */
namespace Bravenia.UI.Play
{
    public delegate void MediaTimerEventHander(object sender, MediaTimerEventArgs e);
}
