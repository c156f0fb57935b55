/*
 * Defines how an inline-edit control is assembled. An IDynamicControl collects property-binding
 * objects and event-operation objects, each of which attaches to and detaches from the Control it
 * owns. It also exposes its command information and whether it is a sub-control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// 同じ種類のPropertyをAnimationさせたい場合は、これを使用して、Attachさせる
    /// </summary>
    internal interface IControlMBingdingProperty
    {
        void AttachMBinding();

        void DetachMBinding();

        Control PropertyOwner { get;}
    }
    internal interface IControlOperation
    {
        void AttachEvent();

        void DetachEvent();

        Control EventOwner { get; }
    }
    internal interface IDynamicControl
    {
        void AddControlProperty(IControlMBingdingProperty controlProperty);

        void ClearControlPropertys();

        void AddControlOperation(IControlOperation controlOperation);

        void ClearControlOperations();

        CommandInformation CommandInformation
        {
            get;
        }

        bool IsSubControl
        {
            get;
        }
    }
}
