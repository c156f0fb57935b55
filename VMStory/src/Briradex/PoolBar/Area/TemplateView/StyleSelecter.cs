/*
 * Two WPF style selectors that ignore both the item and the container and return one shared static
 * style: the category style from TemplateCategoryArea or the template style from TemplateListArea.
 */
using System.Windows;
using System.Windows.Controls;

namespace Briradex.PoolBar.Area.TemplateView
{
    class TemplateStyleSelector1 : StyleSelector
    {
        /// <summary>
        /// カテゴリで指定したスタイルを取得
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns>カテゴリで取得したスタイル</returns>
        public override System.Windows.Style SelectStyle(object item, System.Windows.DependencyObject container)
        {
            // Returns whatever TemplateCategoryStyle holds at call time, so it must be assigned
            // before items are styled.
            return TemplateCategoryArea.TemplateCategoryStyle;
        }
    }

    class TemplateStyleSelector2 : StyleSelector
    {
        /// <summary>
        /// テンプレートリストで指定したスタイルを取得
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns>テンプレートリストで指定したスタイル</returns>
        public override System.Windows.Style SelectStyle(object item, System.Windows.DependencyObject container)
        {
            // Same rule for TemplateStyle: every list item gets it unchanged.
            return TemplateListArea.TemplateStyle;
        }
    }
}
