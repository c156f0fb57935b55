/*
 * Two one-way WPF value converters for tree items bound to a DiscPreviewMenuFolder. The icon
 * converter builds a fixed, ordered list of bitmaps from relative resource paths. It then maps the
 * folder's trimmed MenuFolderType string to a position in that list, and playlist folders supply
 * their own BitSource instead. The name converter returns the folder's trimmed caption. Any value
 * that is not a DiscPreviewMenuFolder yields null, and both ConvertBack methods throw
 * NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using System.Collections.ObjectModel;
using DiscPreView = global::Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base
{
    public class BDJDiscPreIconConverter : IValueConverter
    {

        /// <summary>
        /// Folder type strings compared with == in Convert, so matching is exact and case-sensitive
        /// after trimming.
        /// </summary>
        private const string TREEITEMTPYE_MENUFOLDERLIST = "PartOfPlayLists";
        private const string TREEITEMTPYE_PLAYLIST = "PlayList";
        private const string TREEITEMTPYE_MENUFOLDERLIST_CHAPTER = "Chapters";
        private const string TREEITEMTPYE_PLAYLISTS = "PlayLists";
        private const string TREEITEMTPYE_TOPMENU = "TopMenu";
        private const string TREEITEMTPYE_ONLINEMENUFOLDERLIST = "PartOfOnlinePlayLists";
        private const string TREEITEMTPYE_ONLINEPLAYLIST = "OnlinePlayList";
        private const string TREEITEMTPYE_ONLINEMENUFOLDERLIST_CHAPTER = "OnlineChapters";
        private const string TREEITEMTPYE_ONLINEPLAYLISTS = "OnlinePlayLists";
        private const string TREEITEMTPYE_MAPVIEW = "MapView";

        private const string TREEITEMTPYE_CALENDERLIST = "Calender";
        private const string TREEITEMTPYE_CALENDERLIST_YEAR = "CalenderYear";
        private const string TREEITEMTPYE_CALENDERLIST_MONTH = "CalenderMonth";
        private const string TREEITEMTPYE_CALENDERLIST_DAY = "CalenderDay";
        private const string TREEITEMTPYE_CALENDERLISTS = "CalenderPartOfYearLists";
        private const string TREEITEMTPYE_CONTENT = "Contents";

        /// <summary>
        /// Relative image paths loaded once into m_BitmapImageCollection, and their position in
        /// that list is what Convert refers to.
        /// </summary>
        private const string m_PlaylistIconSourcePath_url = "./res/playlist_icon.png";
        private const string m_PlaylistIcon_calenderlist_Year_url = "./res/calender_year_icon.png";
        private const string m_PlaylistIcon_calenderlist_MOnth_url = "./res/calender_month_icon.png";
        private const string m_PlaylistIcon_calenderlist_Day_url = "./res/calender_day.png";

        private const string m_PlaylistIcon_chapter_url = "./res/chapter_icon.png";
        private const string m_playlistIcon_blue_url = "./res/tag_blue.png";
        private const string m_playlistIcon_orange_url = "./res/tag_orange.png";
        private const string m_playlistIcon_green_url = "./res/tag_green.png";
        private const string m_OnlinePlaylistIconSourcePath_url = "./res/online_album_view.png";
        private const string m_OnlinePlaylistIcon_chapter_url = "./res/online_album_photo_view.png";
        private const string m_MapView_url = "./res/map_view.png";

        /// <summary>
        /// Ordered icon cache; Convert indexes it by position, so its order must match the indices
        /// used there.
        /// </summary>
        private ObservableCollection<BitmapImage> m_BitmapImageCollection;

        public BDJDiscPreIconConverter()
        {
            // The collection is always null when a new instance is constructed, so the list is
            // built once per converter instance.
            if (m_BitmapImageCollection == null)
            {
                SettingTreeViewItemIconTpyeToDiscPreView();
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Builds the cache again only if it is still missing when a conversion runs.
            if (m_BitmapImageCollection == null)
            {
                SettingTreeViewItemIconTpyeToDiscPreView();
            }
            DiscPreView.DiscPreviewMenuFolder discPreviewMenuFolder = new DiscPreView.DiscPreviewMenuFolder();
            // The as cast turns null or any other type into null, so unrelated bound values show
            // no icon.
            discPreviewMenuFolder = value as DiscPreView.DiscPreviewMenuFolder;
            if (discPreviewMenuFolder == null)
            {
                return null;
            }
            // Trim lets a type string with stray spaces still match a constant; a type that
            // matches none of the constants falls through to the final null, meaning no icon.
            string folderType = discPreviewMenuFolder.MenuFolderType.ToString().Trim();
            string folderCaption = discPreviewMenuFolder.MenuFolderCaption.ToString().Trim();
            if (folderType == TREEITEMTPYE_MENUFOLDERLIST)
            {
                // Index 6 is playlist_icon.png, which is shared by menu folder lists, calendars,
                // playlist groups, calendar year lists and the top menu.
                return m_BitmapImageCollection[6];
            }
            else if (folderType == TREEITEMTPYE_MENUFOLDERLIST_CHAPTER)
            {
                // Index 7 is chapter_icon.png, also used for Contents.
                return m_BitmapImageCollection[7];
            }
            else if (folderType == TREEITEMTPYE_CALENDERLIST)
            {
                return m_BitmapImageCollection[6];
            }
            else if (folderType == TREEITEMTPYE_CALENDERLIST_YEAR)
            {
                // Index 3 is calender_year_icon.png and index 4 is calender_month_icon.png.
                return m_BitmapImageCollection[3];
            }
            else if (folderType == TREEITEMTPYE_CALENDERLIST_MONTH)
            {
                return m_BitmapImageCollection[4];
            }
            else if (folderType == TREEITEMTPYE_CALENDERLIST_DAY)
            {
                return null;
            }
            else if (folderType == TREEITEMTPYE_PLAYLIST)
            {
                // A single playlist shows the image carried by the folder itself rather than one
                // from the cache.
                return discPreviewMenuFolder.BitSource;
            }
            else if (folderType == TREEITEMTPYE_PLAYLISTS)
            {
                return m_BitmapImageCollection[6];
            }
            else if (folderType == TREEITEMTPYE_CONTENT)
            {
                return m_BitmapImageCollection[7];
            }
            else if (folderType == TREEITEMTPYE_CALENDERLISTS)
            {
                return m_BitmapImageCollection[6];
            }
            else if (folderType == TREEITEMTPYE_TOPMENU)
            {
                return m_BitmapImageCollection[6];
            }
            else if (folderType == TREEITEMTPYE_ONLINEMENUFOLDERLIST)
            {
                // Index 9 is online_album_view.png and index 10 is online_album_photo_view.png.
                return m_BitmapImageCollection[9];
            }
            else if (folderType == TREEITEMTPYE_ONLINEMENUFOLDERLIST_CHAPTER)
            {
                return m_BitmapImageCollection[10];
            }
            else if (folderType == TREEITEMTPYE_ONLINEPLAYLIST)
            {
                return null;
            }
            else if (folderType == TREEITEMTPYE_ONLINEPLAYLISTS)
            {
                return m_BitmapImageCollection[9];
            }
            else if (folderType == TREEITEMTPYE_MAPVIEW)
            {
                // Index 11 is map_view.png, the last entry in the cache.
                return m_BitmapImageCollection[11];
            }
            else if (folderType == null)
            {
                return null;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private BitmapImage ConverterTreeViewItemIconTpye(string str, BitmapImage icon)
        {
            // The incoming icon argument is replaced, so callers get a newly initialised image
            // whatever they pass.
            icon = new BitmapImage();
            // UriSource only takes effect when set between BeginInit and EndInit.
            icon.BeginInit();
            Uri _Icon = new Uri(str, UriKind.Relative);
            icon.UriSource = _Icon;
            icon.EndInit();
            return icon;
        }

        private void SettingTreeViewItemIconTpyeToDiscPreView()
        {
            // Fills the cache in a fixed order: 0 to 2 are the blue, orange and green tags, 3 to 5
            // the calendar year, month and day, 6 the playlist icon, and 7 and 8 the chapter icon
            // twice. Then come 9 online album, 10 online album photo and 11 map view. Adding or
            // removing an entry shifts every later index that Convert uses.
            m_BitmapImageCollection = new ObservableCollection<BitmapImage>();
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_playlistIcon_blue_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_playlistIcon_orange_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_playlistIcon_green_url, new BitmapImage()));

            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_PlaylistIcon_calenderlist_Year_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_PlaylistIcon_calenderlist_MOnth_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_PlaylistIcon_calenderlist_Day_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_PlaylistIconSourcePath_url, new BitmapImage()));

            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_PlaylistIcon_chapter_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_PlaylistIcon_chapter_url, new BitmapImage()));


            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_OnlinePlaylistIconSourcePath_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_OnlinePlaylistIcon_chapter_url, new BitmapImage()));
            m_BitmapImageCollection.Add(ConverterTreeViewItemIconTpye(m_MapView_url, new BitmapImage()));

        }
    }


    public class BDJCalenderNameConverter : System.Windows.Data.IValueConverter
    {

        private const string TREEITEMTPYE_MENUFOLDERLIST = "PartOfPlayLists";
        private const string TREEITEMTPYE_PLAYLIST = "PlayList";
        private const string TREEITEMTPYE_MENUFOLDERLIST_CHAPTER = "Chapters";
        private const string TREEITEMTPYE_PLAYLISTS = "PlayLists";
        private const string TREEITEMTPYE_CALENDERLIST = "Calender";
        private const string TREEITEMTPYE_CALENDERLIST_YEAR = "CalenderYear";
        private const string TREEITEMTPYE_CALENDERLIST_MONTH = "CalenderMonth";
        private const string TREEITEMTPYE_CALENDERLIST_DAY = "CalenderDay";
        private const string TREEITEMTPYE_CALENDERLISTS = "CalenderPartOfYearLists";
        private const string TREEITEMTPYE_CONTENT = "Contents";

        public BDJCalenderNameConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DiscPreView.DiscPreviewMenuFolder discPreviewMenuFolder = new DiscPreView.DiscPreviewMenuFolder();
            // Non-folder or null values give null, which leaves the bound text empty.
            discPreviewMenuFolder = value as DiscPreView.DiscPreviewMenuFolder;
            if (discPreviewMenuFolder == null)
            {
                return null;
            }
            string folderType = discPreviewMenuFolder.MenuFolderType.ToString().Trim();
            string folderCaption = discPreviewMenuFolder.MenuFolderCaption.ToString().Trim();
            // Only the trimmed caption is returned; the folder type does not affect the name
            // shown.
            return folderCaption;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
