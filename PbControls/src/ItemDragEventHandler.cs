/*
 * Handler signature for a routed drop onto one item.
 */
namespace PbControls
{
    public delegate void ItemDragEventHandler(object sender, ItemDragEventArgs e);
}
