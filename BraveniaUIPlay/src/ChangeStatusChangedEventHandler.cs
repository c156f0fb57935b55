/*
 * Handler signature for status changes reported with ChangeStatusChangedEventArgs.
 */
namespace Bravenia.UI.Play
{
    public delegate void ChangeStatusChangedEventHandler(object sender, ChangeStatusChangedEventArgs e);
}
