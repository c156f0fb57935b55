using System.Windows.Controls;
using Bravenia.UI.ctdeControl;

namespace Bravenia.UI.Base
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Bravenia.UI.ctdeDefinition;

    #region BD Navigator

    /// <summary>
    /// Interaction logic for NavigatorBD.xaml
    /// </summary>
    public partial class NavigatorBD : UserControl, INavigator
    {
        /// <summary>
        /// Help topic opened by the second help link, below the command buttons.
        /// </summary>
        private const string IDH_DISC = "011";
        /// <summary>
        /// Help topic opened by the first help link, above the command buttons.
        /// </summary>
        private const string IDH_ADD_DATA = "031";
        private Bravenia.UI.ResourceLoad.StringLoader m_newStringLoader;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public NavigatorBD()
        {
            InitializeComponent();
            m_newStringLoader = new Bravenia.UI.ResourceLoad.StringLoader();

            // SelectInfo is created here so NotifySelection can set Mode before any subscriber
            // reads it.
            this.SelectInfo = new MTrayQuitInfo();
        }

        /// <summary>
        /// Get or Set Select Info
        /// </summary>
        public MTrayQuitInfo SelectInfo { get; set; }

        /// <summary>
        /// Handling BD-New button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBDNew(object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.Create);
        }

        /// <summary>
        /// Handling BD-Add button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBDAdd(object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.Add);
        }

        /// <summary>
        /// Handling Open Project button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProjectOpen(object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.OpenProject);
        }

        /// <summary>
        /// Failures while opening help are swallowed so a broken help link cannot bring down the
        /// start screen.
        /// </summary>
        private void OnHelpLink(object sender, RoutedEventArgs e)
        {
            try
            {
                m_newStringLoader.ShowHelpDocument(IDH_ADD_DATA);                
            }
            catch
            {
            }
        }

        private void OnHelpLink1(object sender, RoutedEventArgs e)
        {
            try
            {
                m_newStringLoader.ShowHelpDocument(IDH_DISC);                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set Select Info and notify user select
        /// </summary>
        /// <param name="mode"></param>
        private void NotifySelection(MTrayQuitMode mode)
        {
            // Mode is stored before the event fires, so handlers read the new choice from
            // SelectInfo rather than from the event arguments, which are always null.
            try
            {
                this.SelectInfo.Mode = mode;
                if (TypeSelected != null)
                {
                    TypeSelected(this, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The Event of On Type Selected
        /// </summary>
        public event OnTypeSelected TypeSelected;

        /// <summary>
        /// Get or Set IsDiscTypeSelectMode
        /// </summary>
        public bool IsDiscTypeSelectMode
        {
            get;
            set;
        }

        /// <summary>
        /// Set the visibility of open prj button
        /// </summary>
        public void SetOpenPrjBtnStates()
        {
            // IsDiscTypeSelectMode must be set before this is called; changing it later does not
            // update the button by itself.
            if (null != this.CommandLinkButton3)
            {
                this.CommandLinkButton3.IsValid = !IsDiscTypeSelectMode;
                this.CommandLinkButton3.IsEnabled = !IsDiscTypeSelectMode;
            }
        }
    }

    #endregion BD Navigator


}
