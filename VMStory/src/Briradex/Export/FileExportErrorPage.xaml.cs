/*
 * Code-behind for a WPF page; its constructor only loads the layout defined in its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using PbResource;

namespace Briradex.Export
{
	/// <summary>
	/// FileExportErrorPage.xaml 的交互逻辑
	/// </summary>
	public partial class FileExportErrorPage : Page
	{
        public FileExportErrorPage()
		{
			this.InitializeComponent();
        }
	}
}
