using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Poolbar.HelperFacade;
using PbCore;
using Poolbar.DataSource.PMBData;

namespace Briradex.Export
{
	/// <summary>
	/// Exporter that runs the file export progress dialog
	/// and registers the exported file afterwards.
	/// </summary>
	public class FileExporter : ExporterBase
	{

		#region Override Action Methods

		/// <summary>
		/// Empty implementation.
		/// </summary>
		protected override ExportResult BeforeExport()
		{
			// Nothing needs preparing, so this always succeeds.
			return ExportResult.ErSucceeded;
		}

		/// <summary>
		/// Method to perform conversion
		/// 
        /// Display the Progress Dialog box and wait until it finishes.
		/// </summary>
		protected override void DoExport()
		{
			// Add as owner window
			FileExportProgressDlg dlg = new FileExportProgressDlg();
			dlg.Owner = this.OwnerWindow;

			// Process export
			this.AttachFinishHandler(dlg);
			// Published only while the modal dialog is open, and cleared once ShowDialog returns.
			PbApplication.AppManager.CurrentApp.ExportProgressWindow = dlg;
			dlg.ShowDialog();
			PbApplication.AppManager.CurrentApp.ExportProgressWindow = null;
        }

		/// <summary>
		/// Implementation for after export
		/// </summary>
		protected override ExportResult AfterExport()
		{
			// Resources are released first, whatever the export result.
			PbExportManager.ReleaseResources();
			// Filing happens only for a successful export and only when the photo library is
			// installed.
			if (ExportRet == ExportResult.ErSucceeded && PbExportManager.IsPMBInstalled)
			{
				if (PbExportManager.IsForceToRegisterFolder)
				{
					// Create a new label if a name was given
					string strNewChildLabelName = PbExportManager.PMBNewLabelName;
					IHelperFacade facade = PbFacadeManager.CreateHelperFacde();
					// A new label name replaces any labels already chosen. The list is cleared, so
					// the file goes under the new label alone. If creation fails or there is no
					// facade, the list stays empty.
					if (!string.IsNullOrEmpty(strNewChildLabelName))
					{
						if (PbExportManager.PMBLabelList == null)
						{
							PbExportManager.PMBLabelList = new List<IPMBLabel>();
						}
						PbExportManager.PMBLabelList.Clear();
						IPMBLabel label = new PMBLabel();
						if(null != facade)
						{
							bool result = facade.AddLabelToPMB(PbExportManager.PMBLabelParent, strNewChildLabelName, ref label);
							if (result == true)
							{
								label.IsChecked = true;
								PbExportManager.PMBLabelList.Add(label);
							}
						}
					}

					if (PbExportManager.PMBLabelList != null && PbExportManager.PMBLabelList.Count > 0)
					{
						int index = 0;
						// The same array is stored in both the environment and the manager.
						string[] arrayCheckedLabelGUIDs = new string[PbExportManager.PMBLabelList.Count];
						if (null != arrayCheckedLabelGUIDs)
						{
							foreach(IPMBLabel pmbLabel in PbExportManager.PMBLabelList)
							{
								arrayCheckedLabelGUIDs[index++] = pmbLabel.LabelGUID.ToString();
							}
							PBEnvironment.CheckedLabelsGUID = arrayCheckedLabelGUIDs;
							PbExportManager.CheckedLabelsGUID = arrayCheckedLabelGUIDs;
						}
					}
					if (null != facade)
					{
						// Called even when the label list is empty or null.
						facade.RegisterFileToPMB(PbExportManager.FilePath, PbExportManager.PMBLabelList);
					}
				}
			}

			// Always reports success, whatever ExportRet or the filing outcome was.
			return ExportResult.ErSucceeded;
		}

		/// <summary>
		/// Check if this exporter is available.
		/// </summary>
		public override bool IsAvailable()
		{
			return true;
		}
		#endregion // Override Action Methods
	}
}
