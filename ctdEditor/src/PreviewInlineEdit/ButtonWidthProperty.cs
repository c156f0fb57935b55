/*
 * Drives a LayoutButton's Width through a WPF MultiBinding. The constructor stores an image
 * element, a grid element and the owning button, then registers itself with the owner through
 * AddControlProperty, so the owner can later call AttachMBinding and DetachMBinding. Attaching
 * gathers four width sources and hands them to MultiBindingCreator together with a converter
 * chosen by the owner's IsSubControl flag. Detaching clears the owner's Width.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bravenia.UI.Base.PreviewInlineEdit {
    /// <summary>
    /// LayoutButtonのWidthプロパティ設定に用いられるBindingの作成を行います。
    /// </summary>
    internal class ButtonWidthProperty : IControlMBingdingProperty {

        //--------------------------------------------------
        // Fields
        //--------------------------------------------------

        private LayoutButton m_PropertyOwner;
        private FrameworkElement m_bindingImage;
        private FrameworkElement m_bindingGrid;

        //--------------------------------------------------
        // コンストラクタ
        //--------------------------------------------------

        /// <summary>
        /// 指定のイメージと指定のリングボタンのBinding要素を作成します
        /// </summary>
        /// <param name="bindingImage"></param>
        /// <param name="owner"></param>
        public ButtonWidthProperty(FrameworkElement bindingImage, FrameworkElement bindingGrid, LayoutButton owner) {
            m_bindingImage = bindingImage;
            m_bindingGrid = bindingGrid;
            m_PropertyOwner = owner;

            // All three fields are assigned before this call, so the instance is fully set up once
            // the owner holds it.
            m_PropertyOwner.AddControlProperty(this);
        }

        //--------------------------------------------------
        // Methods
        //--------------------------------------------------

        /// <summary>
        /// 指定されたDependencyPropertyをBindingを使ってデータコンテキストにあるLayoutButtonの同じ名称のプロパティに関連付けます。
        /// </summary>
        public void AttachMBinding() {
            AttachBindingProperty();
        }

        /// <summary>
        /// Bindgingを解除します。
        /// </summary>
        public void DetachMBinding() {
            // ClearValue removes the local value on Width, including the MultiBinding set in
            // AttachBindingProperty, so the width stops following the four sources.
            m_PropertyOwner.ClearValue(FrameworkElement.WidthProperty);
        }

        /// <summary>
        /// 当プロパティのオーナーコントロールを取得します。
        /// </summary>
        public Control PropertyOwner {
            get { return m_PropertyOwner; }
        }

        private void AttachBindingProperty() {

            // The four elements are added in a fixed order: the configured width, the image's
            // ActualWidth, the grid's ActualWidth, then the root width. This is the sequence
            // CreateMultiBinding receives.
            Collection<BindingElements> bindingElements = new Collection<BindingElements>();

            // The first and fourth elements pass empty strings where the image and grid elements
            // pass the ActualWidth property name and an element name. Their values come from
            // CommandInformation.ContorlInfo.
            BindingElements elment = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.Width, "");
            BindingElements imagePropertyElement = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingImage.ActualWidth, m_bindingImage.Name);
            BindingElements gridPropertyElement = new BindingElements(FrameworkElement.ActualWidthProperty.Name, m_bindingGrid.ActualWidth, m_bindingGrid.Name);
            BindingElements notifyElement = new BindingElements("", m_PropertyOwner.CommandInformation.ContorlInfo.RootSize.Width, "");

            bindingElements.Add(elment);
            bindingElements.Add(imagePropertyElement);
            bindingElements.Add(gridPropertyElement);
            bindingElements.Add(notifyElement);

            IMultiValueConverter converter;
            // Sub-controls use SubControlWidthConverter and all others use ControlWidthConverter,
            // both fed the same four inputs.
            if (m_PropertyOwner.IsSubControl) {
                converter = new SubControlWidthConverter();
            }
            else {
                converter = new ControlWidthConverter();
            }

            MultiBinding multiBinding = MultiBindingCreator.CreateMultiBinding(bindingElements, converter);
            m_PropertyOwner.SetBinding(FrameworkElement.WidthProperty, multiBinding);
        }
    }
}
