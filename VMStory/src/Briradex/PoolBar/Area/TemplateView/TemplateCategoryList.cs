/*
 * Observable list of TemplateCategoryListItem entries, so bound views see items added or removed.
 */
using System.Collections.ObjectModel;

namespace Briradex.PoolBar.Area.TemplateView
{
    public class TemplateCategoryList : ObservableCollection<TemplateCategoryListItem>
    {
    }
}
