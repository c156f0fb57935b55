/*
 * Binds a title text box's Margin to a MultiBinding, so its position follows the sizes of a
 * reference image and grid. The constructor stores both elements and registers itself with its
 * owner through AddControlProperty. AttachMBinding builds the binding, and DetachMBinding removes
 * it by clearing the owner's local Margin value. Sub-controls get a different converter and also
 * pass their parent's command information.
 */
#region Using Derectives

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Bravenia.UI.ctdeControl;

#endregion

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    internal class TitleTextBoxMarginProperty : IControlMBingdingProperty
    {
        public TitleTextBoxMarginProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutTitleTextBox owner)
        {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;

            // Ownerのセットと登録
            m_PropertyOwner = owner;
            m_PropertyOwner.AddControlProperty(this);
        }

        #region IControlMBingdingProperty メンバ

        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            // ClearValue removes the binding set in AttachBindingProperty, leaving Margin at its
            // default or style value.
            m_PropertyOwner.ClearValue(FrameworkElement.MarginProperty);
        }

        public Control PropertyOwner
        {
            get { return m_PropertyOwner; }
        }

        #endregion

        #region PrivateMethods

        private void AttachBindingProperty()
        {
            Collection<BindingElements> bindingElements = new Collection<BindingElements>();

            // The four margins and the root size are passed as plain values with empty property
            // and element names. They are read from the owner's control info at the moment of
            // attaching.
            BindingElements _Left   = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginLeft, "");
            BindingElements _Top    = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginTop, "");
            BindingElements _Right  = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginRight, "");
            BindingElements _Bottom = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginBottom, "");

            // These four entries name an element and its ActualWidth or ActualHeight property,
            // along with the element's current value.
            BindingElements _imageWidth = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingImage.ActualWidth, m_bindingImage.Name);
            BindingElements _gridWidth = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingGrid.ActualWidth, m_bindingGrid.Name);
            BindingElements _imageHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingImage.ActualHeight, m_bindingImage.Name);
            BindingElements _gridHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingGrid.ActualHeight, m_bindingGrid.Name);

            BindingElements _rootWidth  = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Width, "");
            BindingElements _rootHeight = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Height, "");

            // A multi-value converter receives values in the order they were added. This order is
            // margins, then image width and height, then grid width and height, then root width
            // and height. It must match the indexes the converter reads, and it differs from the
            // declaration order above.
            bindingElements.Add(_Left);
            bindingElements.Add(_Top);
            bindingElements.Add(_Right);
            bindingElements.Add(_Bottom);

            bindingElements.Add(_imageWidth);
            bindingElements.Add(_imageHeight);
            bindingElements.Add(_gridWidth);
            bindingElements.Add(_gridHeight);

            bindingElements.Add(_rootWidth);
            bindingElements.Add(_rootHeight);

            IMultiValueConverter converter;
            CommandInformation parent = null;
            // Only sub-controls pass a parent. Top-level controls pass null to CreateMultiBinding.
            if (m_PropertyOwner.IsSubControl)
            {
                converter = new SubControlMarginConverter();
                parent = m_PropertyOwner.CommandInformation.Parent;
            }
            else converter = new ControlMarginConverter();

            MultiBinding mBind = MultiBindingCreator.CreateMultiBinding(bindingElements, converter, parent);
            m_PropertyOwner.SetBinding(FrameworkElement.MarginProperty, mBind);
        }

        #endregion

        #region Members

        private LayoutTitleTextBox m_PropertyOwner;
        private FrameworkElement m_bindingImage;
        private FrameworkElement m_bindingGrid;

        #endregion
    }
}
