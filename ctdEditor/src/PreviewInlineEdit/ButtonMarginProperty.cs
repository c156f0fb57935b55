/*
 * Binds a LayoutButton's Margin through a MultiBinding built from the button's margin values, the
 * current size of an image element and a grid element, and the XML root resolution. The
 * constructor registers the object with the owning button. The owner then calls AttachMBinding to
 * set the binding and DetachMBinding to remove it. Sub-controls use SubControlMarginConverter and
 * pass their parent CommandInformation. Other controls use ControlMarginConverter with no owner.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    internal class ButtonMarginProperty : IControlMBingdingProperty
    {
        private LayoutButton m_PropertyOwner;
        
        private FrameworkElement m_bindingImage;

        private FrameworkElement m_bindingGrid;

        public ButtonMarginProperty( FrameworkElement bindingImage,FrameworkElement bindingGrid,LayoutButton owner)
        {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;

            m_PropertyOwner = owner;
            // Registering here hands the owner this object, so the owner can attach and detach it
            // along with its other control properties.
            m_PropertyOwner.AddControlProperty(this);
        }

        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            // ClearValue removes the binding set in AttachBindingProperty as well as any local
            // Margin value.
            m_PropertyOwner.ClearValue(FrameworkElement.MarginProperty);
        }

        public Control PropertyOwner
        {
            get
            {
                return m_PropertyOwner;
            }
        }

        private void AttachBindingProperty()
        {
            // The list order is fixed by the Add calls below: four margins, then image width and
            // height, grid width and height, and root width and height.
            Collection<BindingElements> be = new Collection<BindingElements>();

            BindingElements buttonLeft = new BindingElements(string.Empty, m_PropertyOwner.CommandInformation.ContorlInfo.MarginLeft, string.Empty); // Left
            BindingElements buttonTop = new BindingElements(string.Empty, m_PropertyOwner.CommandInformation.ContorlInfo.MarginTop, string.Empty); // Top
            BindingElements buttonRight = new BindingElements(string.Empty, m_PropertyOwner.CommandInformation.ContorlInfo.MarginRight, string.Empty); // Right
            BindingElements buttonBottom = new BindingElements(string.Empty, m_PropertyOwner.CommandInformation.ContorlInfo.MarginBottom, string.Empty); // Bottom

            // These entries carry a property name and an element name next to the current value.
            // The margin and root-size entries carry empty names. ActualWidth and ActualHeight are
            // 0 until the element has been laid out.
            BindingElements imageWidth = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingImage.ActualWidth, m_bindingImage.Name); //Parent Width
            BindingElements imageHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingImage.ActualHeight, m_bindingImage.Name); // Parent height

            BindingElements gridWidth = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingGrid.ActualWidth, m_bindingGrid.Name); //root Width
            BindingElements gridHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingGrid.ActualHeight, m_bindingGrid.Name); // root height

            BindingElements xmlWidth = new BindingElements(string.Empty, m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Width, string.Empty); // xml Resolution width
            BindingElements xmlHeight = new BindingElements(string.Empty, m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Height, string.Empty); // xml Resolution height

            be.Add(buttonLeft);
            be.Add(buttonTop);
            be.Add(buttonRight);
            be.Add(buttonBottom);

            be.Add(imageWidth);
            be.Add(imageHeight);

            be.Add(gridWidth);
            be.Add(gridHeight);

            be.Add(xmlWidth);
            be.Add(xmlHeight);
            

            IMultiValueConverter multiConverter;

            CommandInformation owner = null;

            // Only a sub-control passes its parent CommandInformation. Otherwise owner stays null.
            if(m_PropertyOwner.IsSubControl)
            {
                multiConverter = new SubControlMarginConverter();
                owner = m_PropertyOwner.CommandInformation.Parent;
            }
            else
            {
                multiConverter = new ControlMarginConverter();
            }
                
            MultiBinding margin = MultiBindingCreator.CreateMultiBinding(be, multiConverter,owner)  ; 
            m_PropertyOwner.SetBinding(FrameworkElement.MarginProperty, margin);
        }
    }
}
