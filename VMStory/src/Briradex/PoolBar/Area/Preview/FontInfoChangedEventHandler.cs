/*
 * Declares the handler signature for events that carry FontInfoChangedEventArgs.
 */
namespace Briradex.PoolBar.Area.Preview
{
    public delegate void FontInfoChangedEventHandler(object sender, FontInfoChangedEventArgs e);
}
