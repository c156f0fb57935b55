/*
 * An ObservableCollection of TemplateListItem, so bound lists are told of adds and removes.
 */
using System.Collections.ObjectModel;
namespace Briradex.PoolBar.Area.TemplateView
{
    public class TemplateListList : ObservableCollection<TemplateListItem>
    {
        #region constructor
        public TemplateListList() : base()
        {
        }
        #endregion
    }
}
