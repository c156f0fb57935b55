/*
 * Binds a LayoutButton's Height to a MultiBinding of four sources, and a converter turns them into
 * the height shown in the preview. The constructor registers the object with its button.
 * AttachMBinding sets the binding and DetachMBinding removes it, so the owner can switch the
 * binding on and off.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// The Binding of a LayoutButton's Height, as ButtonWidthProperty makes its Width: the stored
    /// height, the image's and the grid's actual height and the root height, in that order.
    /// </summary>
    internal class ButtonHeightProperty : IControlMBingdingProperty
    {
        private LayoutButton m_PropertyOwner;
        private FrameworkElement m_bindingImage;
        private FrameworkElement m_bindingGrid;

        public ButtonHeightProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutButton owner)
        {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;
            m_PropertyOwner = owner;
            m_PropertyOwner.AddControlProperty(this);
        }

        public void AttachMBinding()
        {
            // The converters read the values by position, so the order must stay stored height,
            // image, grid, root. The first and last entries carry no element name and enter as
            // fixed numbers.
            Collection<BindingElements> bindingElements = new Collection<BindingElements>();
            bindingElements.Add(new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.Height, ""));
            bindingElements.Add(new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingImage.ActualHeight, m_bindingImage.Name));
            bindingElements.Add(new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingGrid.ActualHeight, m_bindingGrid.Name));
            bindingElements.Add(new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Height, ""));

            IMultiValueConverter converter;
            if (m_PropertyOwner.IsSubControl)
            {
                // SubControlHeightConverter computes stored × image ÷ root + 1.5 and ignores the
                // grid: stored 100, image 50 and root 200 give 26.5.
                converter = new SubControlHeightConverter();
            }
            else
            {
                converter = new ControlHeightConverter();
            }

            MultiBinding multiBinding = MultiBindingCreator.CreateMultiBinding(bindingElements, converter);
            m_PropertyOwner.SetBinding(FrameworkElement.HeightProperty, multiBinding);
        }

        public void DetachMBinding()
        {
            // Clearing the local value removes the binding, so Height falls back to styles or
            // defaults.
            m_PropertyOwner.ClearValue(FrameworkElement.HeightProperty);
        }

        public Control PropertyOwner
        {
            get { return m_PropertyOwner; }
        }
    }
}
