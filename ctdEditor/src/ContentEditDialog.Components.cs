/*
 * Declares the named element fields of ContentEditDialog as internal, so the other parts of the
 * partial class and the rest of the assembly can reach each control directly. None of the fields
 * has an initializer, so each holds null until the builder assigns it. Any code that reads them
 * has to run after that.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The elements that the hand-written InitializeComponent of ContentEditDialog.Layout.xaml.cs
    /// builds.
    /// </summary>
    public partial class ContentEditDialog
    {
        /// <summary>
        /// This field has the dialog's own type and sits inside the dialog. Like the others, it
        /// stays null until something assigns it.
        /// </summary>
        internal ContentEditDialog ContenteditUI;
        internal Grid MainGrid;
        internal Grid gridTest;
        internal ColumnDefinition colLeft;
        internal Rectangle rctPlayListArea;
        internal Grid PlaylistArea;
        internal ScrollViewer PlaylistScrollViewer;
        /// <summary>
        /// The video group is declared as a toggle button, a PLListBox, rename and delete menu
        /// items, and an add button. The picture group below has the same shape plus an auto-add
        /// button.
        /// </summary>
        internal ToggleButton VideoListToggleBtn;
        internal PLListBox VideolstGroup;
        internal MenuItem RenameVideoPlaylist;
        internal MenuItem DeleteVideoPlaylist;
        internal Button VideoAdd;
        internal ToggleButton PictureListToggleBtn;
        internal PLListBox PicturelstGroup;
        internal MenuItem RenamePicturePlaylist;
        internal MenuItem DeletePicturePlaylist;
        internal Button PictureAdd;
        internal Button PictureAutoAdd;
        /// <summary>
        /// The tray, HDMV video and HDMV picture blocks each pair a panel with its labels. Their
        /// counts and totals are plain Label fields, so they hold no number themselves.
        /// </summary>
        internal Grid top_menu;
        internal Grid TrayStyle;
        internal StackPanel TitleOfTray;
        internal StackPanel DurationOfTray;
        internal Label VideoNumOfTray;
        internal Label VideoTotaltimeOfTray;
        internal Label ImageNumOfTray;
        internal DockPanel TitleOfHDMVPlayList;
        internal ListAreaTextBox EditBoxOfHDMVPlayList;
        internal StackPanel DurationOfHDMV_Video;
        internal Label VideoNumOfHDMV_Video;
        internal Label TotaltimeOfHDMV_Video;
        internal StackPanel DurationOfHDMV_Picture;
        internal Label ImageNumOfHDMV_Picture;
        internal StackPanel sortStackPanel;
        /// <summary>
        /// The type is fully qualified because Bravenia.UI.ctdeControl is not among this file's
        /// using directives.
        /// </summary>
        internal Bravenia.UI.ctdeControl.SortComboBox SortComboBox;
        internal ComboBoxItem SortMenu;
        internal ComboBoxItem SortByTakenTime;
        internal ComboBoxItem SortByUpdateTime;
        internal Button PlayListPlay;
        internal Button btnDeleteContent;
        internal ToolTip toolTip_btnDelete;
        /// <summary>
        /// From here on, each action button is followed by two Image fields: a normal icon and a
        /// disable icon.
        /// </summary>
        internal Image delete_icon;
        internal Image delete_disable_icon;
        internal Button btnPlayContent;
        internal Image preview_icon;
        internal Image preview_disable_icon;
        internal Button btnRotateLeft;
        internal Image rotateleft_icon;
        internal Image rotateleft_disable_icon;
        internal Button btnRotateRight;
        internal Image rotateright_icon;
        internal Image rotateright_disable_icon;
        internal Button btnVideoEdit;
        internal Image editvideo_icon;
        internal Image editvideo_disable_icon;
        internal ToggleButton btnThumbnailView;
        internal ToggleButton btnListView;
        internal Slider ZoomSlider;
        internal Button UndoButton;
        internal Button OKButton;
        internal Border DiscSpaceDisplayerBorder;
        internal MaterialListView lstImageView;
        internal TextBlock noContentTextBlock;
    }
}
