/*
 * Declares the handler signature for template-category events that carry
 * TemplateCategoryAreaEventArgs.
 */
namespace Briradex.PoolBar.Area.TemplateView
{
    public delegate void PTemplateCategoryAreaHandler(object sender, TemplateCategoryAreaEventArgs e);
}
