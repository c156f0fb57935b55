/*
 * Handler for a colour button's new brush and its ARGB code.
 */
namespace PbControls
{
    public delegate void SelectedBrushChangedEventHandler(object sender, SelectedBrushChangedEventArgs e);
}
