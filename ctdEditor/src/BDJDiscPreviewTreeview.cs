/*
 * Tree view that keeps ScrollListView's scroll handling and wraps each plain item in a
 * BDJDiscPreviewTreeviewItem container; items that already are one serve as their own container.
 */
using System.Windows;
using Bravenia.UI.Base;

namespace Bravenia.UI.Base
{
    public class BDJDiscPreviewTreeview : ScrollListView
    {


        public BDJDiscPreviewTreeview()
            : base()
        {
            
        }



        protected override DependencyObject GetContainerForItemOverride()
        {
            BDJDiscPreviewTreeviewItem item = new BDJDiscPreviewTreeviewItem();
            return item;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is BDJDiscPreviewTreeviewItem);
        }
    }
}
