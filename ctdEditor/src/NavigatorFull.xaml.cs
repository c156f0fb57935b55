/*
 * A WPF user control that offers the start choices: new BD, add to BD, new DVD, or open a project.
 * Each button handler records its mode in SelectInfo and then raises TypeSelected, so subscribers
 * read SelectInfo once the event fires. The two help links open help documents by topic id, and
 * SetOpenPrjBtnStates turns off the open-project button while IsDiscTypeSelectMode is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bravenia.Utility;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeDefinition;
using System.Windows.Media.Animation;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// NavigatorFull.xaml の相互作用ロジック
    /// </summary>
    public partial class NavigatorFull : UserControl, INavigator
    {
        /// <summary>
        /// Raised with a null event argument, so handlers must read the chosen mode from
        /// SelectInfo.
        /// </summary>
        public event OnTypeSelected TypeSelected;
        private StringLoader m_newStringLoader;

		private const string IDH_DISC = "011";
		private const string IDH_ADD_DATA = "031";


        public NavigatorFull()
        {
            InitializeComponent();
            m_newStringLoader = new StringLoader();
            // Created here so that NotifySelection can set Mode without a null check.
            SelectInfo = new MTrayQuitInfo();
        }

        private void OnBDNew(Object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.NewBD);
        }

        private void OnBDAdd(Object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.AddBD);
        }

        private void OnDVDNew(Object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.NewDVD);
        }

        private void OnProjectOpen(Object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.Project);
        }

        private void OnHelpLink(Object sender, RoutedEventArgs e)
        {
            try
            {
                m_newStringLoader.ShowHelpDocument(IDH_ADD_DATA);
            }
            catch { }
        }
        private void OnHelpLink1(Object sender, RoutedEventArgs e)
        {
            try
            {
                m_newStringLoader.ShowHelpDocument(IDH_DISC);
            }
            catch { }
        }

        /// <summary>
        /// Mode is set before the event is raised so handlers see the new choice; any exception,
        /// including one from a handler, is swallowed.
        /// </summary>
        private void NotifySelection(MTrayQuitMode mode)
        {
            try
            {
                // 選択状態を設定
                SelectInfo.Mode = mode;

                // コールバック通知
                if (TypeSelected != null)
                {
                    TypeSelected(this, null);
                }
            }
            catch { }
        }

        public MTrayQuitInfo SelectInfo { get; set; }
        public bool IsDiscTypeSelectMode { get; set; }

        /// <summary>
        /// Setting IsDiscTypeSelectMode does not refresh the button, so call this after changing
        /// it.
        /// </summary>
        public void SetOpenPrjBtnStates()
        {
            if (this.CommandLinkButton4 != null)
            {
                this.CommandLinkButton4.IsValid = !this.IsDiscTypeSelectMode;
                this.CommandLinkButton4.IsEnabled = !this.IsDiscTypeSelectMode;
            }
        }
    }
}
