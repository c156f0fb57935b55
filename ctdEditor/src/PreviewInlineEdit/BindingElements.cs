namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// One source of a MultiBindingCreator binding: with an element name, the named element's
    /// property BindingPathName is bound; without one, the fixed value BindingPathValue is.
    /// </summary>
    class BindingElements
    {
        private readonly string m_bindingPathName;
        private readonly double m_bindingPathValue;
        private readonly string m_elementName;

        public BindingElements(string bindingPathName, double bindingPathValue, string elementName)
        {
            m_bindingPathName = bindingPathName;
            m_bindingPathValue = bindingPathValue;
            m_elementName = elementName;
        }

        public string BindingPathName
        {
            get { return m_bindingPathName; }
        }

        public double BindingPathValue
        {
            get { return m_bindingPathValue; }
        }

        public string ElementName
        {
            get { return m_elementName; }
        }
    }
}
