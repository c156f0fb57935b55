/*
 * Declares the handler signature for bottom-area events that carry BottomAreaEventArgs.
 */
namespace Briradex.PoolBar.Area.TemplateView
{
    public delegate void PBottomAreaHandler(object sender, BottomAreaEventArgs e);
}
