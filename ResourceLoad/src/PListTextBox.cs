/*
 * A PListTextBoxBase that also applies the letter limit when the box is hidden or shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// 文字入力用部品クラス
    /// </summary>
    public class PListTextBox : PListTextBoxBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PListTextBox class.
        /// </summary>
        public PListTextBox()
        {
            Loaded += new RoutedEventHandler(PListTextBoxItemLoaded);
            // Add event handlers
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(PListTextBoxVisibilityChanged);
        }
        #endregion

        #region Private Methods
        private void PListTextBoxItemLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void PListTextBoxVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // On becoming visible, the full flag is cleared when the text is shorter than
                // MAX_OUT_LENGTH, so character keys are accepted again.
                if ((bool)e.NewValue)
                {
                    if (this.Text.Length < MAX_OUT_LENGTH)
                    {
                        m_IsTextInputOver = false;
                    }
                }
                else
                {
                    // On hiding, text at or above MaxLetterNum is cut to that length; for example,
                    // with a limit of 4, "abcdef" becomes "abcd". The full flag is then set even
                    // when the text was shorter.
                    if (!string.IsNullOrEmpty(this.Text) && (this.Text.Length >= this.m_MaxLetterNum))
                    {
                        this.Text = Text.Substring(0, this.m_MaxLetterNum);
                    }
                    m_IsTextInputOver = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user instead of propagating out of the event.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
