/*
 * A WPF TextBox that caps its text at MaxLetterNum characters and raises ManageTextEvent when the
 * user commits with Enter. The key, text-input, mouse-move, focus and text-changed handlers share
 * a set of flags. Key down records the caret and whether Enter was pressed, text input queues a
 * dispatcher pass that trims after the characters are inserted, and text-changed trims edits made
 * by key or mouse. Once full, the box blocks character keys until a selection exists or the text
 * shrinks. The default limit, MAX_OUT_LENGTH (int.MaxValue), leaves the text effectively
 * unlimited.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ResourceLoad = Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// Plist textbox base class
    /// </summary>
    public class PListTextBoxBase : TextBox
    {
        #region Constant Definitions
        /// <summary>
        /// Constant MAX_OUT_LENGTH
        /// </summary>
        protected const int MAX_OUT_LENGTH = 2147483647;
        #endregion

        #region Private Fields
        /// <summary>
        /// Set only by a direct Enter key, not one handled by the IME; while set, the next trimming
        /// pass raises ManageTextEvent and clears it.
        /// </summary>
        private bool ismRealEnterKeyPut;
        /// <summary>
        /// A define for updateManageText
        /// </summary>
        public delegate void UpdateManageText();
        /// <summary>
        /// A delegate for updateManageText
        /// </summary>
        public event UpdateManageText ManageTextEvent;
        /// <summary>
        /// Field m_MouseBtnDown
        /// </summary>
        private bool m_MouseBtnDown = false;
        /// <summary>
        /// Field m_TextHasInputed
        /// </summary>
        private bool m_TextHasInputed;
        /// <summary>
        /// Field m_IsTextInputOver
        /// </summary>
        protected bool m_IsTextInputOver = false;
        /// <summary>
        /// Field m_IsEnterKeyPress
        /// </summary>
        private bool m_IsEnterKeyPress = false;  // variable denotes if EnterKey is pressed
        /// <summary>
        /// Field m_IsOtherKeyPress
        /// </summary>
        private bool m_IsOtherKeyPress = false;  // variable denotes if any other key is pressed
        /// <summary>
        /// Field m_currentCursorPos
        /// </summary>
        private int m_currentCursorPos;
        #endregion

        #region Protected Fields
        /// <summary>
        /// Field m_MaxLetterNum
        /// </summary>
        protected int m_MaxLetterNum = MAX_OUT_LENGTH;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for PListTextBoxBase Class
        /// </summary>
        public PListTextBoxBase()
        {
            // Add event handlers
            PreviewKeyDown += new KeyEventHandler(MyTextBox_PreviewKeyDown);
            TextChanged += new TextChangedEventHandler(MyTextBox_TextChanged);
            PreviewTextInput += new TextCompositionEventHandler(MyTextBox_PreviewTextInput);
            PreviewMouseMove += new MouseEventHandler(PListTextBox_PreviewMouseMove);
            GotKeyboardFocus += new KeyboardFocusChangedEventHandler(MyTextBox_GotKeyboardFocus);
            LostFocus += new RoutedEventHandler(MyTextBox_LostFocus);
        }
        #endregion

        #region Privatge Methods
        private void MyTextBox_GotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            // Only an exact match counts here, so the first character key after focusing a full
            // box is blocked in PreviewKeyDown; longer text is left for LostFocus or the next key.
            if (this.Text.Length == this.m_MaxLetterNum)
            {
                this.m_IsTextInputOver = true;
            }
        }

        private void MyTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // To ensure its within limit
            try
            {
                // Trims on leaving the box (limit 3: "abcd" becomes "abc") and clears the pending
                // key and input flags so the next focus starts fresh; exceptions are swallowed.
                if (this.Text.Length >= this.m_MaxLetterNum)
                {
                    this.Text = this.Text.Substring(0, this.m_MaxLetterNum);
                    m_IsTextInputOver = true;
                    m_IsEnterKeyPress = false;
                    m_IsOtherKeyPress = false;
                    m_TextHasInputed = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Method for call event managetext 
        /// </summary>
        protected void ManageText()
        {
            if (ManageTextEvent != null)
            {
                ManageTextEvent();
            }
        }

        private void PListTextBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Set on any mouse movement over the box and cleared by the next key down, so text
            // changes made while the mouse is in use still pass the limit check in
            // MyTextBox_TextChanged.
            m_MouseBtnDown = true;
        }

        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Tells the next PreviewKeyDown that characters arrived since the last key, so it
            // compares the length against the limit.
            m_TextHasInputed = true;

            // To ensure its within limit
            try
            {
                // Preview input fires before the TextBox inserts the characters; queuing
                // InputTextChanged lets it run after this input is applied, so it sees the new
                // text.
                Dispatcher.BeginInvoke(DispatcherPriority.Send, new DelgTextChanged(InputTextChanged));
            }
            catch (Exception ex)
            {
            }
        }
        private delegate void DelgTextChanged();
        private void InputTextChanged()
        {
            // To ensure its within limit
            try
            {
                // The per-key flags are cleared first, so a later change of Text by code is not
                // treated as key-driven in MyTextBox_TextChanged.
                m_IsEnterKeyPress = false;
                m_IsOtherKeyPress = false;
                m_TextHasInputed = false;
                // Example: with a limit of 5 and the caret at 4 in "abcd", an IME commit of "ef"
                // gives "abcdef", which is cut to "abcde".
                if (this.Text.Length >= this.m_MaxLetterNum)
                {
                    m_IsTextInputOver = true;
                    Text = Text.Substring(0, m_MaxLetterNum);
                    // Puts back the caret captured at key down when it is not before the current
                    // caret, so trimming does not leave the caret earlier than where input began.
                    if (m_currentCursorPos >= SelectionStart)
                    {
                        SelectionStart = m_currentCursorPos;
                    }
                }
                // A direct Enter commits here once; the flag is cleared before raising, so the
                // same key cannot fire the event again.
                if (ismRealEnterKeyPut)
                {
                    ismRealEnterKeyPut = false;
                    if (ManageTextEvent != null)
                    {
                        ManageTextEvent();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void MyTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // To ensure its within limit
            try
            {
                // Only object set text process,above is user key input process.
                if (m_IsEnterKeyPress || m_IsOtherKeyPress || m_MouseBtnDown)
                {
                    // Trimming here applies only to the focused box, so text assigned by code
                    // while another control has focus is left as set.
                    if (this.IsKeyboardFocused)
                    {
                        if (this.Text.Length >= this.m_MaxLetterNum)
                        {
                            // The caret index is saved before Text is replaced and restored
                            // afterwards, so the user keeps editing where they were.
                            int oldCursor = this.SelectionStart;
                            this.Text = this.Text.Substring(0, this.m_MaxLetterNum);
                            this.SelectionStart = oldCursor;
                            m_IsTextInputOver = true;
                        }
                        // ManageTextEvent fires only for a direct Enter; the flags are then
                        // cleared so the next change is judged afresh.
                        if (ismRealEnterKeyPut && ManageTextEvent != null)
                        {
                            ManageTextEvent();
                        }
                        ismRealEnterKeyPut = false;
                        m_IsEnterKeyPress = false;
                        m_IsOtherKeyPress = false;
                        m_TextHasInputed = false;
                    }
                }

                // Once the text is below the limit, for example after Backspace, the TextBox's own
                // MaxLength cap and the full flag are lifted so typing resumes.
                if (Text.Length < m_MaxLetterNum)
                {
                    MaxLength = MAX_OUT_LENGTH;
                    m_IsTextInputOver = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void MyTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // To ensure its within limit
            try
            {
                m_MouseBtnDown = false;
                // Caret position before this key; InputTextChanged uses it to restore the caret
                // after trimming.
                m_currentCursorPos = SelectionStart;
                // An Enter handled by the IME sets only m_IsEnterKeyPress; a direct Enter also
                // sets ismRealEnterKeyPut, which alone leads to ManageTextEvent.
                if (e.ImeProcessedKey.Equals(Key.Enter) || e.Key.Equals(Key.Enter))
                {
                    m_IsEnterKeyPress = true;
                    if (e.Key.Equals(Key.Enter))
                    {
                        ismRealEnterKeyPut = true;
                    }
                }

                // If characters were typed since the last key and the text is at or over the
                // limit, MaxLength is set to the limit so the TextBox itself rejects more input,
                // and Enter trims and commits. Below the limit, the cap is lifted.
                if (m_TextHasInputed)
                {
                    if (Text.Length >= m_MaxLetterNum)
                    {
                        MaxLength = m_MaxLetterNum;
                        if (m_IsEnterKeyPress)
                        {
                            Text = Text.Substring(0, m_MaxLetterNum);
                            if (ManageTextEvent != null)
                            {
                                ManageTextEvent(); // Will call setter for Userinput to set the value to object
                            }
                        }
                        m_IsTextInputOver = true;
                    }
                    else
                    {
                        MaxLength = MAX_OUT_LENGTH;
                    }
                    m_TextHasInputed = false;
                }
                else if (e.ImeProcessedKey.Equals(Key.None))
                {
                    m_IsOtherKeyPress = true;
                }
                else
                {
                    m_IsOtherKeyPress = false;
                }

                // When full with no selection, every key not in IsSpecialKeyDown is swallowed:
                // with limit 3 and "abc", pressing 'd' does nothing while Backspace still works.
                // With a selection, a character key will replace it, so the limit is lifted for
                // that key.
                if (m_IsTextInputOver)
                {
                    if (SelectionLength == 0)
                    {
                        if (!IsSpecialKeyDown(e))
                        {
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        if (!IsSpecialKeyDown(e))
                        {
                            m_IsTextInputOver = false;
                            MaxLength = MAX_OUT_LENGTH;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true for editing, navigation, lock, modifier and function keys and for any key
        /// pressed with Ctrl held, so shortcuts such as Ctrl+A still reach a full box; every other
        /// key returns false.
        /// </summary>
        private bool IsSpecialKeyDown(KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Enter) && !e.Key.Equals(Key.Back)
                && !e.Key.Equals(Key.Tab) && !e.Key.Equals(Key.Delete)
                && !e.Key.Equals(Key.Left) && !e.Key.Equals(Key.Right)
                && !e.Key.Equals(Key.Up) && !e.Key.Equals(Key.Down)
                && !e.Key.Equals(Key.Home) && !e.Key.Equals(Key.End)
                && !e.Key.Equals(Key.PageUp) && !e.Key.Equals(Key.PageDown)
                && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == 0
                && !e.Key.Equals(Key.Escape) && !e.Key.Equals(Key.CapsLock)
                && !e.Key.Equals(Key.Capital) && !e.Key.Equals(Key.Insert)
                && !e.Key.Equals(Key.Snapshot) && !e.Key.Equals(Key.NumLock)
                && !e.Key.Equals(Key.System) && !e.Key.Equals(Key.LWin) && !e.Key.Equals(Key.RWin)
                && !e.Key.Equals(Key.LeftShift) && !e.Key.Equals(Key.RightShift)
                && !e.Key.Equals(Key.LeftAlt) && !e.Key.Equals(Key.RightAlt)
                && !e.Key.Equals(Key.LeftCtrl) && !e.Key.Equals(Key.RightCtrl)
                && !e.Key.Equals(Key.Apps) && !e.Key.Equals(Key.F1) && !e.Key.Equals(Key.F2)
                && !e.Key.Equals(Key.F3) && !e.Key.Equals(Key.F4) && !e.Key.Equals(Key.F5)
                && !e.Key.Equals(Key.F6) && !e.Key.Equals(Key.F7) && !e.Key.Equals(Key.F8)
                && !e.Key.Equals(Key.F9) && !e.Key.Equals(Key.F10) && !e.Key.Equals(Key.F11)
                && !e.Key.Equals(Key.F12))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Get or Set MaxLetterNum
        /// </summary>
        public int MaxLetterNum
        {
            get
            {
                return m_MaxLetterNum;
            }
            // Changing the limit does not trim existing text; the new value takes effect at the
            // next focus change, key or text input.
            set
            {
                m_MaxLetterNum = value;
            }
        }
        #endregion
    }
}
