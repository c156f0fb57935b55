/*
 * Binds a LayoutTitleTextBox's Height to a multi-binding over its configured height, the preview
 * image and grid ActualHeight, and the root height. The constructor's registration with the owner
 * attaches the binding at once, because AddControlProperty calls AttachMBinding. The owner's
 * ClearControlPropertys later calls DetachMBinding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Same height binding as the disc title variant, but for a LayoutTitleTextBox. Registers
    /// itself with the owner on construction.
    /// </summary>
    class TitleTextBoxHeightProperty : IControlMBingdingProperty
    {
        public TitleTextBoxHeightProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutTitleTextBox owner)
        {
            this.m_bindingImage = bindingImage;
            this.m_bindingGrid = bindingGrid;
            this.m_PropertyOwner = owner;

            // The three fields must be set before this call, because AddControlProperty runs
            // AttachMBinding immediately and that reads them.
            this.m_PropertyOwner.AddControlProperty(this);
        }

        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            // ClearValue removes the multi-binding set by AttachBindingProperty, so Height falls
            // back to its default or style value.
            m_PropertyOwner.ClearValue(FrameworkElement.HeightProperty);
        }

        #region Private Functions

        /// <summary>
        ///  properties:
        /// FrameworkElement.Height
        /// </summary>
        private void AttachBindingProperty()
        {
            // Binding element order must match what the height converters expect: own height,
            // image, grid, root height.
            Collection<BindingElements> m_BindingElementList = new Collection<BindingElements>();

            // The first and last entries have no path or source name and carry fixed values taken
            // from the command information.
            BindingElements instElementHeight = new BindingElements("", this.m_PropertyOwner.CommandInformation.ContorlInfo.Height, "");

            // These two entries name their element and use ActualHeight as the path; the current
            // ActualHeight is passed as well.
            BindingElements imgElementHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingImage.ActualHeight, m_bindingImage.Name);
            BindingElements gridElementHeight = new BindingElements(FrameworkElement.ActualHeightProperty.Name, m_bindingGrid.ActualHeight, m_bindingGrid.Name);

            BindingElements SubElementHeight = new BindingElements("", this.m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Height, ""); 

            m_BindingElementList.Add(instElementHeight);
            m_BindingElementList.Add(imgElementHeight);
            m_BindingElementList.Add(gridElementHeight);
            m_BindingElementList.Add(SubElementHeight);


            // Sub-controls use a converter that takes the root size into account.
            IMultiValueConverter converter;
            if (this.m_PropertyOwner.IsSubControl)
            {
                converter = new SubControlHeightConverter();
            }
            else
            {
                converter = new ControlHeightConverter();
            }

            // SetBinding replaces any earlier local Height value or binding, so attaching again
            // leaves only the newest binding.
            MultiBinding m_heightMultiBinding = MultiBindingCreator.CreateMultiBinding(m_BindingElementList, converter);
            this.m_PropertyOwner.SetBinding(FrameworkElement.HeightProperty, m_heightMultiBinding);
        }
        #endregion

        public Control PropertyOwner
        {
            get { return m_PropertyOwner; }
        }

        /// <summary>
        /// The owner is typed as LayoutTitleTextBox to reach CommandInformation and IsSubControl;
        /// PropertyOwner exposes it only as a Control.
        /// </summary>
        LayoutTitleTextBox m_PropertyOwner;
        FrameworkElement m_bindingImage;
        FrameworkElement m_bindingGrid;
    }
}
