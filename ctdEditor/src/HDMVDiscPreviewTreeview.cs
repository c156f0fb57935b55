/*
 * Tree view that keeps ScrollListView's scroll handling and wraps each plain item in an
 * HDMVDiscPreviewTreeviewItem container; items that already are one serve as their own container.
 */
using System.Windows;
using Bravenia.UI.Base;

namespace Bravenia.UI.Base
{
    public class HDMVDiscPreviewTreeview : ScrollListView
    {


        public HDMVDiscPreviewTreeview()
            : base()
        {
            
        }



        protected override DependencyObject GetContainerForItemOverride()
        {
            HDMVDiscPreviewTreeviewItem item = new HDMVDiscPreviewTreeviewItem();
            return item;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is HDMVDiscPreviewTreeviewItem);
        }
    }
}
