/*
 * Carries one changed setting and its new value, raised by MovieConfigureBasePage.ChangeValue. The
 * value is an object, so the receiver casts it according to ValueOption.
 */
using System;

namespace PbControls
{
    /// <summary>One detailed setting and its new value.</summary>
    public class MovieConfigureValueChangedEventArgs : EventArgs
    {
        private readonly MovieConfigureValueOption m_ValueOption;
        private readonly object m_NewValue;

        public MovieConfigureValueChangedEventArgs(MovieConfigureValueOption valueOption, object newValue)
        {
            m_ValueOption = valueOption;
            m_NewValue = newValue;
        }

        public MovieConfigureValueOption ValueOption
        {
            get { return m_ValueOption; }
        }

        public object NewValue
        {
            get { return m_NewValue; }
        }
    }
}
