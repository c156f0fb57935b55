/*
 * Builds a WPF MultiBinding with one Binding per BindingElements entry, in collection order, so
 * the converter receives values in that order. An entry with a non-empty ElementName binds to that
 * named element's property at BindingPathName; any other entry binds to its own BindingPathValue
 * property. Both overloads return null for a null or empty collection, and the second also sets
 * ConverterParameter.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    static class MultiBindingCreator
    {
        static readonly string BINDINGPATHVALUE = "BindingPathValue";

        /// <summary>
        /// mall binding
        /// </summary>
        /// <param name="bindingPathCollection"></param>
        /// <param name="mConverter"></param>
        /// <returns></returns>
        public static MultiBinding CreateMultiBinding(Collection<BindingElements> bindingPathCollection, IMultiValueConverter mConverter)
        {
            if (null == bindingPathCollection || 0 == bindingPathCollection.Count)
                return null;

            MultiBinding mBinding = new MultiBinding();

            foreach (BindingElements bindingSrc in bindingPathCollection)
            {
                Binding binding = new Binding();

                // For example, an entry with ElementName "txtTitle" and BindingPathName "Text"
                // follows txtTitle.Text, while an entry without ElementName gets a binding whose
                // Source is the entry itself.
                if (!string.IsNullOrEmpty(bindingSrc.ElementName))
                {
                    binding.Path = new System.Windows.PropertyPath(bindingSrc.BindingPathName);
                    binding.ElementName = bindingSrc.ElementName;
                }
                else
                {
                    binding.Source = bindingSrc;
                    binding.Path = new System.Windows.PropertyPath(BINDINGPATHVALUE);
                }

                mBinding.Bindings.Add(binding);
            }

            mBinding.Converter = mConverter;

            return mBinding;
        }

        /// <summary>
        /// mall binding
        /// </summary>
        /// <param name="bindingPathCollection"></param>
        /// <param name="mConverter"></param>
        /// <returns></returns>
        public static MultiBinding CreateMultiBinding(Collection<BindingElements> bindingPathCollection, IMultiValueConverter mConverter, object param)
        {
            if (null == bindingPathCollection || 0 == bindingPathCollection.Count)
                return null;

            MultiBinding mBinding = new MultiBinding();

            foreach (BindingElements bindingSrc in bindingPathCollection)
            {
                Binding binding = new Binding();

                if (!string.IsNullOrEmpty(bindingSrc.ElementName))
                {
                    binding.Path = new System.Windows.PropertyPath(bindingSrc.BindingPathName);
                    binding.ElementName = bindingSrc.ElementName;
                }
                else
                {
                    binding.Source = bindingSrc;
                    binding.Path = new System.Windows.PropertyPath(BINDINGPATHVALUE);
                }

                mBinding.Bindings.Add(binding);
            }

            mBinding.Converter = mConverter;
            // The parameter is handed to the converter's Convert on every value update.
            mBinding.ConverterParameter = param;

            return mBinding;
        }

    }
}
