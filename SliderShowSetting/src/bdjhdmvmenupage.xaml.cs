/*
 * Page that shows two menu entries, music and other settings, keeping exactly one checked and
 * passing each choice to the main window, which switches the displayed settings.
 */
using System.Windows;
using System.Windows.Controls;


namespace Bravenia.UI.SliderShowSetting {
	public partial class BDJHDMVMenuPage : Page {

		private SliderShowSettingUI m_mainWin;

		private void WriteLog(string logMessage)
		{
		}
		public BDJHDMVMenuPage(SliderShowSettingUI mainWindow)
		{
			InitializeComponent();
			m_mainWin = mainWindow;

			// The music entry starts checked to match the default view.
			MusicMenu.IsChecked = true;
			ShowOtherMenu.IsChecked = false;

			WriteLog("BDJHDMVMenuPage");
		}
		public void OnShowMusicSetting(object sender,RoutedEventArgs e)
		{
			WriteLog("OnShowMusicSetting");
			
			// The check state is updated before the main window is told, so the menu already shows
			// the new choice.
			MusicMenu.IsChecked = true;
			ShowOtherMenu.IsChecked = false;

			m_mainWin.OnShowMusicSetting();
		}
		
		public void OnShowOtherSetting(object sender,RoutedEventArgs e)
		{
			WriteLog("OnShowOtherSetting");

			MusicMenu.IsChecked = false;
			ShowOtherMenu.IsChecked = true;

			m_mainWin.OnShowOtherSetting();
		}
	}
}
