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
		/// null means no mode was chosen (cancel or Escape). false is a new project; true is add
		/// mode, set only once the disc check succeeds.
		/// </summary>
		private bool? m_bIsAddMode = null;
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
			SyncWindowStateMgr.WindowStateUpdateEvent += new GenericEventHandler(this.WindowStateUpdate);
			base.Loaded += new RoutedEventHandler(this.BDJPrjModeSelectDialog_Loaded);
			this.InitializeTemujinAppForBDJPrj();
		}
		private void BDJPrjModeSelectDialog_Loaded(object sender, RoutedEventArgs e)
		{
			bool flag = base.Owner == null;
			if (flag)
			{
				// A dialog without an owner registers itself as the current main window for as
				// long as it is open.
				CurrentMainWindowManager.Instance.CurrentMainWindow = this;
			}
		}
		private void BDJNewModeBtn_Click(object sender, RoutedEventArgs e)
		{
			this.m_bIsAddMode = new bool?(false);
			base.Close();
		}
		/// <summary>
		/// Fires DestroyASEvent at most once per dialog. The dialog closes only when the disc check
		/// reports ResultOK; otherwise it stays open for another choice.
		/// </summary>
		private void BDJAddModeBtn_Click(object sender, RoutedEventArgs e)
		{
			bool flag = !this.m_bIsDestroyAS && this.DestroyASEvent != null;
			if (flag)
			{
				this.DestroyASEvent();
			}
			this.m_bIsDestroyAS = true;
			bool flag2 = this.ShowWaitForDiscInsertDialog();
			if (flag2)
			{
				base.Close();
			}
		}
		private void CancelBtn_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
		/// <summary>
		/// With no owner and no mode chosen, global temp storage is released. If AS was destroyed
		/// but no mode was chosen, RestoreASEvent undoes that.
		/// </summary>
		private void OnClosed(object sender, EventArgs e)
		{
			bool flag = base.Owner == null;
			if (flag)
			{
				CurrentMainWindowManager.Instance.CurrentMainWindow = null;
			}
			SyncWindowStateMgr.WindowStateUpdateEvent -= new GenericEventHandler(this.WindowStateUpdate);
			bool flag2 = DriverStatusHelper.Instance != null;
			if (flag2)
			{
				DriverStatusHelper.Instance.Dispose();
			}
			bool flag3 = base.Owner == null && !this.m_bIsAddMode.HasValue;
			if (flag3)
			{
				this.ReleaseGlobalResource();
			}
			bool flag4 = this.m_bIsDestroyAS && !this.m_bIsAddMode.HasValue && this.RestoreASEvent != null;
			if (flag4)
			{
				this.RestoreASEvent();
			}
		}
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			Key key = e.Key;
			if (key != Key.Escape)
			{
				return;
			}
			base.Close();
		}
		private void InitializeTemujinAppForBDJPrj()
		{
			bool flag = this.m_temujinApp == null;
			if (flag)
			{
				this.m_temujinApp = TemujinEntrance.GetTJApp();
				bool flag2 = this.m_temujinApp != null;
				if (flag2)
				{
					bool flag3 = !this.m_temujinApp.IsInitialize();
					if (flag3)
					{
						this.m_temujinApp.Initialize();
					}
					this.m_temujinApp.SetDiscType(DISC_FORMAT.ALL);
				}
			}
		}
		/// <summary>
		/// Exceptions from the wait dialog are swallowed, and the outcome comes from its
		/// CheckResult.
		/// </summary>
		private bool ShowWaitForDiscInsertDialog()
		{
			bool result = false;
			WaitForDiscInsertDialog waitForDiscInsertDialog = null;
			bool flag = this.m_temujinApp != null;
			if (flag)
			{
				waitForDiscInsertDialog = new WaitForDiscInsertDialog(this.m_temujinApp.GetDiscExporterInterface());
				waitForDiscInsertDialog.CheckCompleted += new OnCheckCompleted(this.discWatcher_CheckCompleted);
			}
			bool flag2 = waitForDiscInsertDialog != null;
			if (flag2)
			{
				waitForDiscInsertDialog.Owner = this;
				waitForDiscInsertDialog.ShowInTaskbar = false;
				try
				{
					waitForDiscInsertDialog.ShowDialog();
				}
				catch
				{
				}
				CheckResult checkResult = waitForDiscInsertDialog.CheckResult;
				CheckResult checkResult2 = checkResult;
				if (checkResult2 != CheckResult.ResultOK)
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
		/// Sets add mode only on a ResultOK check, which is what keeps OnClosed from restoring AS
		/// or releasing resources.
		/// </summary>
		private void discWatcher_CheckCompleted(object sender, CheckCompletedEventArgs e)
		{
			bool flag = false;
			WaitForDiscInsertDialog waitForDiscInsertDialog = sender as WaitForDiscInsertDialog;
			bool flag2 = waitForDiscInsertDialog != null;
			if (flag2)
			{
				CheckResult checkResult = waitForDiscInsertDialog.CheckResult;
				CheckResult checkResult2 = checkResult;
				if (checkResult2 != CheckResult.ResultOK)
				{
					flag = false;
				}
				else
				{
					flag = true;
				}
			}
			bool flag3 = flag;
			if (flag3)
			{
				this.m_bIsAddMode = new bool?(true);
			}
		}
		/// <summary>
		/// Only an ownerless dialog brings itself to the foreground; failures are ignored.
		/// </summary>
		private void WindowStateUpdate()
		{
			try
			{
				bool flag = base.Owner == null;
				if (flag)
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
			bool flag = false;
			bool flag2 = this.m_temujinApp != null;
			if (flag2)
			{
				Bravenia.Logic.IContentsEditor contentsEditorInterface = this.m_temujinApp.GetContentsEditorInterface();
				bool flag3 = contentsEditorInterface != null;
				if (flag3)
				{
					flag = contentsEditorInterface.KillTemStorage();
				}
			}
		}
	}
}
