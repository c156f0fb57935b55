/*
 * Handler signature for events carrying CommonFontUseChangedEventArgs.
 */
namespace Briradex.PoolBar.Area.Preview
{
    public delegate void CommonFontUseChangedEventHandler(object sender, CommonFontUseChangedEventArgs e);
}
