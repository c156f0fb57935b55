using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// A TextBox that Only Accept a limited number of letters
    /// </summary>
    class DiscTitleTextBox : TextBox
    {
        /// <summary>
        /// Set on any mouse move and cleared on any key down, so mouse-driven edits such as drag
        /// and drop are also trimmed in TextChanged.
        /// </summary>
        private bool m_MouseBtnDown = false;
        /// <summary>
        /// Set by text input and cleared by the next key down or by the deferred check, so key down
        /// can tell IME composition apart from ordinary keys.
        /// </summary>
        private bool m_TextHasInputed = false;
        /// <summary>
        /// While true, PreviewKeyDown blocks every non-special key unless there is a selection.
        /// </summary>
        private bool m_IsTextInputOver = false;
        private bool m_IsEnterKeyPress = false;
        private bool m_IsOtherKeyPress = false;
        //the letter max nunmber in this Textbox;
        private int m_MaxLetterNum = int.MaxValue;
        /// <summary>
        /// Used as "no limit" for MaxLength whenever the text is below the letter limit.
        /// </summary>
        private static readonly int MAX_OUT_LENGTH = int.MaxValue;
        private delegate void DelgTextChanged();
        private int m_currentCursorPos = 0;

        //judge the text changed
        private bool m_IsMouseOver = false;
        private bool m_IsLostFocus = false;
        /// <summary>
        /// Judge the mouse over or not
        /// </summary>
        public bool IsMouseOver
        {
            get { return m_IsMouseOver; }
        }
        /// <summary>
        /// Judge the text box lost focus or not
        /// </summary>
        public bool IsLostFocus
        {
            get { return m_IsLostFocus; }
        }

        /// <summary>
        /// Construct Method
        /// </summary>
        /// <param name="maxLetterNum">the letter max num in this textbox</param>
        public DiscTitleTextBox(int maxLetterNum)
        {
            // The limit can be changed later through MaxLetterNum, but nothing re-trims the
            // current text when it is.
            m_MaxLetterNum = maxLetterNum;
            //disable context menu
            ContextMenu = null;
            //Disable copy and paste when ctrl and mouse right-click
            this.PreviewKeyDown += new KeyEventHandler(DiscTitleTextBox_PreviewKeyDown);
            this.TextChanged += new TextChangedEventHandler(DiscTitleTextBox_TextChanged);
            this.PreviewTextInput += new TextCompositionEventHandler(DiscTitleTextBox_PreviewTextInput);
            this.LostFocus += new RoutedEventHandler(DiscTitleTextBox_LostFocus);
            this.PreviewMouseMove += new MouseEventHandler(DiscTitleTextBox_PreviewMouseMove);
            this.GotFocus += new RoutedEventHandler(DiscTitleTextBox_GotFocus);
            this.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(DiscTitleTextBox_GotKeyboardFocus);
            this.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(DiscTitleTextBox_LostKeyboardFocus);
            this.MouseEnter += new MouseEventHandler(DiscTitleTextBox_MouseEnter);
            this.MouseLeave += new MouseEventHandler(DiscTitleTextBox_MouseLeave);
        }

        void DiscTitleTextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            m_IsMouseOver = false;
        }

        void DiscTitleTextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            m_IsMouseOver = true;
        }

        void DiscTitleTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            m_IsLostFocus = true;
        }

        void DiscTitleTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            m_IsLostFocus = false;
        }

        void DiscTitleTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            m_IsLostFocus = false;
            // Text that is already full on entry locks typing at once, without waiting for an
            // edit.
            if (Text.Length >= m_MaxLetterNum)
            {
                m_IsTextInputOver = true;
            }
        }

        void DiscTitleTextBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            m_MouseBtnDown = true;
        }

        /// <summary>
        /// This trims text that reached the box through paths that skipped the other checks, such
        /// as IME text that was committed when focus left.
        /// </summary>
        void DiscTitleTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            m_IsLostFocus = true;
            if (Text.Length >= m_MaxLetterNum)
            {
                m_IsTextInputOver = true;
                m_IsEnterKeyPress = false;
                m_IsOtherKeyPress = false;
                m_TextHasInputed = false;
                //subdtring
                Text = Text.Substring(0, m_MaxLetterNum);
            }
        }

        /// <summary>
        /// Handling the preview test input event. Distunguish ime input method and no ime input method
        /// </summary>
        void DiscTitleTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //for ime input method
            m_TextHasInputed = true;
            try
            {
                // Send priority runs InputTextChanged right after the input is applied, so the
                // length check sees the new text.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new DelgTextChanged(InputTextChanged));
            }
            catch
            {
            }
        }

		private void InputTextChanged()
		{
			try
			{
				// resetting keystrokes
				m_IsEnterKeyPress = false;
				m_IsOtherKeyPress = false;
				m_TextHasInputed = false;
				//count how many character you input. if up to the maximum, display the top letters, and drop off the other
                if (Text.Length >= m_MaxLetterNum)
                {
                    m_IsTextInputOver = true;
                    //making substring
                    Text = Text.Substring(0, m_MaxLetterNum);
                    // The caret is moved back only when the trim left it beyond the position saved
                    // at the last key down.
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

        /// <summary>
        /// Handling the Text Changed Event
        /// </summary>
        void DiscTitleTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Trimming here runs only after a key press or a mouse move; IME composition text
                // is trimmed by InputTextChanged instead.
                if (m_IsEnterKeyPress || m_IsOtherKeyPress || m_MouseBtnDown)
                {
                    //resetting keystrokes
                    m_IsEnterKeyPress = false;
                    m_IsOtherKeyPress = false;
                    m_TextHasInputed = false;

                    //count how many character you input. if up to the maximum, display the top letters, and drop off the other
                    if (Text.Length >= m_MaxLetterNum)
                    {
                        m_IsTextInputOver = true;

                        //each time , only insert one character ,so , the cursor always on the end
                        int currentPos = this.SelectionStart;
                        //making substring
                        Text = Text.Substring(0, m_MaxLetterNum);
                        // Assigning Text moves the caret, so the saved position is put back. For
                        // example, with a limit of 10, typing at position 4 keeps the caret at 5.
                        this.SelectionStart = currentPos;
                    }
                }

                //recover the maximum length
                if (Text.Length < m_MaxLetterNum)
                {
                    // Dropping below the limit lifts the MaxLength cap and unlocks typing again.
                    this.MaxLength = MAX_OUT_LENGTH;
                    m_IsTextInputOver = false;
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Handling the Key down event
        /// </summary>
        void DiscTitleTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            m_MouseBtnDown = false;
            // Saved so the deferred input check can restore the caret after trimming.
            m_currentCursorPos = this.SelectionStart;
            //enter pressed
            if (e.ImeProcessedKey.Equals(Key.Return) || e.Key.Equals(Key.Return))
            {
                m_IsEnterKeyPress = true;
            }

            if (m_TextHasInputed)
            {
                if (this.Text.Length >= m_MaxLetterNum)
                {
                    // MaxLength is set to the letter limit so that the TextBox itself also refuses
                    // more input.
                    this.MaxLength = m_MaxLetterNum;
                    m_IsTextInputOver = true;
                    if (m_IsEnterKeyPress)
                    {
                        Text = Text.Substring(0, m_MaxLetterNum);
                    }
                }
                else
                {
                    this.MaxLength = MAX_OUT_LENGTH;
                }
                m_TextHasInputed = false;
            }
            else if (e.ImeProcessedKey.Equals(Key.None))
            {
                // ImeProcessedKey is None when the IME did not handle the key, so this marks an
                // ordinary key press.
                m_IsOtherKeyPress = true;
            }
            else
            {
                m_IsOtherKeyPress = false;
            }

            //accept Backspace, Delete, Home, End, Esc, PgUp, PgDn, Left, Right, Up, Down
            if (m_IsTextInputOver)
            {
                // Allow keyboard selection. so , when selected something , you can input the same count of letteres
                if (0 == this.SelectionLength)
                {
                    if (!IsSpecialKeyDown(e))
                    {
                        // With no selection and the limit reached, only special keys get through;
                        // everything else is swallowed.
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    if (!IsSpecialKeyDown(e))
                    {
                        // With a selection, typing replaces it, so the lock is lifted and
                        // TextChanged trims any overflow afterwards.
                        m_IsTextInputOver = false;
                        this.MaxLength = MAX_OUT_LENGTH;
                    }
                }
            }

        }

        /// <summary>
        /// judge the special key or fixed key combinations are pressed
        /// if one of them pressed ,return true
        /// if no one of them pressed ,return false
        /// </summary>
        /// <param name="e">input event args</param>
        /// <returns>true : is special key. false : not special key.</returns>
        private bool IsSpecialKeyDown(KeyEventArgs e)
        {
            // Navigation, editing, modifier and function keys count as special; they never add a
            // letter, so they stay allowed at the limit.
            if (!e.Key.Equals(Key.Return) &&
                            !e.Key.Equals(Key.Back) &&
                            !e.Key.Equals(Key.Tab) &&
                            !e.Key.Equals(Key.Delete) &&
                            !e.Key.Equals(Key.Home) &&
                            !e.Key.Equals(Key.End) &&
                            !e.Key.Equals(Key.PageUp) &&
                            !e.Key.Equals(Key.PageDown) &&
                            (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == 0 &&
                            !e.Key.Equals(Key.Left) &&
                            !e.Key.Equals(Key.Right) &&
                            !e.Key.Equals(Key.Up) &&
                            !e.Key.Equals(Key.Down) &&
                            !e.Key.Equals(Key.Escape) &&
                            !e.Key.Equals(Key.CapsLock) &&
                            !e.Key.Equals(Key.Capital) &&
                            !e.Key.Equals(Key.Insert) &&
                            !e.Key.Equals(Key.Snapshot) &&
                            !e.Key.Equals(Key.NumLock) &&
                            !e.Key.Equals(Key.System) &&
                            !e.Key.Equals(Key.LWin) &&
                            !e.Key.Equals(Key.RWin) &&
                            !e.Key.Equals(Key.LeftShift) &&
                            !e.Key.Equals(Key.RightShift) &&
                            !e.Key.Equals(Key.LeftAlt) &&
                            !e.Key.Equals(Key.RightAlt) &&
                            !e.Key.Equals(Key.LeftCtrl) &&
                            !e.Key.Equals(Key.RightCtrl) &&
                            !e.Key.Equals(Key.Apps) &&
                            !e.Key.Equals(Key.F1) &&
                            !e.Key.Equals(Key.F2) &&
                            !e.Key.Equals(Key.F3) &&
                            !e.Key.Equals(Key.F4) &&
                            !e.Key.Equals(Key.F5) &&
                            !e.Key.Equals(Key.F6) &&
                            !e.Key.Equals(Key.F7) &&
                            !e.Key.Equals(Key.F8) &&
                            !e.Key.Equals(Key.F9) &&
                            !e.Key.Equals(Key.F10) &&
                            !e.Key.Equals(Key.F11) &&
                            !e.Key.Equals(Key.F12))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set or get Max Letter per textbox
        /// </summary>
        public int MaxLetterNum
        {
            get
            {
                return m_MaxLetterNum;
            }
            set
            {
                m_MaxLetterNum = value;
            }
        }
    }
}
