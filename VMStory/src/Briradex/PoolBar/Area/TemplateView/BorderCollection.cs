using PbCore;
using PbResource;
using System.Windows.Controls;
using System.Windows;
using Poolbar.DataSource.PMBData;
using Briradex.Export;
using System.Collections.ObjectModel;

namespace Briradex.PoolBar.Area.TemplateView
{
	/// <summary>
	/// BorderCollection class, in order to get the bind propertity function in ItemsControl
	/// </summary>

	class BorderCollection : ObservableCollection<object> 
	{
		/// <summary>
		/// ObservableCollection raises change notifications, so an ItemsControl bound to this
		/// updates when items are added or removed.
		/// </summary>
		public BorderCollection() 
		{ 

		} 
 

	}

}
