/*
 * A number box whose text is where each new value lands. The buttons and the Value setter only
 * write clamped text. OnTextChanged parses that text, stores it in m_value and raises
 * ValueChanged, so every route to a new value passes through it. Step clamps to Minimum..Maximum
 * and lets ValueChanging handlers cancel the step before anything is written. Typed text becomes
 * the value whenever it parses as an integer different from the current one.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Number box with up and down buttons (the chapter minutes of AdvancedSetPage). The buttons
    /// raise ValueChanging, which can cancel the step; every new number in the box raises
    /// ValueChanged.
    /// </summary>
    public partial class SpinBox : UserControl
    {
        private int m_value;
        /// <summary>
        /// Default range 1..99; changing Minimum or Maximum does not re-clamp the current value.
        /// </summary>
        private int m_minimum = 1;
        private int m_maximum = 99;

        public event ValueChangingEventHandler ValueChanging;
        public event ValueChangedEventHandler ValueChanged;

        public SpinBox()
        {
            InitializeComponent();
            // Starts at the minimum. Writing the text raises OnTextChanged, which finds the same
            // number and raises nothing.
            m_value = m_minimum;
            txtSpinbox1.Text = m_value.ToString();
        }

        public int Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        public int Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        /// <summary>The number in the box, kept between Minimum and Maximum when set.</summary>
        public int Value
        {
            get { return m_value; }
            // Only the text is written; m_value and ValueChanged follow through OnTextChanged.
            // With Maximum 99, setting 150 writes "99".
            set { txtSpinbox1.Text = Math.Max(m_minimum, Math.Min(m_maximum, value)).ToString(); }
        }

        private void Step(int delta)
        {
            // At 99 with Maximum 99, Up computes 99 again and returns without raising
            // ValueChanging.
            int newValue = Math.Max(m_minimum, Math.Min(m_maximum, m_value + delta));
            if (newValue == m_value)
            {
                return;
            }
            // The handlers see both the current and the proposed number and may set Cancel to
            // leave the box as it is.
            ValueChangingEventArgs args = new ValueChangingEventArgs(m_value, newValue);
            if (ValueChanging != null)
            {
                ValueChanging(this, args);
            }
            if (!args.Cancel)
            {
                txtSpinbox1.Text = newValue.ToString();
            }
        }

        private void OnUpClick(object sender, RoutedEventArgs e)
        {
            Step(1);
        }

        private void OnDownClick(object sender, RoutedEventArgs e)
        {
            Step(-1);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            int newValue;
            // Text that does not parse, or that parses to the current number, leaves m_value alone
            // and raises nothing.
            if (int.TryParse(txtSpinbox1.Text, out newValue) && newValue != m_value)
            {
                int oldValue = m_value;
                // Stored before the event is raised, so handlers that read Value already see the
                // new number.
                m_value = newValue;
                if (ValueChanged != null)
                {
                    ValueChanged(this, new ValueChangedEventArgs(oldValue, newValue));
                }
            }
        }
    }
}
