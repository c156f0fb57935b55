using System.Collections.Generic;
using PbCore;
using static PbResource.StringLoader;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Poolbar.DataSource.PMBData;
using Briradex.Export;

namespace Briradex.Export
{
	/// <summary>
	/// PMBLabelArea.xaml 的交互逻辑
	/// </summary>
	public partial class PMBLabelArea : UserControl
	{
        private const string NETPATH_MARK = @"\\";
        private const string DIRECTORY_SLASH = @"\";
        /// <summary>
        /// 536870912 bytes is 512 MiB.
        /// </summary>
        private const double LEFTSPACE = 536870912.0;

		//Define class object which is used to save all the PMBLabels
		private PMBLabels m_PMBLabels;
		//Define class object which is used to save the checked PMBLabels
		private IList<IPMBLabel> m_PMBLabelList = null;
		//Define string object which is used to save new label's label name
		private string m_strNewLabelName = string.Empty;
		//Define int object which is used to save user choose with label option
		private int m_iWithLabels = PbExportManager.WithLabels;

		/// <summary>
		/// Constructed
		/// </summary>
		public PMBLabelArea()
		{
			InitializeComponent();
		}

		#region EventHandle

		/// <summary>
		/// On_Loaded
		/// </summary>
		private void On_Loaded(object sender, RoutedEventArgs e)
		{
			//Call initialize method.
			Initialize();
		}


		/// <summary>
		/// Initialize
		/// </summary>
		private void Initialize()
		{
			// A new PMBLabels is built on each load and shared through
			// PbExportManager.AllPMBLabels.
			if (PbExportManager.IsPMBInstalled)
			{
				PbExportManager.AllPMBLabels = new PMBLabels();
				//Get All the PMBLabels.
				m_PMBLabels = PbExportManager.AllPMBLabels;

				//Bind the datasource to PMBLabelTree.
				this.PMBLabelTree.DataContext = m_PMBLabels;

				//Get checked Labels list object.
				m_PMBLabelList = m_PMBLabels.PMBCheckedLabelList;
				if (m_PMBLabelList == null)
				{
					m_PMBLabelList = new List<IPMBLabel>();
				}
			}

			// When the photo manager is missing or returns no root label, every label control is
			// hidden and IsPMBLabelOptionValid skips its checks.
			if (!PbExportManager.IsPMBInstalled || m_PMBLabels.PMBLabelRoot == null)
			{
				//Hide all the controls which is about export setting
				chckPMB.Visibility = Visibility.Collapsed;
				rdoNew.Visibility = Visibility.Collapsed;
				rdoExist.Visibility = Visibility.Collapsed;
				txtLabel.Visibility = Visibility.Collapsed;
				PMBLabelTree.Visibility = Visibility.Collapsed;
			}
			else if (m_PMBLabels.PMBLabelRoot.ChildLabelList == null ||
				m_PMBLabels.PMBLabelRoot.ChildLabelList.Count == 0)
			{
				// With no existing labels, only the new-label option stays.
				rdoExist.Visibility = Visibility.Collapsed;
				PMBLabelTree.Visibility = Visibility.Collapsed;
			}

			// InitPMBLabels uses m_PMBLabelList, which is set only in the installed branch above.
			if (PbExportManager.IsPMBInstalled)
			{
				//Initialize PMB Export settings.
				InitPMBLabels();
			}

		}

