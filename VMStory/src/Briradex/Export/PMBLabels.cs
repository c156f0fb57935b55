using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Briradex.Export
{
	using Poolbar.HelperFacade;
	using Poolbar.DataSource.PMBData;
	using PbCore;

	/// <summary>
	/// PMBLabels class
	/// </summary>
	public class PMBLabels
	{
		#region Private Field

		//Define PMBLabel root class object
		IPMBLabel m_PMBLabelRoot = null;

		//Define class which used to save all PMBLabel object list.
		IList<IPMBLabel> m_PMBLabelList = null;

		//Define save the check box checked and selected label's label name seperated by ","
		string m_strCheckedLabelNames = string.Empty;

		//Define save the check box checked and selected label's label name seperated by ","
		StringBuilder m_sbCheckedLabelNames = new StringBuilder();

		//Define save the name of the label which is selected by check box in the label tree.
		IList<IPMBLabel> m_PMBCheckedLabelList = new List<IPMBLabel>();

		#endregion

		#region Constructed

		/// <summary>
		/// Loads the label tree and marks as checked the labels whose GUIDs were saved by an
		/// earlier export setting.
		/// </summary>
		public PMBLabels()
		{
			IHelperFacade helperFacade = PbFacadeManager.CreateHelperFacde();

			//Get PMBLabel information from /LAB).
			m_PMBLabelRoot = helperFacade.GetLabelFromPMB();

			if (m_PMBLabelRoot != null)
			{
				m_PMBLabelList = m_PMBLabelRoot.ChildLabelList;
				// Only the top-level children go into m_PMBLabelList, while checked labels are
				// looked up at every depth.
				m_PMBCheckedLabelList.Clear();
				//if PbExportManager.CheckedLabelsGUID == null, it meas the user don't choose any label in PMB previous.
				if (PbExportManager.CheckedLabelsGUID != null && PbExportManager.CheckedLabelsGUID.Length > 0
					&& m_PMBLabelList != null)
				{
					//Initialize label object by GUID, set check box Ischecked properity.
					foreach (string strGuid in PbExportManager.CheckedLabelsGUID)
					{
						InitializeLabels(strGuid, m_PMBLabelList);
					}

					// Each name is prefixed with ", ", so the leading two characters are cut off;
					// when no GUID matched, CheckedLabelsNames stays empty.
					if (m_sbCheckedLabelNames.Length > 2)
					{
						//Remove the first additional ","
						m_sbCheckedLabelNames.Remove(0, 2);
						m_strCheckedLabelNames = m_sbCheckedLabelNames.ToString();
					}
				}
			}
		}
		#endregion

		#region Private Method

		/// <summary>
		/// Depth-first search that stops at the first label, in tree order, whose GUID string
		/// equals strGuid; a GUID that matches nothing adds nothing.
		/// </summary>
		void InitializeLabels(string strGuid, IList<IPMBLabel> pmbLabelList)
		{
			foreach (IPMBLabel pmbLabel in pmbLabelList)
			{
				// Compares by exact string equality, so the saved GUID must be written in the same
				// format as LabelGUID.ToString().
				if (strGuid.Equals(pmbLabel.LabelGUID.ToString()))
				{
					pmbLabel.IsChecked = true;
					m_PMBCheckedLabelList.Add(pmbLabel);
					m_sbCheckedLabelNames.Append(", ");
					m_sbCheckedLabelNames.Append(pmbLabel.LabelName);
					return;
				}
				else
				{
					if (pmbLabel.ChildLabelList != null)
					{
						InitializeLabels(strGuid, pmbLabel.ChildLabelList);
					}
				}
			}
		}

		#endregion

		#region Public Properity

		/// <summary>
		/// Get PMB Root Label
		/// </summary>
		public IPMBLabel PMBLabelRoot
		{
			get
			{
				return m_PMBLabelRoot;
			}
		}

		/// <summary>
		/// Get all PMB Labels
		/// </summary>
		public IList<IPMBLabel> PMBLabelList
		{
			get
			{
				return m_PMBLabelList;
			}
		}

		/// <summary>
		/// Get checked PMB Labels
		/// </summary>
		public IList<IPMBLabel> PMBCheckedLabelList
		{
			get
			{
				return m_PMBCheckedLabelList;
			}
		}

		/// <summary>
		/// Get label names selected by user in the previous.
		/// </summary>
		public string CheckedLabelsNames
		{
			get
			{
				return m_strCheckedLabelNames;
			}
		}

		#endregion
	}
}
