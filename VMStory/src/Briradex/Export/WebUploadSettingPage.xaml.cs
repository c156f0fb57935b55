/*
 * Fills the service combo box with the web services whose content type contains "video", sorted by
 * their Order value, and keeps PbExportManager.SelectedServiceType in step with the choice. The
 * list is built once, on the first Loaded event. It preselects the entry whose id matches the
 * environment's preferred service type, or else the first entry. Later selection changes map the
 * shown name back to a service id, so PrepareExport has nothing left to do.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Poolbar;
using Poolbar.DataSource.WebData;

namespace Briradex.Export
{
	public partial class WebUploadSettingPage : Page, IExportOptionPage
	{
		#region var
		private List<IServicesInfo> m_ServicesList;
		private const string VIDEOTYPE = "video";
		/// <summary>
		/// WPF can raise Loaded more than once for a page, so this flag stops the combo box from
		/// being filled a second time with duplicate items.
		/// </summary>
		private bool m_IsFirstLoaded = true; 
		#endregion
		
		public WebUploadSettingPage()
		{
			this.InitializeComponent();			
		}
		
		#region private
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (this.m_IsFirstLoaded)
			{
				this.m_IsFirstLoaded = false;
				InitComboBoxMembers();
			}
		}

		private void InitComboBoxMembers()
		{
			m_ServicesList = new List<IServicesInfo>();
			IList<IServicesInfo> serviceInfoes = PbCore.PbFacadeManager.CreateHelperFacde().GetAllServiceInfo();
			foreach(IServicesInfo serverInfo in serviceInfoes)
			{
				if(serverInfo.ContentType.Contains(VIDEOTYPE))
		        {
					m_ServicesList.Add( serverInfo);
				}
			}

            ServicesInfoComparer sc = new ServicesInfoComparer();
            m_ServicesList.Sort(sc);

            string preferService = PbCore.PBEnvironment.ServiceType;
            for (int i = 0; i < m_ServicesList.Count; i++)
            {
                this.cbxServiceList.Items.Add(m_ServicesList[i].Name);

                if (preferService == m_ServicesList[i].ServiceId)
                {
                    this.cbxServiceList.SelectedIndex = i;
                    PbExportManager.SelectedServiceType = m_ServicesList[i].ServiceId;
                }
            }

            // If no service id matched the preferred type and the list is not empty, the first
            // service by Order is selected.
            if (-1 == this.cbxServiceList.SelectedIndex && m_ServicesList.Count > 0)
            {
                this.cbxServiceList.SelectedIndex = 0;
                PbExportManager.SelectedServiceType = m_ServicesList[0].ServiceId;
            }	
		}


        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (IServicesInfo sInfo in m_ServicesList)
            {
                // Services are matched by display name, so if two services share a name, the one
                // earlier in Order is used.
                if (sInfo.Name == this.cbxServiceList.SelectedItem.ToString())
                {
                    PbExportManager.SelectedServiceType = sInfo.ServiceId;
                    break;
                }
            }
        }

        class ServicesInfoComparer : IComparer<IServicesInfo>
        {
            /// <summary>
            /// Sorts ascending by Order: a service with Order 2 comes before one with Order 5.
            /// </summary>
            public int Compare(IServicesInfo sInfo1, IServicesInfo sInfo2)
            {
                if (sInfo1.Order > sInfo2.Order)
                {
                    return 1;
                }
                if (sInfo1.Order < sInfo2.Order)
                {
                    return -1;
                }
                return 0;
            }
        }
		#endregion	
		
		#region IExportOptionPage Members
		public bool PrepareExport()
		{
			// no props to set, service type has been set when the selected service changed.
			return true;
		}
		#endregion
	}
}