		/// <summary>
		/// InitPMBLabels
		/// </summary>
		private void InitPMBLabels()
		{
			// A value of 1 means export with labels; any other value disables the choices.
			if (1 == m_iWithLabels)
			{
				this.rdoNew.IsEnabled = true;
				this.rdoExist.IsEnabled = true;
				this.chckPMB.IsChecked = true;

				// Keeps a radio choice that was already made and only enables the control that
				// belongs to it.
				if ((this.rdoNew.IsChecked == true) || (this.rdoExist.IsChecked == true))
				{
					if (this.rdoNew.IsChecked == true)
					{
						//When new label button is checked, the text box is enabled.
						this.txtLabel.IsEnabled = true;
					}
					else
					{
						//When exit label button is checked, the label tree is enabled.
						this.PMBLabelTree.IsEnabled = true;
					}
					return;
				}

				// The new-label option is picked by default only when nothing is saved and nothing
				// is checked; otherwise the existing-label option is picked.
				if (PbExportManager.CheckedLabelsGUID == null ||
					PbExportManager.CheckedLabelsGUID.Length == 0)
				{
					if (m_PMBLabelList.Count == 0)
					{
						this.rdoNew.IsChecked = true;

						//When new label button is checked, the text box is enabled.
						this.txtLabel.IsEnabled = true;

						if (string.IsNullOrEmpty(PbExportManager.PMBNewLabelName))
						{
							// With no saved new label name, the default name comes from a resource
							// string.
							this.txtLabel.Text = GlobalStringLoader.GetString("D_OPT_STR_13");
						}
						else
						{
							this.txtLabel.Text = PbExportManager.PMBNewLabelName;
						}

						this.PMBLabelTree.IsEnabled = false;
						return;
					}
				}

				this.rdoExist.IsChecked = true;

				//When exit label button is checked, the label tree is enabled.
				this.PMBLabelTree.IsEnabled = true;
				this.txtLabel.IsEnabled = false;
			}
			else
			{
				// The new label name is still filled in while unchecked, so it is already shown if
				// the box is checked later.
				this.rdoNew.IsEnabled = false;
				this.rdoExist.IsEnabled = false;
				this.PMBLabelTree.IsEnabled = false;

				if (PbExportManager.CheckedLabelsGUID == null ||
				   PbExportManager.CheckedLabelsGUID.Length == 0)
				{
					if (m_PMBLabelList.Count == 0)
					{
						if (string.IsNullOrEmpty(PbExportManager.PMBNewLabelName))
						{
							this.txtLabel.Text = GlobalStringLoader.GetString("D_OPT_STR_13");
						}
					    else
					    {
						    this.txtLabel.Text = PbExportManager.PMBNewLabelName;
                        }
                        this.PMBLabelTree.IsEnabled = false;
					}
				}
				this.txtLabel.IsEnabled = false;
			}

		}

		/// <summary>
		/// Click event handle for radio button
		/// </summary>
		private void RadioBtn_Checked(object sender, RoutedEventArgs e)
		{
			// rdoNew enables the text box, any other radio button enables the tree; only the
			// chosen button stays a tab stop.
			RadioButton radioBtn = sender as RadioButton;
			if (radioBtn != null)
			{
				if (radioBtn == this.rdoNew)
				{
					this.PMBLabelTree.IsEnabled = false;
					this.txtLabel.IsEnabled = true;
					this.rdoNew.IsTabStop = true;
					if (rdoExist != null)
					{
						this.rdoExist.IsTabStop = false;
					}
				}
				else
				{
					this.PMBLabelTree.IsEnabled = true;
					this.txtLabel.IsEnabled = false;
					this.rdoExist.IsTabStop = true;
					if (rdoNew != null)
					{
						this.rdoNew.IsTabStop = false;
					}
				}
			}
		}

