/*
 * Shows a modal choice between starting a new project and adding to an existing disc, and reports
 * the choice through IsAddMode. IsAddMode stays null on cancel, becomes false for the new-project
 * choice, and becomes true only when the disc-wait dialog's CheckCompleted reports ResultOK. The
 * constructor hooks the close, key, load and window-state events and prepares the shared
 * TemujinApp. Choosing add raises DestroyASEvent before waiting for a disc. If the dialog then
 * closes with no mode chosen, OnClosed raises RestoreASEvent to pair with it, and an ownerless
 * dialog also releases the editor's temporary storage.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bravenia.Logic.TemujinApp;
using Temujin.Model;
using Bravenia.Model;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ctdeDefinition;
namespace Bravenia.UI.Base
{
	public partial class BDJPrjModeSelectDialog : Window
	{
		/// <summary>
		/// Three states: null means nothing was chosen, false means new mode and true means add
		/// mode confirmed by a successful disc check.
		/// </summary>
		private bool? m_bIsAddMode = null;
		/// <summary>
		/// Set on the first add click so DestroyASEvent is raised at most once, and so OnClosed
		/// knows it must raise RestoreASEvent.
		/// </summary>
		private bool m_bIsDestroyAS;
		private TemujinApp m_temujinApp;
		public event GenericEventHandler DestroyASEvent;
		public event GenericEventHandler RestoreASEvent;
		public bool? IsAddMode
		{
			get
			{
				return this.m_bIsAddMode;
			}
		}
		public BDJPrjModeSelectDialog()
		{
			this.InitializeComponent();
			base.Closed += new EventHandler(this.OnClosed);
			base.KeyDown += new KeyEventHandler(this.OnKeyDown);
			// Subscribes to a static event, so OnClosed must unsubscribe or the manager keeps this
			// window reachable.
			SyncWindowStateMgr.WindowStateUpdateEvent += new GenericEventHandler(this.WindowStateUpdate);
			base.Loaded += new RoutedEventHandler(this.BDJPrjModeSelectDialog_Loaded);
			this.InitializeTemujinAppForBDJPrj();
		}
		private void BDJPrjModeSelectDialog_Loaded(object sender, RoutedEventArgs e)
		{
			// An ownerless dialog registers itself as the current main window, and OnClosed clears
			// it under the same condition.
			if (base.Owner == null)
			{
				CurrentMainWindowManager.Instance.CurrentMainWindow = this;
			}
		}
		private void BDJNewModeBtn_Click(object sender, RoutedEventArgs e)
		{
			// New mode needs no disc check, so the choice is committed and the dialog closes at
			// once.
			this.m_bIsAddMode = new bool?(false);
			base.Close();
		}
		private void BDJAddModeBtn_Click(object sender, RoutedEventArgs e)
		{
			// The flag below is set even when no handler is attached, so a later click never
			// raises the event.
			if (!this.m_bIsDestroyAS && this.DestroyASEvent != null)
			{
				this.DestroyASEvent();
			}
			this.m_bIsDestroyAS = true;
			// Closes only on a ResultOK check, by which time discWatcher_CheckCompleted has set
			// m_bIsAddMode to true; otherwise the dialog stays open for another choice.
			if (this.ShowWaitForDiscInsertDialog())
			{
				base.Close();
			}
		}
		private void CancelBtn_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
		private void OnClosed(object sender, EventArgs e)
		{
			if (base.Owner == null)
			{
				CurrentMainWindowManager.Instance.CurrentMainWindow = null;
			}
			SyncWindowStateMgr.WindowStateUpdateEvent -= new GenericEventHandler(this.WindowStateUpdate);
			if (DriverStatusHelper.Instance != null)
			{
				DriverStatusHelper.Instance.Dispose();
			}
			// Temporary storage is released only when no mode was committed, that is on cancel,
			// Escape or a close after a failed disc check.
			if (base.Owner == null && !this.m_bIsAddMode.HasValue)
			{
				this.ReleaseGlobalResource();
			}
			// Pairs with the DestroyASEvent raised in BDJAddModeBtn_Click when the add attempt did
			// not end in a committed mode.
			if (this.m_bIsDestroyAS && !this.m_bIsAddMode.HasValue && this.RestoreASEvent != null)
			{
				this.RestoreASEvent();
			}
		}
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			Key key = e.Key;
			// Escape behaves like Cancel and leaves IsAddMode null.
			if (key != Key.Escape)
			{
				return;
			}
			base.Close();
		}
		private void InitializeTemujinAppForBDJPrj()
		{
			if (this.m_temujinApp == null)
			{
				this.m_temujinApp = TemujinEntrance.GetTJApp();
				if (this.m_temujinApp != null)
				{
					if (!this.m_temujinApp.IsInitialize())
					{
						this.m_temujinApp.Initialize();
					}
					// The disc type is set to ALL on every first fetch, even when the app was
					// already initialized.
					this.m_temujinApp.SetDiscType(DISC_FORMAT.ALL);
				}
			}
		}
		private bool ShowWaitForDiscInsertDialog()
		{
			bool result = false;
			WaitForDiscInsertDialog waitForDiscInsertDialog = null;
			if (this.m_temujinApp != null)
			{
				waitForDiscInsertDialog = new WaitForDiscInsertDialog(this.m_temujinApp.GetDiscExporterInterface());
				waitForDiscInsertDialog.CheckCompleted += new OnCheckCompleted(this.discWatcher_CheckCompleted);
			}
			if (waitForDiscInsertDialog != null)
			{
				waitForDiscInsertDialog.Owner = this;
				waitForDiscInsertDialog.ShowInTaskbar = false;
				try
				{
					// Exceptions from the wait dialog are swallowed, and the outcome is still read
					// from its CheckResult.
					waitForDiscInsertDialog.ShowDialog();
				}
				catch
				{
				}
				CheckResult checkResult = waitForDiscInsertDialog.CheckResult;
				if (checkResult != CheckResult.ResultOK)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Runs while the wait dialog is still open and commits add mode only when the sender's
		/// CheckResult is ResultOK, so any other result leaves m_bIsAddMode unchanged.
		/// </summary>
		private void discWatcher_CheckCompleted(object sender, CheckCompletedEventArgs e)
		{
			bool discReady = false;
			WaitForDiscInsertDialog waitForDiscInsertDialog = sender as WaitForDiscInsertDialog;
			if (waitForDiscInsertDialog != null)
			{
				CheckResult checkResult = waitForDiscInsertDialog.CheckResult;
				if (checkResult != CheckResult.ResultOK)
				{
					discReady = false;
				}
				else
				{
					discReady = true;
				}
			}
			if (discReady)
			{
				this.m_bIsAddMode = new bool?(true);
			}
		}
		private void WindowStateUpdate()
		{
			try
			{
				// Only an ownerless dialog is pulled to the foreground, and failures are ignored
				// so a state update cannot break the dialog.
				if (base.Owner == null)
				{
					WindowHelper windowHelper = new WindowHelper(this);
					windowHelper.SetForegroundWindows();
				}
			}
			catch
			{
			}
		}
		private void ReleaseGlobalResource()
		{
			bool storageKilled = false;
			if (this.m_temujinApp != null)
			{
				Bravenia.Logic.IContentsEditor contentsEditorInterface = this.m_temujinApp.GetContentsEditorInterface();
				if (contentsEditorInterface != null)
				{
					// Does nothing when the app or its contents-editor interface is unavailable.
					storageKilled = contentsEditorInterface.KillTemStorage();
				}
			}
		}
	}
}
