/*
 * The footer panel of the music box: a filter combo box and two buttons, each turning user actions
 * into commands sent through MusicBoxDispatcher. The panel registers as a dispatch target when
 * constructed and unregisters on Unloaded. Of the incoming commands it reacts only to a tab
 * change. A filter command goes out once on load and again on each selection that is not cleared,
 * and the body part is checked so that a confirming decide command goes out only when items are
 * selected.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Bravenia.UI.MusicBox
{
	public class MusicBoxFoot : Grid, IFootPart, IMusicBoxDispatcherTarget, IComponentConnector
	{
		internal ColumnDefinition topseparator;

		internal ColumnDefinition bottomseparator;

		internal MusicBoxFilterComboBox filterComboBox;

		private bool _contentLoaded;

		public MusicBoxFoot()
		{
			this.InitializeComponent();
			// Registered in the constructor so commands from other parts reach HookCommandMessage;
			// Unloaded removes the registration.
			MusicBoxDispatcher.RegisterDispatcherTarget(this);
			this.Loaded += new RoutedEventHandler(this.MusicBoxFoot_Loaded);
			this.Unloaded += new RoutedEventHandler(this.MusicBoxFoot_Unloaded);
		}

		private void MusicBoxFoot_Unloaded(object sender, RoutedEventArgs e)
		{
			MusicBoxDispatcher.UnRegisterDispatcherTarget(this);
		}

		private void MusicBoxFoot_Loaded(object sender, RoutedEventArgs e)
		{
			this.ExcuteFilterCommand();
		}

		private void OnFilterSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectedIndex is -1 when the selection is cleared, and no filter command is sent
			// then.
			if (this.filterComboBox.SelectedIndex != -1)
			{
				this.ExcuteFilterCommand();
			}
		}

		private void ExcuteFilterCommand()
		{
			ChangeFilterCommand changeFilterCommand = new ChangeFilterCommand();
			MusicBoxDispatcher.ConfigureCommand(changeFilterCommand);
			// Passes this panel as the executing part, after the command has been configured.
			MusicBoxDispatcher.ExcuteCommand(this, changeFilterCommand);
		}

		/// <summary>
		/// Cancel sends the same DecideCommnad type as file select but leaves IsConfirm unset,
		/// while file select sets it true.
		/// </summary>
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			DecideCommnad decideCommnad = new DecideCommnad();
			MusicBoxDispatcher.ConfigureCommand(decideCommnad);
			MusicBoxDispatcher.ExcuteCommand(this, decideCommnad);
		}

		private void OnFileSelect(object sender, RoutedEventArgs e)
		{
			// A missing body part, a null selection or an empty selection makes the click do
			// nothing.
			var bodyPart = MusicBoxDispatcher.GetWindowPart().BodyPart;
			if (bodyPart == null)
			{
				return;
			}
			if (bodyPart.SelectedItems == null)
			{
				return;
			}
			if (bodyPart.SelectedItems.Count == 0)
			{
				return;
			}
			DecideCommnad decideCommnad = new DecideCommnad();
			decideCommnad.IsConfirm = true;
			MusicBoxDispatcher.ConfigureCommand(decideCommnad);
			MusicBoxDispatcher.ExcuteCommand(this, decideCommnad);
		}

		public void HookCommandMessage(object excuter, IMusicBoxCommand command, IDispatcherParam param)
		{
			switch (command.Option)
			{
			case MusicBoxCommandEnum.Body_ChangeTab:
				this.OnChangeMusicTab(param);
				break;
			case MusicBoxCommandEnum.Header_PathUpdate:
			case MusicBoxCommandEnum.Header_ChannelFileSearch:
			case MusicBoxCommandEnum.Body_ChangeDirectory:
			case MusicBoxCommandEnum.Body_ChangeFile:
			case MusicBoxCommandEnum.Foot_PlayMusic:
			case MusicBoxCommandEnum.Foot_ChaneFileFiilter:
			case MusicBoxCommandEnum.Foot_ClickDecideButton:
			case MusicBoxCommandEnum.Foot_ClickCancelButton:
				break;
			}
		}

		private void OnChangeMusicTab(IDispatcherParam param)
		{
			// Tab value 0 disables the filter, and any other tab enables it.
			if ((int)param.TabEnum == 0)
			{
				this.filterComboBox.IsEnabled = false;
				return;
			}
			this.filterComboBox.IsEnabled = true;
		}

		/// <summary>
		/// The selected item's FilterPath, or null when nothing is selected.
		/// </summary>
		public IMusicFilter MusicFilter
		{
			get
			{
				if (this.filterComboBox.SelectedItem != null)
				{
					return ((MusicBoxFilterComboBoxItem)this.filterComboBox.SelectedItem).FilterPath;
				}
				return null;
			}
		}

		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			Application.LoadComponent(this, new Uri("/MusicBox;component/musicboxpart/musicboxfoot.xaml", UriKind.Relative));
		}

		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			// Ids 1 to 3 fill the fields, and the combo box also gets its selection handler. Ids 4
			// and 5 are buttons wired to file select and cancel.
			switch (connectionId)
			{
			case 1:
				this.topseparator = (ColumnDefinition)target;
				break;
			case 2:
				this.bottomseparator = (ColumnDefinition)target;
				break;
			case 3:
				this.filterComboBox = (MusicBoxFilterComboBox)target;
				this.filterComboBox.SelectionChanged += new SelectionChangedEventHandler(this.OnFilterSelectionChanged);
				break;
			case 4:
				((Button)target).Click += new RoutedEventHandler(this.OnFileSelect);
				break;
			case 5:
				((Button)target).Click += new RoutedEventHandler(this.OnCancel);
				break;
			default:
				this._contentLoaded = true;
				break;
			}
		}

		[DebuggerNonUserCode]
		internal Delegate _CreateDelegate(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}
	}
}
