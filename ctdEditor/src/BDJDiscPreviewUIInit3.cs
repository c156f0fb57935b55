/*
 * Handles the page's Loaded event. On the first load only, it creates the tree collection, sets up
 * the icons and the drop-down button template, clears the tree, preview area and play menu, and
 * loads the resource strings. On every load, it resets the folder IDs when the state manager
 * reports a preview change, mirrors the play-menu button's enabled state onto the main UI, and
 * asks the main UI to refresh its preview menu items.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ASProxy;
using Bravenia.Logic.DiscPreview;
using Bravenia.UI.Base.DiscPreviewData;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility.StateManagerLogic;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewPage
    {
        /// <summary>
        /// Cleared on the first Loaded, so the setup block runs once per page instance.
        /// </summary>
        private bool IsFirstOnLoad = true;

        #region Initialize_setting_BDJ_PREVIEW
        /// <summary>
        /// When the state manager reports a preview change, both folder IDs are reset to the
        /// int.MinValue sentinel. One-time setup runs only on the first Loaded, because Loaded
        /// fires again each time the page is shown.
        /// </summary>
        private void OnBDJLoaded(object sender, EventArgs e)
        {
            if (StateManager.GetStateManagerInstance().GePreviewChange() == true)
            {
                m_currentMenuFolderID = int.MinValue;
                m_selectableMenuFolderID = int.MinValue;
            }
            
            if (IsFirstOnLoad == true)
            {   
                BDJ_DiscPreviewDataList = new ObservableCollection<DiscPreviewMenuFolder>();
                IsFirstOnLoad = false;
                BDJSettingPreViewUISourceSataus();
                BDJSettingPullButtonIcon();
                // At this point the tree is detached and hidden, the placeholder is shown and the
                // play menu is disabled, until a later update fills them.
                BDJClearTreeViewResource();
                BDJClearDiscAreaResource();
                BDJClearMenuItemResource();
                LoadStringForResource();
            }

            // Runs on every load, so the main menu's play entry follows the button state left by
            // the last update.
            BDJSettingMainUISubmenu();

            if (m_TemujinUI != null)
            {
                m_TemujinUI.DiscPreviewUIMenuItemStatus();
            }            
        }

        private void BDJSettingPullButtonIcon()
        {
            // Replaces the drop-down button's content with the BDJTopMenuButton template found in
            // resources.
            btnShowSubMenu.ContentTemplate = this.FindResource("BDJTopMenuButton") as DataTemplate;
        }

        private void BDJSettingPreViewUISourceSataus()
        {
            BDJSettingTreeViewAreaIcon();
            BDJSettingTreeViewIcon();
        }

        /// <summary>
        /// The bitmap built here is not assigned anywhere.
        /// </summary>
        private void BDJSettingTreeViewIcon()
        {
            BitmapImage playlisticonTreeItemImage = new BitmapImage();
            playlisticonTreeItemImage.BeginInit();
            Uri playlisticonImagepath = new Uri(m_BDJ_PlaylistIconSourcePath_url, UriKind.Relative);
            playlisticonTreeItemImage.UriSource = playlisticonImagepath;
            playlisticonTreeItemImage.EndInit();
        }

        private void BDJSettingTreeViewAreaIcon()
        {
            BitmapImage scr4TreeItemImage = new BitmapImage();
            scr4TreeItemImage.BeginInit();
            Uri scr4Imagepath = new Uri(m_BDJ_Scr4Icon_url, UriKind.Relative);
            scr4TreeItemImage.UriSource = scr4Imagepath;
            scr4TreeItemImage.EndInit();
            // The import icon is shown in the empty preview area together with the placeholder
            // messages.
            purupuru_add_sozai_Image.Source = scr4TreeItemImage;
        }

        #endregion
    }
}
