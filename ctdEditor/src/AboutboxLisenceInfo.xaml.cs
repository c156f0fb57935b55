/*
 * Shows the license information window centred on its owner. The constructor builds the title from
 * two loaded strings, fills the list box through a temporary AboutBoxUI, and the OK handler or the
 * Escape key closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bravenia.UI.ctdeControl;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
#warning Surpress Wza CA 1063 and Re1001 for generated class due to bug
#pragma warning disable 1001
#pragma warning disable 1063

    public partial class AboutboxLisenceInfo : Window
    {
        #region Membár

        private const string ID_WINDOW_TITLE = "D_VER_STR_101";
        private const string ID_APP_NAME = "DISC_COMMON_PROGRAM_NAME";

        private StringLoader m_stringLoader;

        #endregion

        #region Member Functions

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public AboutboxLisenceInfo()
        {
            InitializeComponent();
            this.m_stringLoader = new StringLoader();

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // The window-title resource is used as the format string and the application name as
            // its argument, so the name appears only where that resource holds a {0} placeholder.
            Title = String.Format(m_stringLoader.GetString(AboutboxLisenceInfo.ID_WINDOW_TITLE),
                                    m_stringLoader.GetString(AboutboxLisenceInfo.ID_APP_NAME));

            // ﾗｲｾﾝｽ情報を取得し、ﾘｽﾄボックスに表示する
            AboutBoxUI aboutBox = new AboutBoxUI();
            aboutBox.LoadLicenseInfo(LisenceInfoListBox);
            // The AboutBoxUI is needed only to load the license entries, so it is closed as soon
            // as they are in the list box.
            aboutBox.Close();
        }

        void OnLisenceOK(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

        }

        #endregion
    }
}
#pragma warning restore
