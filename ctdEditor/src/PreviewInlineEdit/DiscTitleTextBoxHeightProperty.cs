/*
 * Binds the disc title text box's Height to four values: the control's own height, the actual
 * heights of an image and a grid, and the root height. The binding is a MultiBinding through a
 * height converter. The constructor registers the object with its owner box through
 * AddControlProperty. AttachMBinding creates the binding and DetachMBinding removes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class DiscTitleTextBoxHeightProperty : IControlMBingdingProperty
    {
        public DiscTitleTextBoxHeightProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutDiscTitleTextBox owner)
        {
            this.m_bindingImage = bindingImage;
            this.m_bindingGrid = bindingGrid;
            this.m_PropertyOwner = owner;

            this.m_PropertyOwner.AddControlProperty(this);
        }

        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            // Clearing the local value also removes the binding set in AttachBindingProperty.
            m_PropertyOwner.ClearValue(FrameworkElement.HeightProperty);
        }

        #region Private Functions

        /// <summary>
        ///  properties:
        /// FrameworkElement.Height
        /// </summary>
        private void AttachBindingProperty()
        {
            Collection<BindingElements> m_BindingElementList = new Collection<BindingElements>();

            // The control height and the root height are added with no property name and no
            // element name, only a value. The image and grid entries name an element and its
            // ActualHeight.
            BindingElements instElementHeight = new BindingElements("", this.m_PropertyOwner.CommandInformation.ContorlInfo.Height, "");

            BindingElements imgElementHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingImage.ActualHeight, m_bindingImage.Name);
            BindingElements gridElementHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingGrid.ActualHeight, m_bindingGrid.Name);

            BindingElements SubElementHeight = new BindingElements("", this.m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Height, "");

            // The converter receives the values in this list order: control height, image height,
            // grid height, root height.
            m_BindingElementList.Add(instElementHeight);
            m_BindingElementList.Add(imgElementHeight);
            m_BindingElementList.Add(gridElementHeight);
            m_BindingElementList.Add(SubElementHeight);


            IMultiValueConverter converter;
            // Sub-controls use their own converter and other controls use the general height
            // converter. Both receive the same four inputs.
            if (this.m_PropertyOwner.IsSubControl)
            {
                converter = new SubControlHeightConverter();
            }
            else
            {
                converter = new ControlHeightConverter();
            }

            MultiBinding m_heightMultiBinding = MultiBindingCreator.CreateMultiBinding(m_BindingElementList, converter);
            this.m_PropertyOwner.SetBinding(FrameworkElement.HeightProperty, m_heightMultiBinding);
        }
        #endregion

        public Control PropertyOwner
        {
            get { return m_PropertyOwner; }
        }

        LayoutDiscTitleTextBox m_PropertyOwner;
        FrameworkElement m_bindingImage;
        FrameworkElement m_bindingGrid;
    }
}
