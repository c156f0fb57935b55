/*
 * Supplies the same DataTemplate, TemplateCategoryArea.CategoryNameColumn, for every item,
 * ignoring both the item and its container.
 */
using System.Windows;
using System.Windows.Controls;

namespace Briradex.PoolBar.Area.TemplateView
{
    public class TemplateViewSelector1 : DataTemplateSelector
    {

        #region Override

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
                
            return TemplateCategoryArea.CategoryNameColumn;
           
        }
	

        #endregion

   }
}
