/*
 * Holds the named controls of the main window's markup and loads that markup into this instance.
 * InitializeComponent hands the relative component URI inside the ctdEditor assembly to
 * Application.LoadComponent, which builds the element tree onto this object. The fields here take
 * their elements only during that load, so the load has to happen before any other code reaches
 * for them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The named elements of TemujinBaseUI.xaml and the loading of that XAML; the elements are
    /// joined to these fields by the hand-written Connect of TemujinBaseUI.Connect.xaml.cs.
    /// </summary>
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// Every field below keeps the default null until InitializeComponent has run, so any
        /// handler or setup code that reads one earlier gets null.
        /// </summary>
        internal Grid menu;
        internal Border menu_darkline;
        internal MenuItem miFile;
        internal MenuItem miCreateObject;
        internal MenuItem miOpenObject;
        internal MenuItem miSaveObject;
        internal MenuItem miSaveObjectAs;
        internal MenuItem miBurningAsAdd;
        internal MenuItem miBuiningAsFormat;
        internal MenuItem miExport;
        internal MenuItem miSelectDiscType;
        internal MenuItem miExit;
        internal MenuItem miEdit;
        internal MenuItem miUndo;
        internal MenuItem miRedo;
        internal MenuItem miCut;
        internal MenuItem miCopy;
        internal MenuItem miPaste;
        internal MenuItem miSelectAll;
        internal MenuItem miDiscPreview;
        internal MenuItem miContentEdit;
        internal MenuItem miThumbnailShow;
        internal MenuItem miDetailShow;
        internal MenuItem miReLoadAlbum;
        internal MenuItem miOpenFile;
        internal MenuItem miImport;
        internal MenuItem miOnlineAlbum;
        internal MenuItem miPlayTray;
        internal MenuItem miRollToLeft;
        internal MenuItem miRollToRight;
        internal MenuItem miEditVideo;
        internal MenuItem miChangeRecordDate;
        internal MenuItem miOrderParent;
        internal MenuItem miOrderByRecordDate;
        internal MenuItem miOrderByChangeDate;
        internal MenuItem miDeleteContent;
        internal MenuItem miMenuPlay;
        internal MenuItem miPlaylistPlay;
        internal MenuItem miAutoCreatePlaylist;
        internal MenuItem miAutoCreateVideoPlaylist;
        internal MenuItem miAutoCreateStillPlaylist;
        internal MenuItem miCreatePlaylist;
        internal MenuItem miCreateMoviePlaylist;
        internal MenuItem miCreateStillPlaylist;
        internal MenuItem miRenamePlaylist;
        internal MenuItem miDeletePlaylist;
        internal MenuItem miTemplateSelect;
        internal MenuItem miSelectSliderShow;
        internal MenuItem miMidFileSetting;
        internal MenuItem miDetailSetting;
        internal MenuItem miHelp;
        internal MenuItem miReadme;
        internal MenuItem miBDJUpdate;
        internal MenuItem miAbout;
        internal Button btnAddFile;
        internal MenuItem btnmiAddFile;
        internal MenuItem btnmiOpenFile;
        internal MenuItem btnmiImport;
        internal MenuItem btnmiOnlineAlbum;
        internal TextBlock txtBKDiscTitle;
        internal NameTextBox txtDiscTitle;
        internal TabControl tabMainUI;
        internal TabItem tbiDiscPreview;
        internal Frame fraConvert;
        internal TabItem tbiContentEdit;
        internal Frame fraConvert2;
        internal Button btnSelectDiscType;
        internal TextBlock txtBKDriverName;
        internal ComboBox cmbDriverNameList;
        internal Button btnStartExport;

        /// <summary>
        /// Guard for one-time loading: a second InitializeComponent call on the same instance
        /// returns at once instead of building the tree twice. It is set before LoadComponent runs,
        /// so if that load throws, later calls still skip loading.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Loads the markup only on the first call per instance; the URI is relative, so it
        /// resolves against the application's pack URI base.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri("/ctdEditor;component/temujinbaseui.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }
    }
}
