/*
 * Splits layout into a strategy, which computes the dynamic controls to place, and a factory,
 * which creates and tears down the whole layout.
 */
using System.Collections.ObjectModel;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// レイアウトのアルゴリズムを担当する
    /// </summary>
    internal interface ILayoutStrategy
    {
        Collection<IDynamicControl> ProcessLayout();
    }

    /// <summary>
    /// 全体のアルゴリズムをイベント、animation等を管理する
    /// </summary>
    internal interface ILayoutFactory
    {
        void CreateLayout();

        void DestoryLayout();
    }
}
