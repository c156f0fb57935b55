/*
 * A WPF text box that keeps its text to MaxLetterNum characters while still letting an input
 * method finish a composition. Instead of relying on a fixed MaxLength, it watches key, text
 * input, text change, focus and mouse events. It sets flags recording what caused the latest
 * change and trims the text to the limit afterwards. Once the limit is reached, it swallows
 * ordinary keys when nothing is selected but lets editing, navigation, function and Ctrl keys
 * through.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Bravenia.UI.ResourceLoad
{
    public class NameTextBox : TextBox
    {
        /// <summary>
        /// Assigned to MaxLength to lift the built-in limit whenever the text is below
        /// MaxLetterNum.
        /// </summary>
        private const int MAX_OUT_LENGTH	= Int32.MaxValue;
        /// <summary>
        /// Set on any mouse move over the box and cleared on the next key down; while it is set,
        /// TextChanged trims the text.
        /// </summary>
        private bool m_MouseBtnDown			= false;
        private bool m_TextHasInputed		= false;
        private bool m_IsTextInputOver		= false;
        private bool m_IsEnterKeyPress		= false;
        private bool m_IsOtherKeyPress		= false;
        private int m_MaxLetterNum			= Int32.MaxValue;
        /// <summary>
        /// Caret position saved on each key down and restored by InputTextChanged after trimming.
        /// </summary>
        private int m_currentCursorPos		= 0;
        public NameTextBox()
        {
            this.PreviewKeyDown += new KeyEventHandler(MyTextBox_PreviewKeyDown);
            this.TextChanged += new TextChangedEventHandler(MyTextBox_TextChanged);
            this.PreviewTextInput += new TextCompositionEventHandler(MyTextBox_PreviewTextInput);
            this.LostFocus += new RoutedEventHandler(MyTextBox_LostFocus);
            this.PreviewMouseMove += new MouseEventHandler(NameTextBox_PreviewMouseMove);
            this.GotFocus += new RoutedEventHandler(NameTextBox_GotFocus);
        }

        /// <summary>
        /// Marks the limit as reached when focus arrives with full text, so key blocking applies
        /// from the first key.
        /// </summary>
        private void NameTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.Text.Length >= m_MaxLetterNum)
            {
                m_IsTextInputOver = true;
            }
        }

        private void NameTextBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            m_MouseBtnDown = true;
        }

        /// <summary>
        /// Trims text still over the limit when focus leaves: a 12-character text with limit 10
        /// keeps its first 10 characters.
        /// </summary>
        private void MyTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.Text.Length >= m_MaxLetterNum)
            {
                m_IsTextInputOver = true;
                m_IsEnterKeyPress = false;
                m_IsOtherKeyPress = false;
                m_TextHasInputed = false;
                this.Text = this.Text.Substring(0, m_MaxLetterNum);	
            }
        }


        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            m_TextHasInputed = true;
            try
            {
                // Queued rather than run at once, so InputTextChanged sees the text after this
                // input has been applied; exceptions from queuing are ignored.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DelgTextChanged(InputTextChanged));
            }
            catch
            {

            }
        }

        private delegate void DelgTextChanged();
        private void InputTextChanged()
        {
            try
            {
                m_IsEnterKeyPress = false;
                m_IsOtherKeyPress = false;
                m_TextHasInputed = false;
                // Example with limit 5: text "abcd" plus committed "xy" becomes "abcdxy", which is
                // trimmed to "abcdx".
                if (this.Text.Length >= m_MaxLetterNum)
                {
                    m_IsTextInputOver = true;
                    this.Text = this.Text.Substring(0, m_MaxLetterNum);
                    // The caret returns to the position saved on the last key down only when that
                    // position is not before the current caret.
                    if (m_currentCursorPos >= this.SelectionStart)
                    {
                        this.SelectionStart = m_currentCursorPos;
                    }
                }
            }
            catch
            {
            }
        }
        private void MyTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                // Trims only after an Enter key, a key the input method did not process, or a
                // mouse move, and keeps the caret where it was; changes from text input are
                // trimmed by InputTextChanged instead.
                if (m_IsEnterKeyPress || m_IsOtherKeyPress || m_MouseBtnDown)
                {
                    m_IsEnterKeyPress = false;
                    m_IsOtherKeyPress = false;
                    m_TextHasInputed = false;
                    if (this.Text.Length >= m_MaxLetterNum)
                    {
                        m_IsTextInputOver = true;
                        int cursorPos = this.SelectionStart;
                        this.Text = this.Text.Substring(0, m_MaxLetterNum);
                        this.SelectionStart = cursorPos;
                    }
                }

                // Below the limit, the built-in MaxLength is lifted and key blocking ends.
                if (this.Text.Length < m_MaxLetterNum)
                {
                    this.MaxLength = MAX_OUT_LENGTH;
                    m_IsTextInputOver = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs before each key. If text was entered since the last key, MaxLength is set to the
        /// limit when the text is full (and Enter trims it) or lifted otherwise. Without such
        /// input, the key is noted as an ordinary key when the input method did not process it.
        /// </summary>
        private void MyTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            m_MouseBtnDown = false;
            m_currentCursorPos = this.SelectionStart;
            if (e.ImeProcessedKey.Equals(Key.Return) || e.Key.Equals(Key.Return))
            {
                m_IsEnterKeyPress = true;
            }

            if (m_TextHasInputed)
            {
                if (this.Text.Length >= m_MaxLetterNum)
                {
                    this.MaxLength = m_MaxLetterNum;
                    m_IsTextInputOver = true;

                    if (m_IsEnterKeyPress)
                    {
                        this.Text = this.Text.Substring(0, m_MaxLetterNum);
                    }
                }
                else
                {
                    this.MaxLength = MAX_OUT_LENGTH;
                }
                m_TextHasInputed = false;
            }
            else
            {
                if (e.ImeProcessedKey.Equals(Key.None))
                {
                    m_IsOtherKeyPress = true;
                }
                else
                {
                    m_IsOtherKeyPress = false;
                }
            }

            // At the limit with no selection, every non-special key is swallowed. With a
            // selection, such a key would replace it, so the limit is lifted and the text is
            // trimmed later if needed.
            if (m_IsTextInputOver)
            {
                if (this.SelectionLength == 0)
                {
                    if (!IsSpecialKeyDown(e))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    if (!IsSpecialKeyDown(e))
                    {
                        m_IsTextInputOver = false;
                        this.MaxLength = MAX_OUT_LENGTH;
                    }
                }	
            }
        }

        /// <summary>
        /// True for Enter, editing, navigation, lock, Windows, modifier, menu and F1 to F12 keys,
        /// or for any key while Ctrl is held, so shortcuts like Ctrl+C stay usable at the limit.
        /// </summary>
        private bool IsSpecialKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Return)
                && !e.Key.Equals(Key.Back) 
                && !e.Key.Equals(Key.Tab)
                && !e.Key.Equals(Key.Delete)
                && !e.Key.Equals(Key.Left)
                && !e.Key.Equals(Key.Right)
                && !e.Key.Equals(Key.Home)
                && !e.Key.Equals(Key.End)
                && !e.Key.Equals(Key.Up)
                && !e.Key.Equals(Key.Down)
                && !e.Key.Equals(Key.Escape)
                && !e.Key.Equals(Key.Capital)
                && !e.Key.Equals(Key.Capital)
                && !e.Key.Equals(Key.Insert)
                && !e.Key.Equals(Key.Snapshot)
                && !e.Key.Equals(Key.NumLock)
                && !e.Key.Equals(Key.System)
                && !e.Key.Equals(Key.LWin)
                && !e.Key.Equals(Key.RWin)
                && !e.Key.Equals(Key.LeftShift)
                && !e.Key.Equals(Key.RightShift)
                && !e.Key.Equals(Key.LeftAlt)
                && !e.Key.Equals(Key.RightAlt)
                && !e.Key.Equals(Key.LeftCtrl)
                && !e.Key.Equals(Key.RightCtrl)
                && !e.Key.Equals(Key.Apps)
                && !e.Key.Equals(Key.F1)
                && !e.Key.Equals(Key.F2)
                && !e.Key.Equals(Key.F3)
                && !e.Key.Equals(Key.F4)
                && !e.Key.Equals(Key.F5)
                && !e.Key.Equals(Key.F6)
                && !e.Key.Equals(Key.F7)
                && !e.Key.Equals(Key.F8)
                && !e.Key.Equals(Key.F9)
                && !e.Key.Equals(Key.F10)
                && !e.Key.Equals(Key.F11)
                && !e.Key.Equals(Key.F12)
                && (Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                return false;
            }
            return true;
        }
       
        /// <summary>
        /// Defaults to Int32.MaxValue, which never limits. A new value takes effect at the next
        /// focus, key or text event and does not trim the current text by itself.
        /// </summary>
        public int MaxLetterNum
        {
            get { return this.m_MaxLetterNum; }
            set { this.m_MaxLetterNum = value; }
        }

       
    }
}
