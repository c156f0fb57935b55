/*
 * Declares the handler signature for drags held near a list's edge.
 */
namespace PbControls
{
    public delegate void DragOutLineEventHandler(object sender, DragOutLineEventArgs e);
}
