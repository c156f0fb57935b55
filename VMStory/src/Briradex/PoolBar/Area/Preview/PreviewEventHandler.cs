/*
 * Declares the handler signature for preview events that carry PlayEventArgs.
 */
namespace Briradex.PoolBar.Area.Preview
{
    public delegate void PreviewEventHandler(object sender, PlayEventArgs e);
}
