/*
 * Declares the named elements of the dialog's XAML as internal fields and loads that XAML into
 * this instance. Until InitializeComponent has loaded the markup and the elements have been
 * connected, every one of these fields is null, so no code may read them before that call. The
 * _contentLoaded flag makes every later call return at once, so the markup is parsed only once per
 * dialog instance.
 */
using System;
using System.Windows;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The named elements of BDJContentEditDialog.xaml and the loading of that XAML; the elements
    /// are joined to these fields by the hand-written Connect of BDJContentEditDialog.g.cs.
    /// </summary>
    public partial class BDJContentEditDialog
    {
        /// <summary>
        /// The flag is set before LoadComponent runs, so a call that re-enters InitializeComponent
        /// while loading is in progress also returns early.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// This field is typed as the dialog class itself, so the XAML element with this name must
        /// be a BDJContentEditDialog, or loading fails to assign it.
        /// </summary>
        internal Bravenia.UI.Base.BDJContentEditDialog BDJEditUI;
        internal System.Windows.Controls.Grid MainGrid;
        internal System.Windows.Controls.Grid gridTest;
        internal System.Windows.Controls.ColumnDefinition colLeft;
        internal System.Windows.Shapes.Rectangle rctPlayListArea;
        internal System.Windows.Controls.Grid PlaylistArea;
        internal System.Windows.Controls.ScrollViewer PlaylistScrollViewer;
        internal System.Windows.Controls.Primitives.ToggleButton PlaylistToggleBtn;
        internal Bravenia.UI.ResourceLoad.PLListBox BDJPlaylistGroup;
        internal System.Windows.Controls.MenuItem RenameVideoPlaylist;
        internal System.Windows.Controls.MenuItem DeleteVideoPlaylist;
        internal System.Windows.Controls.Button PlaylistAdd;
        internal System.Windows.Controls.Primitives.ToggleButton OnlineAlbumlstToggleBtn;
        internal Bravenia.UI.ResourceLoad.PLListBox OnlineAlbumlstGroup;
        internal System.Windows.Controls.MenuItem DeleteOnlineAlbum;
        internal System.Windows.Controls.Button btnOnlineAlbumAdd;
        internal System.Windows.Controls.Grid TitleOfTray;
        internal System.Windows.Controls.StackPanel DurationOfTray;
        internal System.Windows.Controls.StackPanel videoNumStackPanel;
        internal System.Windows.Controls.TextBlock VideoNumOfTray;
        internal System.Windows.Controls.Label VideoTotaltimeOfTray;
        internal System.Windows.Controls.StackPanel phomeNumStackPanel;
        internal System.Windows.Controls.Label ImageNumOfTray;
        internal System.Windows.Controls.DockPanel TitleOfPlayList;
        internal Bravenia.UI.ResourceLoad.ListAreaTextBox EditBoxOfBDJPlayList;
        internal System.Windows.Controls.StackPanel sortStackPanel;
        internal Bravenia.UI.ctdeControl.SortComboBox SortComboBox;
        internal System.Windows.Controls.ComboBoxItem SortMenu;
        internal System.Windows.Controls.ComboBoxItem SortByTakenTime;
        internal System.Windows.Controls.ComboBoxItem SortByUpdateTime;
        internal System.Windows.Controls.TextBlock ImageNumOfOnlineAlbum;
        internal System.Windows.Controls.Button PlayListPlay;
        internal System.Windows.Controls.Button btnDeleteContent;
        internal System.Windows.Controls.ToolTip toolTip_btnDelete;
        internal System.Windows.Controls.Image delete_icon;
        internal System.Windows.Controls.Image delete_disable_icon;
        internal System.Windows.Controls.Button btnPlayContent;
        internal System.Windows.Controls.Image preview_icon;
        internal System.Windows.Controls.Image preview_disable_icon;
        internal System.Windows.Controls.Button btnRotateLeft;
        internal System.Windows.Controls.Image rotateleft_icon;
        internal System.Windows.Controls.Image rotateleft_disable_icon;
        internal System.Windows.Controls.Button btnRotateRight;
        internal System.Windows.Controls.Image rotateright_icon;
        internal System.Windows.Controls.Image rotateright_disable_icon;
        internal System.Windows.Controls.Button btnVideoEdit;
        internal System.Windows.Controls.Image editvideo_icon;
        internal System.Windows.Controls.Image editvideo_disable_icon;
        internal System.Windows.Controls.Primitives.ToggleButton btnThumbnailView;
        internal System.Windows.Controls.Primitives.ToggleButton btnListView;
        internal System.Windows.Controls.Slider ZoomSlider;
        internal Bravenia.UI.Base.MaterialListView lstImageView;
        internal System.Windows.Controls.TextBlock noContentTextBlock;
        internal System.Windows.Controls.Border borderNoContent;
        internal System.Windows.Controls.Button UndoButton;
        internal System.Windows.Controls.Button OKButton;
        internal System.Windows.Controls.Border DiscSpaceDisplayerBorder;

        /// <summary>
        /// Application.LoadComponent with this instance as the root builds the markup onto the
        /// existing dialog instead of creating a new one. The relative pack URI names a resource
        /// compiled into the ctdEditor assembly, and loading throws if that resource is absent.
        /// After the first call, the method returns immediately.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri("/ctdEditor;component/bdjcontenteditdialog.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }
    }
}
