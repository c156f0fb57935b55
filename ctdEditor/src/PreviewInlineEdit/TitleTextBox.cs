/*
 * A TextBox that caps its text at m_MaxLetterNum characters and tells subscribers when the user
 * confirms the text with Enter. It does not rely on MaxLength alone. It switches MaxLength between
 * the limit and int.MaxValue, and it cuts the text back with Substring at several points: after
 * text input (deferred through the dispatcher), on TextChanged, and on losing focus. Flags set in
 * PreviewKeyDown and PreviewTextInput tell the later handlers whether a key, Enter or mouse
 * movement caused the change. m_IsTextInputOver makes PreviewKeyDown block character keys while
 * the box is full and nothing is selected.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;
namespace Bravenia.UI.Base.PreviewInlineEdit
{
	/// <summary>
	/// タイトル・日付編集コントロールで使う
	/// リスト表示上の左端編集テキストボックス
	/// </summary>
	class TitleTextBox : TextBox
	{
		/// <summary>文字入力後の処理を呼び出すデリゲート</summary>
		private delegate void DelgTextChanged();
		/// <summary>テキスト確定を通知するデリゲート</summary>
		public delegate void UpdateManageText();
		/// <summary>実際にEnterキーが押されたか</summary>
		private bool m_IsRealEnterKeyPut = false;
		/// <summary>マウス操作中か</summary>
		private bool m_MouseBtnDown = false;
		/// <summary>文字入力があったか</summary>
		private bool m_TextHasInputed = false;
		/// <summary>Enterキーが押されたか</summary>
		private bool m_IsEnterKeyPress = false;
		/// <summary>その他のキーが押されたか</summary>
		private bool m_IsOtherKeyPress = false;
		/// <summary>キー入力時のカーソル位置</summary>
		private int m_currentCursorPos	= 0;
		/// <summary>最大文字数に達しているか</summary>
		private bool m_IsTextInputOver	= false;
		/// <summary>マウスがテキストボックス上にあるか</summary>
		private bool m_IsMouseOver = false;
		/// <summary>フォーカスが外れているか</summary>
		private bool m_IsLostFocus = false;
		/// <summary>マウスがテキストボックス上にあるか</summary>
		public bool IsMouseOver
		{
			get
			{
				return m_IsMouseOver;
			}
		}
		/// <summary>フォーカスが外れているか</summary>
		public bool IsLostFocus
		{
			get
			{
				return m_IsLostFocus;
			}
		}
		/// <summary>文字数制限解除時のMaxLength</summary>
		private static readonly int MAX_OUT_LENGTH = int.MaxValue;
		/// <summary>テキスト確定通知先</summary>
		private UpdateManageText ManageTextDelg;
		/// <summary>最大文字数</summary>
		private int m_MaxLetterNum = int.MaxValue;
		
		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="maxLetterNum">最大文字数</param>
        public TitleTextBox(int maxLetterNum)
		{
			m_MaxLetterNum = maxLetterNum;
			this.ContextMenu = null;
			
			// These handlers form one sequence. PreviewKeyDown records the caret and key kind,
			// PreviewTextInput queues the post-input trim, and TextChanged trims and notifies. The
			// focus and mouse handlers only keep the state flags current.
			this.PreviewKeyDown 				+= new KeyEventHandler(TitleTextBox_PreviewKeyDown);
			this.TextChanged 						+= new TextChangedEventHandler(TitleTextBox_TextChanged);
			this.PreviewTextInput 		+= new TextCompositionEventHandler(TitleTextBox_PreviewTextInput);
			this.PreviewMouseMove	+=	 new MouseEventHandler(TitleTextBox_PreviewMouseMove);
			
			this.GotKeyboardFocus		+= new KeyboardFocusChangedEventHandler(TitleTextBox_GotKeyboardFocus);
			this.LostFocus						+= new RoutedEventHandler(TitleTextBox_LostFocus);
			this.MouseLeave					+= new MouseEventHandler(TitleTextBox_MouseLeave);
			this.MouseEnter					+= new MouseEventHandler(TitleTextBox_MouseEnter);
			
			this.GotFocus						+= new RoutedEventHandler(TitleTextBox_GotFocus);
			this.LostKeyboardFocus	+= new KeyboardFocusChangedEventHandler(TitleTextBox_LostKeyboardFocus);
		}

		/// <summary>キーボードフォーカスが外れたとき</summary>
		private void TitleTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			m_IsLostFocus = true;
		}
		
		/// <summary>フォーカスを得たとき</summary>
		private void TitleTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			m_IsLostFocus = false;
		}
		
		/// <summary>マウスがテキストボックスに入ったとき</summary>
		private void TitleTextBox_MouseEnter(object sender, MouseEventArgs e)
		{
			m_IsMouseOver = true;
		}
		
		/// <summary>マウスがテキストボックスから出たとき</summary>
		private void TitleTextBox_MouseLeave(object sender, MouseEventArgs e)
		{
			m_IsMouseOver = false;
		}
		
		/// <summary>キーボードフォーカスを得たとき</summary>
		private void TitleTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Entering focus with exactly m_MaxLetterNum characters marks the box as full, so the
			// first character key is blocked at once. A longer text is left for the next trim.
			m_IsLostFocus = false;
			
			if (this.Text.Length == m_MaxLetterNum)
			{
				this.m_IsTextInputOver = true;
			}
		}
		
		/// <summary>
		/// フォーカスが外れたとき、最大文字数を超えた分を切り捨てる
		/// </summary>
		private void TitleTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// The flag is set before trimming, so IsLostFocus reads true even if the trim below
			// throws.
			m_IsLostFocus = true;
			
			try
			{
				// Keeps the first m_MaxLetterNum characters when focus leaves. For example, with a
				// limit of 10, a 12-character text becomes its first 10. Clearing the key flags
				// stops a later TextChanged from treating this trim as user input.
				if (this.Text.Length >= m_MaxLetterNum)
				{
					this.Text = this.Text.Substring(0, m_MaxLetterNum);
					this.m_IsTextInputOver = true;
		
					m_IsEnterKeyPress = false;
					m_IsOtherKeyPress = false;
					m_TextHasInputed = false;
				}
			}
			catch{}
		}

		/// <summary>
		/// テキスト確定を通知する
		/// </summary>
		protected void	ManageText()
		{
			// Raises the confirm notification to every subscriber. It does nothing when no handler
			// has been added through ManageTextEvent.
			if (ManageTextDelg != null)
			{
				ManageTextDelg();
			}
		}

		/// <summary>
		/// テキスト確定の通知イベント
		/// </summary>
		public event UpdateManageText ManageTextEvent
		{
			add
			{
				// The custom accessors store handlers in the private ManageTextDelg delegate,
				// which the input handlers invoke directly.
				ManageTextDelg += value;
			}

			remove
			{
				ManageTextDelg -= value;
			}
		}
		
		/// <summary>マウスが動いたとき</summary>
		private void TitleTextBox_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Any mouse movement over the box sets this flag, and the next key down clears it.
			// While it is set, TextChanged treats a change as user-made and trims it.
			m_MouseBtnDown = true;
		}
		
		/// <summary>文字が入力されるとき</summary>
		private void TitleTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Marks that characters arrived, so the next PreviewKeyDown reapplies MaxLength from
			// the current length.
			m_TextHasInputed = true;
			
			try
			{
				// InputTextChanged is queued rather than called, so it runs after this preview
				// handler returns and the typed text is already in Text. Send is the highest
				// dispatcher priority, so it runs ahead of other queued work.
				this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DelgTextChanged(InputTextChanged));
			}
			catch{}
		}
		
		/// <summary>文字入力後の処理</summary>
		private void InputTextChanged()
		{
			try
			{
				// The flags are reset first, so the TextChanged raised by the trim below does not
				// trim or notify a second time.
				m_IsEnterKeyPress = false;
				m_IsOtherKeyPress = false;
				m_TextHasInputed = false;
		
				if (this.Text.Length >= m_MaxLetterNum)
				{
					m_IsTextInputOver = true;
		
					// Keeps the first m_MaxLetterNum characters. Assigning Text moves the caret,
					// so it is then put back to where PreviewKeyDown recorded it, but only if that
					// position is not before the caret's new place.
					this.Text = this.Text.Substring(0, m_MaxLetterNum);
		
					//カーソル位置を戻す
					if (m_currentCursorPos >= this.SelectionStart)
					{
						this.SelectionStart = m_currentCursorPos;
					}
				}
				// A real Enter recorded in PreviewKeyDown is consumed here and then notifies
				// subscribers once.
				if (m_IsRealEnterKeyPut == true)
				{
					m_IsRealEnterKeyPut = false;
					if (ManageTextDelg != null)
						ManageTextDelg();
				}
			}
			catch{}
		}
		
		/// <summary>テキストが変更されたとき</summary>
		private void TitleTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Trims and notifies only for changes that follow a key press or mouse movement
				// while the box has keyboard focus. Changes set from code without those flags skip
				// this block.
				if (m_IsEnterKeyPress || m_IsOtherKeyPress || m_MouseBtnDown)
				{
					if (this.IsKeyboardFocused)
					{
						if (this.Text.Length >= m_MaxLetterNum)
						{
							// The caret position is saved before the trim and restored after it,
							// because replacing Text would otherwise move the caret.
							int start = this.SelectionStart;		
							this.Text = this.Text.Substring(0, m_MaxLetterNum);
							this.SelectionStart = start;
							this.m_IsTextInputOver = true;
						}
						if (m_IsRealEnterKeyPut == true)
						{
							if (ManageTextDelg != null)
								ManageTextDelg();
						}
		
						// All key flags are cleared after each handled change, so one key press
						// triggers at most one trim and one notification.
						m_IsRealEnterKeyPut = false;
						m_IsEnterKeyPress = false;
						m_IsOtherKeyPress = false;
						m_TextHasInputed = false;
					}
				}
				// Once the text is under the limit, the MaxLength cap is lifted and the full flag
				// is cleared, so typing can resume.
				if (this.Text.Length < m_MaxLetterNum)
				{
					this.MaxLength = MAX_OUT_LENGTH;
					this.m_IsTextInputOver = false;
				}
			}
			catch (System.Exception ex) {
				// Unlike the other handlers, which swallow errors, an exception here is shown to
				// the user in a message box.
				System.Windows.MessageBox.Show(ex.Message);
			}
		}

		# region キー押下前処理

		/// <summary>
		/// キー押下前の処理
		/// 最大文字数に達している場合は文字の入力を止める
		/// </summary>
		private void TitleTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// A key press ends any mouse-driven change state, and the caret position is saved
				// for InputTextChanged to restore after a trim.
				m_MouseBtnDown = false;
				m_currentCursorPos = this.SelectionStart;
				//Enterキー
				if ((e.ImeProcessedKey == Key.Return) || (e.Key == Key.Return))
				{
					m_IsEnterKeyPress = true;
					if (e.Key == Key.Return)
					{
						m_IsRealEnterKeyPut = true;
					}
				}
				//文字入力があった場合
				if (m_TextHasInputed == true)
				{
					// When input has arrived and the text has reached the limit, MaxLength is
					// capped. If this key is Enter, the text is trimmed and subscribers are
					// notified at once. For example, with a limit of 10 and 11 characters typed
					// through the IME, pressing Enter keeps 10 characters and fires the
					// notification.
					if (this.Text.Length >= m_MaxLetterNum)
					{
						this.MaxLength = m_MaxLetterNum;
						if (m_IsEnterKeyPress)
						{
							this.Text = this.Text.Substring(0, m_MaxLetterNum);
							if (ManageTextDelg != null)
								ManageTextDelg();
						}
						m_IsTextInputOver = true;
					}
					else
					{
						// Below the limit the cap is lifted, so MaxLength never blocks the IME
						// from producing text that is trimmed later.
						this.MaxLength = MAX_OUT_LENGTH;
					}
					m_TextHasInputed = false;
				}
				else if (e.ImeProcessedKey == Key.None)
				{
		
					// A key the IME did not process counts as an ordinary key press, which lets
					// the next TextChanged trim and reset. An IME-processed key clears that flag.
					m_IsOtherKeyPress = true;
				}
				else
				{
					m_IsOtherKeyPress = false;
				}
				//最大文字数に達している場合
				if (m_IsTextInputOver == true)
				{
					// When the box is full and nothing is selected, every character key is
					// swallowed, while editing, navigation and Ctrl shortcuts still pass. With a
					// selection, a character key would replace the selected text, so the full
					// state and the cap are released instead.
					if (SelectionLength == 0)
					{
						if (IsSpecialKeyDown(e) == false)
						{
							e.Handled = true;
						}
					}
					else
					{
						if (IsSpecialKeyDown(e) == false)
						{
							m_IsTextInputOver = false;
							this.MaxLength = MAX_OUT_LENGTH;
						}
					}
				}

			}
			catch
			{
			}
		}
		#endregion

		/// <summary>文字入力以外のキーが押されたか</summary>
		private bool IsSpecialKeyDown(KeyEventArgs e)
		{
			// Returns true for keys that do not insert text: Return, Back, Tab, Delete, arrows,
			// Home, End, PageUp and PageDown, any key held with Ctrl, and the second list of lock,
			// modifier, Windows, system and F1 to F12 keys. It returns false for anything else.
			// For example, a plain A is not special, while Ctrl+A is.
			if (		(e.Key != Key.Return) && (e.Key != Key.Back)
				&&	(e.Key != Key.Tab) && (e.Key != Key.Delete)
				&&	(e.Key != Key.Left) && (e.Key != Key.Right) && (e.Key != Key.Up) && (e.Key != Key.Down)
				&&	(e.Key != Key.Home) && (e.Key != Key.End) && (e.Key != Key.PageUp) && (e.Key != Key.PageDown)
				&&	((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == 0)
				)
			{
				//Esc等
				if (	(e.Key != Key.Escape) && (e.Key != Key.Capital) && (e.Key != Key.Capital)
				&&	(e.Key != Key.Insert) && (e.Key != Key.Snapshot) && (e.Key != Key.NumLock) && (e.Key != Key.System)
				&&	(e.Key != Key.LWin)   && (e.Key != Key.RWin) && (e.Key != Key.LeftShift)
				&&	(e.Key != Key.RightShift) && (e.Key != Key.LeftAlt) && (e.Key != Key.RightAlt)
				&&	(e.Key != Key.LeftCtrl) && (e.Key != Key.RightCtrl) && (e.Key != Key.Apps)
				&&	(e.Key != Key.F1) && (e.Key != Key.F2) && (e.Key != Key.F3) && (e.Key != Key.F4) &&(e.Key != Key.F5) && (e.Key != Key.F6)
				&&	(e.Key != Key.F7) && (e.Key != Key.F8) && (e.Key != Key.F9) && (e.Key != Key.F10) &&(e.Key != Key.F11) && (e.Key != Key.F12)
				)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}		
		}
		
		/// <summary>最大文字数</summary>
		public int MaxLetterNum
		{
			get
			{
				return m_MaxLetterNum;
			}
			set
			{
				// Only stores the new limit. It does not trim the current text or change
				// MaxLength, so the new value takes effect at the next input, text change or focus
				// event.
				m_MaxLetterNum = value;
			}
		}
	}


}
