/*
 * Shows an information window with a checkbox that can be hidden, plus a cancel button and a help
 * link. The checkbox starts opposite to the constructor argument. Its state is read back through
 * IsChecked after OnCancel closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OnlineAlbumSetting
{
    /// <summary>
    /// InformationDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class InformationDialog : Window
    {
        private const string HelpID = "015";

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; }
        }
        private bool m_IsChecked = false;

        /// <summary>
        /// InformationDialog
        /// </summary>
        /// <param name="isChecked">Initial check state (inverted)</param>
        /// <param name="isShowCheckBox">If show checkBox</param>
        public InformationDialog(bool isChecked, bool isShowCheckBox)
        {
            this.InitializeComponent();

            // The caller's flag is stored inverted, so passing true leaves the box unchecked. If
            // the window closes without OnCancel, IsChecked still returns this inverted value.
            m_IsChecked = !isChecked;
            this.cb.IsChecked = m_IsChecked;

            if (!isShowCheckBox)
            {
                this.cb.Visibility = Visibility.Collapsed;
                this.btnCancel.Margin = new Thickness(0,0,20,0);
            }

        }

        /// <summary>
        /// OnCancel
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // Copies the box's state into the field before closing so the owner can read it from
            // IsChecked afterwards.
            m_IsChecked = this.cb.IsChecked.Value;
            this.Close();
        }

        /// <summary>
        /// Helpリンク
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">routedEventArgs</param>
        private void OnClickToLivePage(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception while opening help is swallowed, so the dialog stays unchanged.
                m_stringLoader.ShowHelpDocument(HelpID);
            }
            catch
            {
                //Helpファイルがない場合、無視
            }
        }

        private Bravenia.UI.ResourceLoad.StringLoader m_stringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
    }
}
