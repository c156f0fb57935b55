/*
 * Binds the Margin of a LayoutDiscTitleTextBox to a MultiBinding built from its stored margins,
 * the actual size of an image and a grid element, and the root size from its control information.
 * The constructor registers the object with its owner through AddControlProperty. AttachMBinding
 * installs the binding and DetachMBinding removes it. Sub-controls use SubControlMarginConverter
 * together with the parent's CommandInformation; other controls use ControlMarginConverter with no
 * parent.
 */
namespace Bravenia.UI.Base.PreviewInlineEdit
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.ObjectModel;
    using System.Windows.Data;
    using Control = System.Windows.Controls.Control;
    class DiscTitleTextBoxMarginProperty : IControlMBingdingProperty
    {
        LayoutDiscTitleTextBox m_PropertyOwner;
        FrameworkElement m_bindingImage;
        FrameworkElement m_bindingGrid;
        public DiscTitleTextBoxMarginProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutDiscTitleTextBox owner)
        {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;
            m_PropertyOwner = owner;
            // Registration happens in the constructor, so the owner knows each instance before any
            // binding is attached.
            m_PropertyOwner.AddControlProperty(this);
        }
        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            // ClearValue removes the locally set binding, so Margin falls back to its default or
            // styled value.
            m_PropertyOwner.ClearValue(LayoutDiscTitleTextBox.MarginProperty);
        }

        public Control PropertyOwner
        {
            get { return m_PropertyOwner; }
        }

        //margin binding
        private void AttachBindingProperty()
        {
            Collection<BindingElements> bindingElementsCollection = new Collection<BindingElements>();
            // The margin and root entries pass only a value, with empty path and name. The four
            // size entries also name ActualWidth or ActualHeight and their source element.
            BindingElements marginLeft = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginLeft, "");
            BindingElements marginTop = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginTop, "");
            BindingElements marginRight = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginRight, "");
            BindingElements marginBottom = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.MarginBottom, "");
            BindingElements imageWidth = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingImage.ActualWidth, m_bindingImage.Name);
            BindingElements gridWidth = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingGrid.ActualWidth, m_bindingGrid.Name);
            BindingElements imageHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingImage.ActualHeight, m_bindingImage.Name);
            BindingElements gridHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingGrid.ActualHeight, m_bindingGrid.Name);
            BindingElements rootWidth = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Width, "");
            BindingElements rootHeight = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Height, "");
            // The add order sets the order of the entries passed to CreateMultiBinding: left, top,
            // right and bottom margins, then image width and height, grid width and height, and
            // root width and height. This differs from the declaration order above, where grid
            // width comes before image height.
            bindingElementsCollection.Add(marginLeft);
            bindingElementsCollection.Add(marginTop);
            bindingElementsCollection.Add(marginRight);
            bindingElementsCollection.Add(marginBottom);
            bindingElementsCollection.Add(imageWidth);
            bindingElementsCollection.Add(imageHeight);
            bindingElementsCollection.Add(gridWidth);
            bindingElementsCollection.Add(gridHeight);
            bindingElementsCollection.Add(rootWidth);
            bindingElementsCollection.Add(rootHeight);
            IMultiValueConverter convert;
            CommandInformation parent = null;
            // Only sub-controls pass their parent's CommandInformation; for other controls parent
            // stays null.
            if (m_PropertyOwner.IsSubControl)
            {
                convert = new SubControlMarginConverter();
                parent = m_PropertyOwner.CommandInformation.Parent;
            }
            else
            {
                convert = new ControlMarginConverter();
            }
            MultiBinding mbinding = MultiBindingCreator.CreateMultiBinding(bindingElementsCollection, convert, parent);
            m_PropertyOwner.SetBinding(LayoutDiscTitleTextBox.MarginProperty, mbinding);
        }
    }
}
