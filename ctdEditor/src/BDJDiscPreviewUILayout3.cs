/*
 * Sets the enabled state of the page's buttons and keeps the main UI's play-preview menu entry in
 * step with the play-menu drop-down button. Only the drop-down button's setter checks the thread
 * and re-posts itself. The other setters must be called on the UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ASProxy;
using Bravenia.Logic.DiscPreview;
using Bravenia.UI.Base.PreviewInlineEdit;
using Bravenia.Utility.StateManagerLogic;
using Bravenia.UI.Base.DiscPreviewData;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewPage
    {
        #region Setting_main_UI_class_resource
        public void BDJsettingCurItemKeyFocus()
        {
            // trvMovieMenu is null only before InitializeComponent has run.
            if (trvMovieMenu != null)
            {
                trvMovieMenu.Focus();
            }
        }

        public void BDJsettingSelectSliderShowMusicIsEnabled(bool sign)
        {
            if (sign == true)
            {
                btnSelectSliderShowMusic.IsEnabled = true;
            }
            else
            {
                btnSelectSliderShowMusic.IsEnabled = false;
            }
        }

        public delegate void BDJsettingbtnShowSubMenuIsEnableddelegate(bool sign);
        /// <summary>
        /// The button and the main menu's play entry can be enabled only when the play menu has
        /// items. Otherwise both are disabled whatever the argument is.
        /// </summary>
        public void BDJsettingbtnShowSubMenuIsEnabled(bool sign)
        {
            if (this.Dispatcher.CheckAccess() == true)
            {
                if (menuPlaylist.Items.Count != 0)
                {
                    if (sign == true)
                    {
                        btnShowSubMenu.IsEnabled = true;
                        
                        // m_TemujinUI is used without a null check, so SetTemujinInterface must
                        // have run before the play menu is enabled or disabled.
                        m_TemujinUI.SetMenuItemEnable(TemujinMenuItemType.PLAYPREVIEW, true);
                    }
                    else
                    {
                        btnShowSubMenu.IsEnabled = false;
                        m_TemujinUI.SetMenuItemEnable(TemujinMenuItemType.PLAYPREVIEW, false);
                    }
                }
                else
                {
                    btnShowSubMenu.IsEnabled = false;
                    m_TemujinUI.SetMenuItemEnable(TemujinMenuItemType.PLAYPREVIEW, false);
                }
            }
            else
            {
                // The re-post is asynchronous, so a worker thread may continue before the button
                // state changes.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new BDJsettingbtnShowSubMenuIsEnableddelegate(BDJsettingbtnShowSubMenuIsEnabled), sign);
            }

        }

        public void BDJsettingbtnSetTemplateIsEnabled(bool sign)
        {
            if (sign == true)
            {
                btnSetTemplate.IsEnabled = true;
            }
            else
            {
                btnSetTemplate.IsEnabled = false;
            }
        }
        #endregion
        #region setting_preview_addcoentent
        /// <summary>
        /// Mirrors the button's enabled state onto the main UI's play menu entry. Assumes
        /// SetTemujinInterface has already been called.
        /// </summary>
        private void BDJSettingMainUISubmenu()
        {
            // The button state read here is the one last set by BDJClearMenuItemResource or
            // BDJsettingbtnShowSubMenuIsEnabled.
            if (this.btnShowSubMenu.IsEnabled == true)
            {
                m_TemujinUI.SetMenuItemEnable(TemujinMenuItemType.PLAYPREVIEW, true);
            }
            else
            {
                m_TemujinUI.SetMenuItemEnable(TemujinMenuItemType.PLAYPREVIEW, false);
            }
        }
        #endregion
    }
}
