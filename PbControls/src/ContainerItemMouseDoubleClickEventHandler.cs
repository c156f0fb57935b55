/*
 * Declares the handler signature used for double-clicks on ActiveListItem containers.
 */
namespace PbControls
{
    public delegate void ContainerItemMouseDoubleClickEventHandler(object sender, ContainerItemMouseDoubleClickEventArgs e);
}
