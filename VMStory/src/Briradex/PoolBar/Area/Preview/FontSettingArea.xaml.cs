/*
 * Implements a WPF user control that edits bold, italic, size, family and colors of a font and
 * writes each edit into an IFontSetData object supplied through SetData. Refresh and
 * InitializeFontData push that object's values into the controls through RefreshCore, while the
 * control handlers work the other way: they update the user-facing dependency properties, write to
 * the data object and raise FontInfomationChange. Every edit also passes through CheckFlag, which
 * adds to a CommonUseEnum mask in m_EditFlag and sets IsFontSetChanged. That mask is handed to the
 * common-use dialog and is cleared after the dialog applies a setting or after an initializing
 * refresh. The file also holds a converter for the dialog button text and two event-argument
 * classes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using MsgCommonRsc = PbResource.StringLoader;
using PbControls;
using PbCore;
using System.Windows.Threading;


namespace Briradex.PoolBar.Area.Preview
{
	/// <summary>
	/// タイトルの基本フォント設定ワーキングエリアの処理を実装します
	/// </summary>
	public partial class FontSettingArea : System.Windows.Controls.UserControl
	{
		#region Private member

		/// <summary>
		/// Passed to the common-use dialog each time it is opened from OnLinkButtonClick.
		/// </summary>
		private SourceType m_SetSourceType = SourceType.Outer;
		private const double SEPARATORWIDTH_DEFAULT = 405;
		private const double FONTSIZE_MIN = 2;
		/// <summary>
		/// The slider works in steps rather than points: size = FONTSIZE_MIN + slider value *
		/// FONTSIZE_INTERVAL, so slider 5 gives 2 + 5 * 2 = 12.
		/// </summary>
		private const double FONTSIZE_INTERVAL = 2;
		private const int OPACITY_ONE = 1;
		private const double OPACITY_HALF = 0.5;
		/// <summary>
		/// Upper clamp for the enlarge label; with the mapping above, slider 10 gives a size of 2 +
		/// 10 * 2 = 22.
		/// </summary>
		private const int SLIDER_MAXIMUM = 10;

		private RoutedEventHandler fontAreaLostFocus;
		private EventHandler pmbInputter;
		private FontInfoChangedEventHandler fontInfomationChange;
		/// <summary>
		/// Data object that handlers write into; every write and every FontInfomationChange raise
		/// is skipped while it is null.
		/// </summary>
		private PbControls.IFontSetData m_data;
		/// <summary>
		/// Mask of the items edited since the last ClearFlag, built by CheckFlag and passed to the
		/// common-use dialog.
		/// </summary>
		private PbControls.CommonUseEnum m_EditFlag;
		private TxtStoryBoardArea m_TxtStoryBoardArea;
		/// <summary>
		/// フォント情報設定エリア内の項目が変更されたかどうか
		/// true: 変更されたい
		/// false: 変更がない
		/// </summary>
		private bool m_IsFontSetChanged = false;

		#endregion
		#region Public member

		public FontSettingArea()
		{
			InitializeComponent();
			// The access key of the font label moves focus to the font combo box instead of to the
			// label.
			AccessKeyManager.AddAccessKeyPressedHandler(lblFont, OnlblFontAccessKeyPressed);
		}

		#region DependencyProperty Members

		/// <summary>
		/// UserFontStyle Dependency Property
		/// </summary>
		public static readonly DependencyProperty UserFontStyleProperty =
			DependencyProperty.Register("UserFontStyle",
			typeof(System.Windows.FontStyle),
			typeof(FontSettingArea),
			new UIPropertyMetadata(System.Windows.FontStyles.Normal));

		/// <summary>
		/// Gets or sets the UserFontStyle property. This dependency property 
		/// indicates font style user setted.
		/// </summary>
		public FontStyle UserFontStyle
		{
			get { return (FontStyle)GetValue(UserFontStyleProperty); }
			set { SetValue(UserFontStyleProperty, value); }
		}

		/// <summary>
		/// UserFontWeight Dependency Property
		/// </summary>
		public static readonly DependencyProperty UserFontWeightProperty =
			DependencyProperty.Register("UserFontWeight",
			typeof(System.Windows.FontWeight),
			typeof(FontSettingArea),
			new UIPropertyMetadata(System.Windows.FontWeights.Normal));

		/// <summary>
		/// Gets or sets the UserFontWeight property. This dependency property 
		/// indicates font weight user setted.
		/// </summary>
		public FontWeight UserFontWeight
		{
			get { return (FontWeight)GetValue(UserFontWeightProperty); }
			set { SetValue(UserFontWeightProperty, value); }
		}

		/// <summary>
		/// UserFontSize Dependency Property
		/// </summary>
		public static readonly DependencyProperty UserFontSizeProperty =
			DependencyProperty.Register("UserFontSize",
			typeof(double),
			typeof(FontSettingArea),
			new UIPropertyMetadata((double)12));

		/// <summary>
		/// Gets or sets the UserFontSize property. This dependency property 
		/// indicates font size user setted.
		/// </summary>
		public double UserFontSize
		{
			get { return (double)GetValue(UserFontSizeProperty); }
			set { SetValue(UserFontSizeProperty, value); }
		}

		/// <summary>
		/// UserFontFamily Dependency Property
		/// </summary>
		public static readonly DependencyProperty UserFontFamilyProperty =
			DependencyProperty.Register("UserFontFamily",
			typeof(string),
			typeof(FontSettingArea),
			new UIPropertyMetadata(String.Empty,
			new PropertyChangedCallback(OnUserFontFamilyPropertyChanged)));

		/// <summary>
		/// Gets or sets the UserFontFamily property. This dependency property 
		/// indicates font family user setted.
		/// </summary>
		public string UserFontFamily
		{
			// Only callers that go through this wrapper raise FontInfomationChange; a binding or
			// SetValue call on the dependency property runs only OnUserFontFamilyPropertyChanged.
			get { return (string)GetValue(UserFontFamilyProperty); }
			set 
			{ 
				SetValue(UserFontFamilyProperty, value);
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.Font));
				}
			}
		}

		/// <summary>
		/// UserFontFamilyPropertyの値変更時の処理を行う静的メソッドです
		/// </summary>
		/// <param name="d">依存関係プロパティの所属オブジェクト</param>
		/// <param name="e">Bindingによる変更イベント引数</param>
		private static void OnUserFontFamilyPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			// Reacts to every change of the family value, including changes made by bindings that
			// skip the CLR setter.
			FontSettingArea uc = d as FontSettingArea;
			
			if( uc.m_data != null )
			{
				// The data is updated only when the previous family was a non-empty font that
				// FontComboBox.CheckFont accepts and the new name differs ordinally from the
				// stored one, so the first assignment from an empty value does not mark an edit.
				if (!String.IsNullOrEmpty((string) e.OldValue)
					&& FontComboBox.CheckFont((string) e.OldValue)
					&& !uc.m_data.Font.Equals((string)e.NewValue, StringComparison.Ordinal))
				{
					uc.m_data.Font = (string)e.NewValue;
					// Goes back through the CLR setter with the same value, which raises the Font
					// change notification; the dependency property does not report a change again
					// because the value is equal.
					uc.UserFontFamily = uc.m_data.Font;
					uc.CheckFlag(CommonUseEnum.FONTFAMILY);
				}
			}

		}

		/// <summary>
		/// CommonUseDlgOwner Dependency Property
		/// </summary>
		public static readonly DependencyProperty CommonUseDlgOwnerProperty =
			DependencyProperty.Register("CommonUseDlgOwner",
				typeof(Window),
				typeof(FontSettingArea),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the CommonUseDlgOwner property. This dependency property 
		/// 常用设定对话框的父窗口
		/// </summary>
		public Window CommonUseDlgOwner
		{
			get { return (Window)GetValue(CommonUseDlgOwnerProperty); }
			set { SetValue(CommonUseDlgOwnerProperty, value); }
		}

		public static readonly DependencyProperty CommonUseDlgTypeProperty =
			DependencyProperty.Register("CommonUseDlgType",
				typeof(CommonUseDlgType),
				typeof(FontSettingArea),
				new UIPropertyMetadata(CommonUseDlgType.NONE, new PropertyChangedCallback(OnCommonUseDlgTypePropertyChanged)));

		/// <summary>
		/// CommonUseDlgType Property
		/// </summary>
		[TypeConverter(typeof(CommonUseDlgTypeConverter))]
		[DefaultValue(CommonUseDlgType.NONE)]
		public CommonUseDlgType CommonUseDlgType
		{
			get { return (CommonUseDlgType)GetValue(CommonUseDlgTypeProperty); }
			set { SetValue(CommonUseDlgTypeProperty, value); }
		}


		/// <summary>
		/// OnCommonUseDlgTypePropertyChanged Method
		/// </summary>
		private static void OnCommonUseDlgTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FontSettingArea area = d as FontSettingArea;
			// Assigns the value that the dependency property already holds and then runs the
			// change hook.
			area.CommonUseDlgType = (CommonUseDlgType)e.NewValue;
			area.OnCommonUseDlgTypeChanged();
		}

		/// <summary>
		/// UserFontColor DependencyProperty
		/// </summary>
		public static readonly DependencyProperty UserFontColorProperty =
			DependencyProperty.Register("UserFontColor", 
				typeof(Brush),
				typeof(FontSettingArea), 
				new UIPropertyMetadata(Brushes.Black));

		/// <summary>
		/// Gets and sets the Newly Value of SelectedBrush.
		/// </summary>
		public Brush UserFontColor
		{
			get { return (Brush)GetValue(UserFontColorProperty); }
			set { SetValue(UserFontColorProperty, value); }
		}

		/// <summary>
		/// Direct strategy: only handlers attached to this control receive the event; it does not
		/// bubble.
		/// </summary>
		public static RoutedEvent AllResetedEvent = 
			EventManager.RegisterRoutedEvent("AllReseted",
				RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(FontSettingArea));

		/// <summary>
		/// Registers a handler for the routed event AllReseted
		/// </summary>
		public event RoutedEventHandler AllReseted
		{
			add { AddHandler(AllResetedEvent, value); }
			remove { RemoveHandler(AllResetedEvent, value); }
		}

		public static RoutedEvent CommonFontUseChangedEvent = 
			EventManager.RegisterRoutedEvent("CommonFontUseChanged",
				RoutingStrategy.Direct, typeof(CommonFontUseChangedEventHandler), typeof(FontSettingArea));

		/// <summary>
		/// Registers a handler for the routed event CommonFontUseChanged
		/// </summary>
		public event CommonFontUseChangedEventHandler CommonFontUseChanged
		{
			add { AddHandler(CommonFontUseChangedEvent, value); }
			remove { RemoveHandler(CommonFontUseChangedEvent, value); }
		}

		/// <summary>
		/// Gets or sets the IsFontSetChanged property. This property
		/// indicates whether the font setting is changged or not.
		/// </summary>
		public bool IsFontSetChanged
		{
			// Set to true by CheckFlag on the first edit; ClearFlag does not reset it, so only
			// this setter turns it back to false.
			get{ return m_IsFontSetChanged; }
			set{ m_IsFontSetChanged = value; }
		}

		public SourceType SetSourceType
		{
			get { return m_SetSourceType;}
			set { m_SetSourceType =value ;}
		}

		#endregion

		/// <summary>
		/// 当该FontSettingArea失去焦点时触发
		/// </summary>
		public event RoutedEventHandler FontAreaLostFocus
		{
			add { this.fontAreaLostFocus += value; }
			remove { this.fontAreaLostFocus -= value; }
		}

		/// <summary>
		/// 当该PMBInput按钮有单击事件时触发
		/// </summary>
		public event EventHandler PMBInputter
		{
			add { this.pmbInputter += value; }
			remove { this.pmbInputter -= value; }
		}

		/// <summary>
		/// 签证FontInfomation变更的事件
		/// </summary>
		public event FontInfoChangedEventHandler FontInfomationChange
		{
			add { this.fontInfomationChange += value; }
			remove { this.fontInfomationChange -= value; }
		}

		public bool IsFirstFocus
		{
			// True when focus is on the font combo box, the control that FocusNext moves to.
			get { return FontComboBox.IsFocused; }
		}
		public bool IsLastFocus
		{
			// True when focus is on the common-use button, the control that FocusPrevious moves
			// to.
			get { return btnCommon.IsFocused; }
		}
		/// <summary>
		/// FontSettingArea 的按钮的Enable状态变更处理
		/// </summary>
		/// <param name="enableEdit">whether user can edit FontComboBox or not</param>		
		public void SetEnableEdit(bool enableEdit)
		{
			// Acts only on an actual change; the images and size labels are dimmed to half opacity
			// while disabled and restored to full opacity when enabled again.
			if (IsEnabled != enableEdit)
			{
				IsEnabled = enableEdit;
				if (enableEdit)
				{
					imgBlod.Opacity = OPACITY_ONE;
					imgItalic.Opacity = OPACITY_ONE;
					lblSmallA.Opacity = OPACITY_ONE;
					lblLargeA.Opacity = OPACITY_ONE;						
				}
				else
				{
					imgBlod.Opacity = OPACITY_HALF;
					imgItalic.Opacity = OPACITY_HALF;
					lblSmallA.Opacity = OPACITY_HALF;
					lblLargeA.Opacity = OPACITY_HALF;						
				}
			}

		}

		public void SetEnableOfPMBInput(bool enableEdit)
		{
			// Enables the PMB input button on its own, apart from the rest of the area.
			if (btCommentEdit.IsEnabled != enableEdit)
			{
				btCommentEdit.IsEnabled = enableEdit;
			}
		}
		
		/// <summary>
		/// 数据源绑定，真正数据源和参照数据源由上层决定
		/// </summary>
		/// <param name="data">ITitleEditedData型数据源</param>
		public void SetData(PbControls.IFontSetData data)
		{
			// A null argument is ignored, so the previously set data object stays in use.
			if (data != null)
			{
				m_data = data;
			}
        }

        /// <summary>
        /// data绑定的staticText后，刷新FontSetting各个控件的状态
        /// 具有继承性，子类可通过override增加其他控件的刷新处理
        /// </summary>
		public void Refresh()
		{
			// Refreshes without clearing: flags raised while the values are copied stay in
			// m_EditFlag.
			if (m_data != null)
			{
				RefreshCore(m_data, false);
			}
		}

		/// <summary>
		/// 编辑集装箱的第一次数据绑定时，初始化Flag信息
		/// </summary>
		public void InitializeFontData()
		{
			if (m_data != null)
			{
				// Passes true so that the edit mask is reset once the controls show the data.
				RefreshCore(m_data , true);
			}
		}
        /// <summary>
        /// data绑定的staticText后，刷新FontSetting各个控件的状态
        /// </summary>
		protected virtual void RefreshCore(PbControls.IFontSetData data , bool IsClearFlag)
		{
			// Copies each value from data into the controls and the user-facing properties; with
			// IsClearFlag false, a family or color that differs from what is currently shown is
			// also recorded in the edit mask.
			if (data.IsBlod)
			{
				blodCheck.IsChecked = true;
				UserFontWeight = FontWeights.Bold;
			}
			else
			{
				blodCheck.IsChecked = false;
				UserFontWeight = FontWeights.Normal;
			}
			
			if (data.IsItalic)
			{
				UserFontStyle = FontStyles.Italic;
				italicCheck.IsChecked =true;
			}
			else
			{
				UserFontStyle = FontStyles.Normal;
				italicCheck.IsChecked = false;
			}

			bool isOption = data.IsOverFontSize;
			UserFontSize = data.UserFontSize;
			// Inverse of the slider mapping in OnFontSizeChanged: a size of 12 gives (12 - 2) / 2
			// = 5.
			fontSizeSlider.Value = (data.UserFontSize - FONTSIZE_MIN) / FONTSIZE_INTERVAL;

			// The comparison is made before UserFontFamily is overwritten below, so it tests the
			// family shown until now against the incoming one.
			if (!UserFontFamily.Equals(data.Font) && !IsClearFlag)
			{
				//如果选择相同的Font不置Flag变更标记
				CheckFlag(CommonUseEnum.FONTFAMILY);
			}

			
			// Assigned through the CLR setter, so a Font change notification is raised on every
			// refresh.
			UserFontFamily = data.Font;

			// The stored colors are numeric values; ColorEntry turns them into strings that
			// BrushConverter can parse.
			String fontColorCode = ColorEntry.ulongToColorStr(data.FontColor);
			String borderColorCode = ColorEntry.ulongToColorStr(data.BorderColor);
			String shadowColorCode = ColorEntry.ulongToColorStr(data.ShadowColor);

			BrushConverter brushConverter = new BrushConverter();
			Brush brush = (Brush)brushConverter.ConvertFromString(fontColorCode);

			// The font color is flagged only when it differs from the brush on the button, this is
			// not a clearing refresh, and the button is enabled.
			if (!ColorEntry.Equal(btnFontColor.SelectedBrush, brush)
				&& !IsClearFlag && btnFontColor.IsEnabled)
			{
				//如果选择相同的brush不置Flag变更标记
				CheckFlag(CommonUseEnum.FONTCOLOR);

			}
			btnFontColor.SelectedBrush = brush;

			// Reads the brush back from the button so the property and the button show the same
			// object.
			UserFontColor = btnFontColor.SelectedBrush;

			brush = (Brush)brushConverter.ConvertFromString(borderColorCode);

			brush = (Brush)brushConverter.ConvertFromString(shadowColorCode);

			// The shadow color follows the same rule as the font color: it is flagged only when it
			// differs, when not clearing, and when its button is enabled.
			if (!ColorEntry.Equal(btnShadowColor.SelectedBrush, brush)
				&& !IsClearFlag && btnShadowColor.IsEnabled)
			{
				//如果选择相同的brush不置Flag变更标记
				CheckFlag(CommonUseEnum.SHADOWCOLOR);
			}
			btnShadowColor.SelectedBrush = brush;
			// Runs last, so any flags set while the values were copied are dropped;
			// m_IsFontSetChanged is left as it was.
			if (IsClearFlag)
			{
				ClearFlag();
			}
		}

		/// <summary>
		/// OnBlodCheck Method(AccessKey)
		/// </summary>
		public void OnAccessKeyBlodCheck(object sender, RoutedEventArgs e)
		{
			// Toggles the check box on its access key only while the area is enabled, then gives
			// it focus.
			if (this.IsEnabled)
			{
				if (blodCheck.IsChecked.Value)
				{
					blodCheck.IsChecked = false;
				}
				else
				{
					blodCheck.IsChecked = true;
				}
				blodCheck.Focus();
			}
		}
		/// <summary>
		/// OnItalicCheck Method (AccessKey)
		/// </summary>
		public void OnAccessKeyItalicCheck(object sender, RoutedEventArgs e)
		{
			if (this.IsEnabled)
			{
				if (italicCheck.IsChecked.Value)
				{
					italicCheck.IsChecked = false;
				}
				else
				{
					italicCheck.IsChecked = true;
				}
				italicCheck.Focus();
			}
		}
		
		/// <summary>
		/// OnCheckBoldCheck Method
		/// </summary>
		private void OnBlodCheck(object sender, RoutedEventArgs e)
		{
			// Sets the displayed weight, records the edit, and only then writes to the data object
			// and raises FontBlod, so listeners read the new value.
			UserFontWeight = FontWeights.Bold;
			CheckFlag(CommonUseEnum.FONTWEIGHT);
			if (m_data != null)
			{
				m_data.IsBlod = true;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontBlod));
				}
			}
		}

		/// <summary>
		/// OnBlodUnCheck method
		/// </summary>
		private void OnBlodUnCheck(object sender, RoutedEventArgs e)
		{
			// Mirror of OnBlodCheck; it raises the same FontBlod notification, and listeners read
			// IsBlod to find the new state.
			UserFontWeight = FontWeights.Normal;
			CheckFlag(CommonUseEnum.FONTWEIGHT);
			if (m_data != null)
			{
				m_data.IsBlod = false;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontBlod));
				}
			}
		}

		/// <summary>
		/// OnItalicCheck Method
		/// </summary>
		private void OnItalicCheck(object sender, RoutedEventArgs e)
		{
			// Same order as the bold handlers: property, flag, data object, then the FontItalic
			// notification.
			UserFontStyle = FontStyles.Italic;
			CheckFlag(CommonUseEnum.FONTSTYLE);
			if (m_data != null)
			{
				m_data.IsItalic = true;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontItalic));
				}
			}
		}

		/// <summary>
		/// OnItalicUnCheck Method
		/// </summary>
		private void OnItalicUnCheck(object sender, RoutedEventArgs e)
		{
			UserFontStyle = FontStyles.Normal;
			CheckFlag(CommonUseEnum.FONTSTYLE);
			if (m_data != null)
			{
				m_data.IsItalic = false;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontItalic));
				}
			}
		}

		/// <summary>
		/// OnisOverCheck Method
		/// </summary>
		private void OnisOverFontCheck(object sender, RoutedEventArgs e)
		{
			// Records the over-size option and stores it; no FontInfomationChange is raised for
			// this item.
			CheckFlag(CommonUseEnum.ISOVERFONTSIZE);
			if (m_data != null)
			{
				m_data.IsOverFontSize = true;
			}
		}

		/// <summary>
		/// OnisOverUnCheck Method
		/// </summary>
		private void OnisOverFontUnCheck(object sender, RoutedEventArgs e)
		{
			CheckFlag(CommonUseEnum.ISOVERFONTSIZE);
			if (m_data != null)
			{
				m_data.IsOverFontSize = false;
			}
		}

		/// <summary>
		/// OnLinkButtonClick Method
		/// </summary>
		private void OnLinkButtonClick(object seder ,RoutedEventArgs e)
		{
			// Collects the color items whose buttons are disabled and passes them to the dialog as
			// a separate mask, next to the edited items in m_EditFlag.
			CommonUseEnum existEditFlag = CommonUseEnum.NONE;
			if (!btnFontColor.IsEnabled)
			{
				existEditFlag |= CommonUseEnum.FONTCOLOR;
			}
			if (!btnShadowColor.IsEnabled)
			{
				existEditFlag |= CommonUseEnum.SHADOWCOLOR;
			}
			CommonUseDlg dlg = null;
			// Without a data object the dialog is opened as CommonUseDlgType.NONE, whatever type
			// is set on this control.
			if (m_data != null)
			{
				dlg = new CommonUseDlg(m_EditFlag, CommonUseDlgType, existEditFlag);
			}
			else
			{
				dlg = new CommonUseDlg(m_EditFlag, CommonUseDlgType.NONE, existEditFlag);
			}

			if (CommonUseDlgOwner != null)
			{
				dlg.Owner = this.CommonUseDlgOwner;
			}
			
			dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			dlg.SetSourceType = m_SetSourceType;
			// Modal: the code below runs only after the dialog has closed.
			dlg.ShowDialog();
			
			// When the dialog returns a setting, CommonFontUseChanged carries it and the apply
			// type to listeners, and the edit mask is reset because the current values now count
			// as applied.
			if (dlg.CurrentUserSetting != CommonUseEnum.NONE)
			{
				CommonFontUseChangedEventArgs args = new CommonFontUseChangedEventArgs(CommonFontUseChangedEvent, this, dlg.CurrentUserSetting, dlg.ApplyFontType);
				OnCommonFontUseChanged(args);
				ClearFlag();
			}
			
			// Focus returns to the common-use button after the dialog closes.
			if (!btnCommon.IsFocused)
			{
				btnCommon.Focus();
			}
		}

		/// <summary>
		/// OnFontSizeChanged Method
		/// </summary>
		private void OnFontSizeChanged(object sender , RoutedPropertyChangedEventArgs<double> e)
		{
			// Turns the slider step into a point size, for example slider 4 gives 2 + 4 * 2 = 10,
			// then records it, stores it and raises FontSize.
			double Size = e.NewValue * FONTSIZE_INTERVAL;
			UserFontSize = FONTSIZE_MIN + Size;
			CheckFlag(CommonUseEnum.FONTSIZE);
			if (m_data != null)
			{
				m_data.UserFontSize = UserFontSize;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontSize));
				}
			}
		}

		/// <summary>
		/// OnFontColorClick
		/// </summary>
		private void OnFontColorChanged(object sender, SelectedBrushChangedEventArgs e)
		{
			if (m_data != null)
			{
				// The code from the event is stored before FontColor is raised, so listeners read
				// the new color from the data object.
				m_data.FontColor = e.BrushCode;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontColor));
				}
			}
			
			UserFontColor = e.NewBrush;
			CheckFlag(CommonUseEnum.FONTCOLOR);
		}

		/// <summary>
		/// On floating level BorderColor number changed.
		/// </summary>
		private void OnBorderColorChanged(object sender, SelectedBrushChangedEventArgs e)
		{
			// Stores the border color and records the edit; no FontInfomationChange is raised for
			// this item.
			if (m_data != null)
			{
				m_data.BorderColor = e.BrushCode;
			}
			CheckFlag(CommonUseEnum.BORDERCOLOR);
		}

		/// <summary>
		/// OnShadowColorClick
		/// </summary>
		private void OnShadowColorChanged(object sender, SelectedBrushChangedEventArgs e)
		{
			if (m_data != null)
			{
				// The shadow color is stored and FontShadow is raised before the edit is recorded.
				m_data.ShadowColor = e.BrushCode;
				if (fontInfomationChange != null)
				{
					fontInfomationChange(null, new FontInfoChangedEventArgs(FontInfoType.FontShadow));
				}
			}
			CheckFlag(CommonUseEnum.SHADOWCOLOR);
		}

		/// <summary>
		/// OnCommonUseDlgTypeChanged Method
		/// </summary>
		private void OnCommonUseDlgTypeChanged()
		{
		}

		/// <summary>
		/// FontSettingAreaから一つ前のコントロールにフォーカス移動
		/// </summary>
		/// <returns>【true：フォーカス移動成功、false：フォーカス移動失敗】</returns>
		public bool FocusNext()
		{
			// Focuses the font combo box and returns whether that worked.
			return FontComboBox.Focus();
		}

		/// <summary>
		/// FontSettingAreaから一つ後のコントロールにフォーカス移動
		/// </summary>
		/// <returns>【true：フォーカス移動成功、false：フォーカス移動失敗】</returns>
		public bool FocusPrevious()
		{
			// Focuses the common-use button and returns whether that worked.
			return btnCommon.Focus();
		}

        #region Helper Method

        /// <summary>
        /// 指定する共通使用項目が存在するどうか検証
        /// </summary>
        /// <param name="all"></param>
        /// <param name="part"></param>
        /// <returns></returns>
		public bool HasInEnum(CommonUseEnum all, CommonUseEnum part)
		{
			// True when every bit of part is set in all; for example all = FONTCOLOR | FONTSIZE
			// and part = FONTSIZE gives true.
			if (part == (all & part))
				return true;

			return false;
		}

        /// <summary>
        /// 編集項目ごとにFlagを立てる
        /// </summary>
        /// <param name="editflag"></param>
		private void CheckFlag(CommonUseEnum editflag)
		{
			//已经添加了该项目
			if (HasInEnum(m_EditFlag, editflag)) return;

			// Adds the new item to the mask; an item already present returned above, so
			// IsFontSetChanged is only touched when a new item appears.
			m_EditFlag |= editflag;

			#region 获得了脏项

			//如果是第一次获得脏项
			if (!m_IsFontSetChanged)
			{
				m_IsFontSetChanged = true;
			}
			#endregion
        }

        /// <summary>
        /// Flag情報のクリア処理
        /// </summary>
		private void ClearFlag()
		{
			// Only the edit mask is reset; IsFontSetChanged keeps its value.
			m_EditFlag = CommonUseEnum.NONE;
		}

		/// <summary>
		/// FontCombo・BorderCombo・ShadowComboの候補リストの発行・破棄対象ウィンド
		/// ゥを設定する
		/// </summary>
        /// <param name="wndWaitHook"></param>
		public void SetWndWaitHook(IWndWaitHook wndWaitHook)
		{
			// A null hook is ignored, and only the font combo box receives the hook.
			if (null != wndWaitHook)
			{
				//フォント設定エリアのフォント選択コンボボックスを設定
				FontComboBox.SetWndWaitHook(wndWaitHook);
			}
			
			
		}

		/// <summary>
		/// FontCombo・BorderCombo・ShadowComboの候補リストが表示され
		/// て、次のフォーカス移動の時リストを消し、指定したコントロールに
		/// フォーカス移動する（指定したコントロールが有効になってから）
		/// </summary>
        /// <param name="element"></param>
		public void SetFocusAfterWaitElement(IInputElement element)
		{
			// A null element is ignored; the element is handed to the font combo box only.
			if (null != element)
			{
				//フォント設定エリアのフォント選択コンボボックスを設定
				FontComboBox.SetFocusAfterWaitElement(element);
			}
		}

		/// <summary>
		/// 設置與當前MsgArea對應的StoryBorad,使用FontComboBox的加速器鍵觸發下拉的時候要行擦除响应的StoryBorad的Text處理
		/// </summary>
		public void SetRelatingStoryBorad(TxtStoryBoardArea storyBoard)
		{
			// Stored here and kept for the life of this control.
			m_TxtStoryBoardArea = storyBoard;
		}

		#endregion

		#region Event Handler

		/// <summary>
		/// 全リセットボタンが押された時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnResetClick(object sender, RoutedEventArgs e)
		{
			// Raises AllReseted for the owner to handle and then keeps focus on the reset button.
			this.RaiseEvent(new RoutedEventArgs(AllResetedEvent, this));
			if (!btnReset.IsFocused)
			{
				btnReset.Focus();
			}
		}
		#endregion

		#region CommonFontUseChangedEvent

		/// <summary>
		/// 常用設定自定義だイアログが閉じった後、新しいイベントを上げる
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnCommonFontUseChanged(CommonFontUseChangedEventArgs e)
		{
			RaiseEvent(e);
		}
		#endregion

        /// <summary>
        /// Onexpander_GotFocus
        /// </summary>
		private void Onexpander_GotFocus(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Onexpander_LostFocus
		/// </summary>
		private void Onexpander_LostFocus(object sender, RoutedEventArgs e)
		{
			// Raised only when keyboard focus has left the whole area, so moving focus between its
			// child controls does not raise the event.
			if (!this.IsKeyboardFocusWithin && fontAreaLostFocus != null)
			{
				fontAreaLostFocus(sender, e);
			}
		}

		public void JudgeFontSetAreaEnable()
		{
			
		}

		private void Onexpander_PreviewMouseLeftButtonDown(
			object sender, MouseButtonEventArgs e)
		{

		}

		/// <summary>
		/// lblFontAccessKeyPressed
		/// </summary>
		private void OnlblFontAccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
		{
			this.FontComboBox.Focus();
		}

		/// <summary>
		/// lblSmallA_MouseLeftButtonDown
		/// </summary>
		private void lblSmallA_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Truncates the slider value and steps down by one, stopping at 0; for example 3.7
			// becomes 3 and then 2.
			double value = this.fontSizeSlider.Value;
			int ivalue = (int)value; 
			--ivalue;
			if (ivalue < 0)
			{
				ivalue = 0;
			}
			this.fontSizeSlider.Value = ivalue;
		}

		/// <summary>
		/// lblLargeA_MouseLeftButtonDown
		/// </summary>
		private void lblLargeA_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Truncates the slider value and steps up by one, stopping at SLIDER_MAXIMUM; 9.5
			// becomes 10, and 10 stays at 10.
			double value = this.fontSizeSlider.Value;
			int ivalue = (int)value;
			++ivalue;
			if (ivalue > SLIDER_MAXIMUM)
			{
				ivalue = SLIDER_MAXIMUM;
			}
			this.fontSizeSlider.Value = ivalue;
		}

		/// <summary>
		/// 按Pmb按钮弹出Pmb入力则通知上层
		/// </summary>
		private void OnPMBInputterClick(object sender, EventArgs e)
		{
			// Forwards the click, with its own sender and arguments, to the PMBInputter
			// subscribers.
			if (pmbInputter != null)
			{
				pmbInputter(sender, e);
			}
		}

		#endregion

	}

	#region FontSetButtonConverter

	/// <summary>
	/// Maps the dialog type to a button caption from the resource loader.
	/// </summary>
	[ValueConversion(typeof(CommonUseDlgType), typeof(string))]
	public class FontSetButtonConverter : IValueConverter
    {
    	#region Member

    	#region IValueConverter Members

    	/// <summary>
    	/// Convert
    	/// </summary>
    	/// <param name="value"></param>
    	/// <param name="targetType"></param>
    	/// <param name="parameter"></param>
    	/// <param name="culture"></param>
    	/// <returns></returns>
    	public object Convert(object value,
    		Type targetType,
    		object parameter,
    		CultureInfo culture)
    	{
			// BasicSetting and BulkSetting each map to their own resource string; any other type
			// gives an empty caption.
			CommonUseDlgType dlgType = (CommonUseDlgType)value;
    		if (dlgType == CommonUseDlgType.BasicSetting)
    		{
				return MsgCommonRsc.GlobalStringLoader.GetString("FONT_SETTING_STR_18_1");
    		}
			else if (dlgType == CommonUseDlgType.BulkSetting)
			{
				return MsgCommonRsc.GlobalStringLoader.GetString("FONT_SETTING_STR_18_2");
			}
    		return string.Empty;
    	}

    	/// <summary>
    	/// ConvertBack
    	/// </summary>
    	/// <param name="value"></param>
    	/// <param name="targetType"></param>
    	/// <param name="parameter"></param>
    	/// <param name="culture"></param>
    	/// <returns></returns>
    	public object ConvertBack(object value,
    		Type targetType,
    		object parameter,
    		CultureInfo culture)
    	{
            // Always throws, so the converter only supports one-way bindings.
            throw new System.InvalidOperationException("The method or operation is not implemented.");
    	}

    	#endregion

    	#endregion
    }

	#endregion

	#region CommonFontUseChangedEventArgs

	/// <summary>
	/// 常用設定自定義だイアログが閉じった後、Boxの内容が更新され、
	/// FrontSettingAreaのDataContect以外のコントロールをSetDataしなければならないので、それ用Event
	/// </summary>
	public class CommonFontUseChangedEventArgs : RoutedEventArgs
	{
		#region Member

		/// <summary>
		/// 適応設定
		/// </summary>
		private CommonUseEnum m_newValue;

		/// <summary>
		/// 現在の敵応対象
		/// </summary>
		private FontApplyType m_ApplyType;

		#endregion

		#region Public Member

		#region Constructor

		/// <summary>
		/// This constructor and the next leave the apply type at its default value.
		/// </summary>
		public CommonFontUseChangedEventArgs(CommonUseEnum value)
		{
			m_newValue = value;
		}

		public CommonFontUseChangedEventArgs(RoutedEvent routedEvent, CommonUseEnum value)
			: base(routedEvent)
		{
			m_newValue = value;
		}

		/// <summary>
		/// Used by OnLinkButtonClick with the setting and the apply type returned by the dialog.
		/// </summary>
		public CommonFontUseChangedEventArgs(RoutedEvent routedEvent, object source, CommonUseEnum value, FontApplyType type)
			: base(routedEvent, source)
		{
			m_newValue = value;
			this.m_ApplyType = type;
		}

		#endregion

		#region Property

		/// <summary>
		/// 選択された情報
		/// </summary>
		public CommonUseEnum NewValue
		{
			get { return m_newValue; }
		}

		/// <summary>
		/// 適応タイプ
		/// </summary>
		public FontApplyType ApplyType
		{
			get { return m_ApplyType; }
		}
		#endregion

		#endregion

	}
	#endregion

	#region FontInfoChangedEventArgs

    /// <summary>
    /// Names which font item changed; every raise in FontSettingArea passes a null sender, so
    /// listeners can only tell what changed from Type.
    /// </summary>
    public class FontInfoChangedEventArgs : EventArgs
    {
		#region Member

		private FontInfoType m_Type;

		#endregion
		public  FontInfoChangedEventArgs(FontInfoType type)
        {
            m_Type = type;
        }

		public FontInfoType Type
        {
            get
            {
                return m_Type;
            }
        }
    }

	#endregion

}
