/*
 * Helper objects that give a disc title or title text box its width binding and its text-changed
 * handler. Each registers itself with its owner control in its constructor, and the owner later
 * calls Attach or Detach on it. The width objects combine the control's stored width, the current
 * ActualWidth of a named image and a named grid, and the root width in a MultiBinding. Its
 * converter depends on whether the owner is a sub control, and detaching clears Width. The
 * text-changed object hooks the owner's TextChanged to the owner's command processor.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Bravenia.Logic.DiscEditor;
using Temujin.Model;
using Bravenia.UI.Base;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /*      ***      Editor的组件绑定属性      ***       */

    //disctitle的绑定属性对象
    class DiscTitleTextBoxWidthProperty : IControlMBingdingProperty
    {
        private LayoutDiscTitleTextBox m_PropertyOwner;
        private FrameworkElement m_bindingImage;
        private FrameworkElement m_bindingGrid;

        /// <summary>
        /// The image and grid must already have their Name and a measured ActualWidth when
        /// AttachMBinding runs, because both are read then.
        /// </summary>
        public DiscTitleTextBoxWidthProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid,LayoutDiscTitleTextBox owner)
        {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;
            m_PropertyOwner = owner;
            // Registration happens during construction, so creating the object is enough to add it
            // to the owner's property list.
            m_PropertyOwner.AddControlProperty(this);
        }

        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            // TextBox.WidthProperty, StackPanel.WidthProperty and FrameworkElement.WidthProperty
            // are the same dependency property, so this removes the width binding set by
            // AttachBindingProperty.
            m_PropertyOwner.ClearValue(TextBox.WidthProperty);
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
            Collection<BindingElements> bindings = new Collection<BindingElements>();

            // The first and last entries pass empty strings for both names, unlike the middle two.
            // The order here is the order the converter receives values in, so keep it in step
            // with the converters.
            BindingElements elements = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.Width, "");
            // Image.ActualWidthProperty is FrameworkElement.ActualWidthProperty, so its name is
            // "ActualWidth"; the element's current ActualWidth and its Name go with it.
            BindingElements bindingImage = new BindingElements(Image.ActualWidthProperty.Name, m_bindingImage.ActualWidth, m_bindingImage.Name);
            BindingElements bindingContent = new BindingElements(Image.ActualWidthProperty.Name, m_bindingGrid.ActualWidth, m_bindingGrid.Name);
            BindingElements rootSize = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Width, "");

            bindings.Add(elements);
            bindings.Add(bindingImage);
            bindings.Add(bindingContent);
            bindings.Add(rootSize);

            // A sub control gets SubControlWidthConverter and any other control
            // ControlWidthConverter; both read the same four inputs.
            IMultiValueConverter widthConvert;
            if (m_PropertyOwner.IsSubControl == true)
            {
                widthConvert = new SubControlWidthConverter();
            }
            else
            {
                widthConvert = new ControlWidthConverter();
            }

            MultiBinding mbinding = MultiBindingCreator.CreateMultiBinding(bindings, widthConvert);
            // Setting the binding replaces any Width value or binding already on the owner.
            m_PropertyOwner.SetBinding(StackPanel.WidthProperty, mbinding);

        }
    }

    //title的绑定属性对象
    class TitleTextBoxWidthProperty : IControlMBingdingProperty
    {
        private LayoutTitleTextBox m_PropertyOwner;
        private FrameworkElement m_bindingImage;
        private FrameworkElement m_bindingGrid;

        public TitleTextBoxWidthProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutTitleTextBox owner)
        {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;
            m_PropertyOwner = owner;
            m_PropertyOwner.AddControlProperty(this);
        }

        public void AttachMBinding()
        {
            AttachBindingProperty();
        }

        public void DetachMBinding()
        {
            m_PropertyOwner.ClearValue(TextBox.WidthProperty);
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
            // Same four inputs in the same order as the disc title version, so both owners size by
            // the same rule.
            ControlInformation controlInfo = m_PropertyOwner.CommandInformation.ContorlInfo;
            Collection<BindingElements> bindings = new Collection<BindingElements>
            {
                new BindingElements("", controlInfo.Width, ""),
                new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingImage.ActualWidth, m_bindingImage.Name),
                new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingGrid.ActualWidth, m_bindingGrid.Name),
                new BindingElements("", controlInfo.RootSize.Width, "")
            };

            // The cast on the first branch gives the conditional expression a common type of
            // IMultiValueConverter.
            IMultiValueConverter widthConvert = m_PropertyOwner.IsSubControl
                ? (IMultiValueConverter)new SubControlWidthConverter()
                : new ControlWidthConverter();

            m_PropertyOwner.SetBinding(FrameworkElement.WidthProperty, MultiBindingCreator.CreateMultiBinding(bindings, widthConvert));
        }
    }

    //disctitle的绑定事件
    class DiscTitleTextBoxTextChangedOpt : IControlOperation
    {
        private LayoutDiscTitleTextBox m_EventOwner;

        /// <summary>
        /// Registers itself with the owner at once; AttachEvent is not called here.
        /// </summary>
        public DiscTitleTextBoxTextChangedOpt(LayoutDiscTitleTextBox owner)
        {
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this as IControlOperation);
        }

        public void AttachEvent()
        {
            // The owner's CommandProcesser must be a DiscTitleEditCommandProcesser, or the cast
            // throws. Each AttachEvent adds another subscription, so a second attach without a
            // detach runs the handler twice.
            m_EventOwner.TextChanged += new TextChangedEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxTextChangedOpt);
        }

        public void DetachEvent()
        {
            // A new delegate removes the earlier one because delegates compare by target and
            // method. This works only while CommandProcesser is still the same object used in
            // AttachEvent.
            m_EventOwner.TextChanged -= new TextChangedEventHandler(((DiscTitleEditCommandProcesser)m_EventOwner.CommandProcesser).TBoxTextChangedOpt);
        }

        public Control EventOwner
        {
            get 
            {
                return m_EventOwner;
            }
        }
    }
}