		/// <summary>
		/// RadioButton KeyDown Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRadioButtonKeyDown(object sender, KeyEventArgs e)
		{
			RadioButton radioBtn = sender as RadioButton;
			if (radioBtn != null)
			{
				if (Key.Left == e.Key
				|| Key.Up == e.Key
				|| Key.Right == e.Key
				|| Key.Down == e.Key)
				{
					// Any arrow key toggles between the two buttons, but moving to rdoExist
					// happens only while it is visible, since it is hidden when no labels exist.
					if (radioBtn == rdoExist)
					{
						rdoNew.IsChecked = true;
						rdoNew.Focus();
					}
					else if (radioBtn == rdoNew && rdoExist.IsVisible == true)
					{
						rdoExist.IsChecked = true;
						rdoExist.Focus();
					}
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// CheckBox KeyDown Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCheckBoxKeyDown(object sender, KeyEventArgs e)
		{
			CheckBox chkBox = sender as CheckBox;
			if (chkBox != null)
			{
				// While unchecked, left, right and down are swallowed, so arrow keys do not move
				// focus into the disabled options; up still passes.
				if (chkBox.IsChecked == true)
				{
					e.Handled = false;
				}
				else
				{
					if (Key.Left == e.Key
						|| Key.Right == e.Key
						|| Key.Down == e.Key
						)
					{
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Checked event handle for PMB label check box
		/// </summary>
		private void PMBLabelCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			//When PMB label check box is checked.
			if (this.chckPMB.IsChecked == true)
			{
				// Checked and Unchecked both arrive here; the flag mirrors the box and the
				// controls are reset.
				m_iWithLabels = 1;
			}
			else
			{
				m_iWithLabels = 0;
			}

			//Initialize PMB label settings.
			InitPMBLabels();
		}

		/// <summary>
		/// Checked event handle for tree label check box
		/// </summary>
		private void LabelTreeCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox chckBox = sender as CheckBox;
			if (chckBox != null)
			{
				IPMBLabel pmbLabel = chckBox.DataContext as IPMBLabel;

				if (pmbLabel != null)
				{
					//Put selected label's check box checked and label object into collection class.
					if (m_PMBLabelList == null || m_PMBLabelList.Count <= 0
						|| !m_PMBLabelList.Contains(pmbLabel))
					{
						m_PMBLabelList.Add(pmbLabel);
					}
				}
			}
			// Marked handled so the Checked event does not bubble to parent tree checkboxes.
			e.Handled = true;

		}

		/// <summary>
		/// Unchecked event handle for tree label check box
		/// </summary>
		private void LabelTreeCheckBox_UnChecked(object sender, RoutedEventArgs e)
		{
			CheckBox chckBox = sender as CheckBox;
			if (chckBox != null)
			{
				IPMBLabel pmbLabel = chckBox.DataContext as IPMBLabel;

				if (pmbLabel != null)
				{
					//Remove unselected label's check box checked and label object from collection object.
					if (m_PMBLabelList != null && m_PMBLabelList.Count > 0
							&& m_PMBLabelList.Contains(pmbLabel))
					{
						m_PMBLabelList.Remove(pmbLabel);
					}
				}
			}
		}
		#endregion

		#region Public Method

		/// <summary>
		/// Save button event handle.
		/// </summary>
		public bool PMBLabelSave()
		{
			//Call save method.
			bool bIsSaveSucceed = true;
			// Settings are stored only when validation passes; on failure a message has already
			// been shown and false is returned.
			if (IsPMBLabelOptionValid())
			{
				//Save Export setting data.
				SaveSettingsData();
			}
			else
			{
				bIsSaveSucceed = false;
			}

			return bIsSaveSucceed;
		}
		#endregion

		#region Private Method

		/// <summary>
		/// Valid user choose and input
		/// </summary>
		private bool IsPMBLabelOptionValid()
		{
            bool bResult = true;

			//Save export settings.
			if (this.chckPMB.IsChecked == true
				&& this.chckPMB.Visibility == Visibility.Visible)
			{
				if (this.rdoExist.IsChecked == true
					&& this.rdoExist.Visibility == Visibility.Visible)
				{
					// The existing-label option needs at least one checked label.
					if (m_PMBLabelList.Count == 0)
					{
						//Must choose one label as least in exsit labels.
						PbMessageBox.ShowSelectLabelInfo(PbExportManager.Parent);
						bResult = false;
					}
				}

				else
				{
					// The name is trimmed before the empty check, so a name of only spaces is
					// refused.
					this.m_strNewLabelName = this.txtLabel.Text.Trim();
					if (string.IsNullOrEmpty(this.m_strNewLabelName))
					{
						//Can not input empty lable name.
						PbMessageBox.ShowInputLabelNameInfo(PbExportManager.Parent);
						bResult = false;
					}
				}
			}
            return bResult;
		}

		/// <summary>
		/// Check the new label is unique.
		/// </summary>
		/// <param name="labelName"></param>
		/// <returns>Retrun new label string.</returns>
		private string CheckLabelNameUnique(string labelName, IList<IPMBLabel> PMBLabelList)
		{
			// Names are compared only against top-level labels, case-sensitively; if "Trip" exists
			// the result is "Trip(1)", then "Trip(2)" and so on.
			if (m_PMBLabels.PMBLabelList != null)
			{
				List<string> labelNames = new List<string>();
				foreach (IPMBLabel pmbLabel in m_PMBLabels.PMBLabelList)
				{
					if (!string.IsNullOrEmpty(pmbLabel.LabelName))
					{
						labelNames.Add(pmbLabel.LabelName);
					}
				}

				if (labelNames.Exists(PredicateCondition))
				{
					// The loop ends only when a free suffix is found, which happens because the
					// list of names is finite.
					for (int i = 1; ; i++)
					{
						// PredicateCondition reads m_strNewLabelName, so that field must hold each
						// candidate before the test.
						m_strNewLabelName = string.Format(labelName + "({0})", i);
						if (!labelNames.Exists(PredicateCondition))
						{
							break;
						}
					}
				}
			}

			return m_strNewLabelName;
		}

		/// <summary>
		/// Check whether the label name is the same as saved one.
		/// </summary>
		/// <param name="strLableName"></param>
		/// <returns></returns>
		private bool PredicateCondition(string strLableName)
		{
			// Ordinal, case-sensitive comparison against the candidate in m_strNewLabelName.
			return m_strNewLabelName.Equals(strLableName);
		}

		/// <summary>
		/// Save settings.
		/// </summary>
		private void SaveSettingsData()
		{
			//Record the "With PMB Labels" option that the user has selected by the logical bool type value.
			PbExportManager.WithLabels = m_iWithLabels;

			//Save export settings.
			if (this.chckPMB.IsChecked == true && this.chckPMB.Visibility == Visibility.Visible)
			{
				//If user choose new label, clear the PMBLabel collection.
				if (this.rdoNew.IsChecked == true)
				{
					// A new label replaces any selection: checked labels, saved GUIDs and tree
					// check marks are all cleared.
					this.m_PMBLabelList.Clear();

					//Check the label name is unique.
					this.m_strNewLabelName = CheckLabelNameUnique(this.m_strNewLabelName, this.m_PMBLabels.PMBLabelList);

					PbExportManager.PMBNewLabelName = this.m_strNewLabelName;
					PbExportManager.CheckedLabelNames = this.m_strNewLabelName;
					if (PbExportManager.CheckedLabelsGUID != null)
					{
						PbExportManager.CheckedLabelsGUID = null;
					}
					//Set selected child node to uncheck
					if (m_PMBLabels != null && m_PMBLabels.PMBLabelList != null)
					{
						foreach (IPMBLabel label in m_PMBLabels.PMBLabelList)
						{
							// Only top-level labels are unchecked; checked children deeper in the
							// tree keep IsChecked.
							label.IsChecked = false;
						}
					}
				}
				//If user choose exist labels
				else
				{
					PbExportManager.PMBNewLabelName = null;

					if (m_PMBLabelList != null && m_PMBLabelList.Count > 0)
					{
						//Save selected label's GUID(global unique identify) into array object.
						int iIndex = 0;

						// GUIDs are kept in the same order as the checked labels.
						string[] strLabelsGUID = new string[m_PMBLabelList.Count];
						if (strLabelsGUID != null)
						{
							foreach (IPMBLabel pmbLabel in m_PMBLabelList)
							{
								strLabelsGUID[iIndex++] = pmbLabel.LabelGUID.ToString();
							}

							PbExportManager.CheckedLabelsGUID = strLabelsGUID;
						}

						//Save selected label's LabelName into string object seperated by ",".
						StringBuilder sbLabelNames = new StringBuilder();
						string seSeparatLabelName = ", ";
						foreach (IPMBLabel pmbLabel in m_PMBLabelList)
						{
							sbLabelNames.Append(seSeparatLabelName);
							sbLabelNames.Append(pmbLabel.LabelName);
						}
						// Drops the leading ", " added before the first name.
						sbLabelNames.Remove(0, 2);
						PbExportManager.CheckedLabelNames = sbLabelNames.ToString();
					}
				}

				//Save PMB Labels object and label list object information.
				 PbExportManager.PMBLabelParent = m_PMBLabels.PMBLabelRoot;
				 // The same list object is shared, so later check and uncheck events in this
				 // control change the stored list too.
				 PbExportManager.PMBLabelList = m_PMBLabelList;
			}
			else
			{
				PbExportManager.PMBNewLabelName = null;
				PbExportManager.PMBLabelParent = null;
				PbExportManager.PMBLabelList = null;
                PbExportManager.CheckedLabelNames = string.Empty;
			}
		}
		#endregion

	}
}
