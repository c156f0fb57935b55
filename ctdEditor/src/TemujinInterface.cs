/*
 * Declares the shared contracts for the disc preview, disc exporter, album and content editing
 * parts of the UI, plus an object proxy: interfaces that pages implement, delegate signatures for
 * their events, and small structs that carry data between them. Nothing here holds behaviour or
 * state. The structs are value types, but their ArrayList fields are references, so a copied
 * struct still points at the same lists as the original.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Collections;
using System.Windows.Controls;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    #region Diskpreview Mediator.
    public interface IDiscPrviewMediator
    {
        void SetBindings();
        void RemoveBindings();
    }

    public interface IDiscPreviewNavigate
    {
        event NavigateEventHandler Navigated;
    }

    public interface IDiscpreviewEdit
    {
        /// <summary>
        /// The bool result lets the caller check whether setup succeeded before using the editor
        /// with the given app and base UI.
        /// </summary>
        bool Initialize(Bravenia.Logic.TemujinApp.TemujinApp temujinApp, TemujinBaseUI baseUI);
    }

    public delegate void DiscPreviewUpdateEventHandler(object sender);

    /// <summary>
    /// Where disc preview starts: a content index and a chapter index into the media list.
    /// </summary>
    public struct DiscPreviewListPlayInfo
    {
        /// <summary>
        /// Copies of this struct share this one list; nothing here keeps the two indices below
        /// within its range.
        /// </summary>
        public System.Collections.ArrayList mediaProList;
        public int startContentIndex;
        public int startChapterIndex;
    }
    #endregion

    #region ChapterThumbnailEditor
    public struct ChapterThumbnailEditorInfo
    {
        /// <summary>
        /// In a default-initialised value both IDs are 0, so an unset value can't be told from one
        /// that really holds ID 0.
        /// </summary>
        public int PlayListID;
        public int ChapterID;
    }
    #endregion "ChapterThumbnailEditor"

    #region DiscExporter
    public delegate void EndWorkingEventHandler(object sender, EventArgs e);

    public delegate void BeginWorkingEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Completed, Enumerate and Cancel all carry DataEventArgs&lt;object&gt;, so handlers must cast
    /// the payload themselves; Error uses DataErrorEventArgs instead.
    /// </summary>
    public delegate void CompletedWorkingEventHandler(object sender, DataEventArgs<object> e);

    public delegate void ErrorWorkingEventHandler(object sender, DataErrorEventArgs e);

    public delegate void EnumerateWorkingEventHandler(object sender, DataEventArgs<object> e);

    public delegate void CancelWorkingEventHandler(object sender, DataEventArgs<object> e);

    /// <summary>
    /// Unlike the public delegates around it, this one is internal, so it is usable only inside
    /// this assembly.
    /// </summary>
    internal delegate void DiscInsertEventHandler(object sender, DiscInsertEventArgs e);

    public delegate void HDMVWatchDiscWorkingEventHandler(object sender, HDMVWatchWorkingEventArgs e);

    #endregion "DiscExporter"

    #region BDJAlbum
    public delegate void AlbumCompeletedEventHandler(object sender, DataEventArgs<PlaylistData> e);

    public delegate void AlbumErrorEventHandler(object sender, DataErrorEventArgs e);

    /// <summary>
    /// DiscExpDriver is signed, so it can hold negative values.
    /// </summary>
    public struct DataForDiscBurning
    {
        public object DiscExpProg;
        public sbyte DiscExpDriver;//TemujinApp.m_cDiscBurningDriver
    }
    #endregion "BDJAlbum"

    #region ContentEdit
    /// <summary>
    /// Implemented by the content editor page.
    /// </summary>
    public interface IContentEditUI
    {
        void TitleDuration();
    }

    public delegate void ContainerItemMouseDoubleClickEventHandler(object sender, ContainerItemMouseDoubleClickEventArgs e);

    public delegate void ContainerItemMouseLeftButtonUpEventHandler(object sender, ContainerItemMouseLeftButtonUpEventArgs e);

    public delegate void ContainerItemMouseRightButtonUpEventHandler(object sender, ContainerItemMouseRightButtonUpEventArgs e);

    public delegate void ContainerItemPreviewMouseDoubleClickEventHandler(object sender, ContainerItemPreviewMouseDoubleClickEventArgs e);

    public delegate void EnableDialogChangedEventHandler(object obj, bool isDialogEnable);

    public struct DataForPMBCreation
    {
        /// <summary>
        /// Copying the struct copies only these references, so the tray and media ID lists are
        /// shared with the original.
        /// </summary>
        public System.Collections.ArrayList PMBContentsTray;
        public System.Collections.ArrayList PMBMediaID;
        public PlaylistData PMBMPlaylistData;
    }

    public struct DataOfAddFileByType
    {
        public System.Collections.ArrayList FileList;
        public string PlayListName;
        public FileType FileType;
        /// <summary>
        /// Defaults to false, so a default-initialised value reads as not coming from the importer.
        /// </summary>
        public bool IsFromImporter;
    }

    public struct DataOfFileAdded
    {
        public int FileCount;
        public FileType TypeOfFile;
    }

    /// <summary>
    /// A struct, so it is passed by value. The dispatcher reference lets the receiver marshal back
    /// to the UI thread.
    /// </summary>
    public struct DataOfReadProject
    {
        public bool IsFromStart;
        public ProjectType TypeOfProjectReaded;
        public string ProjectFilePath;
        /// <summary>
        /// Only a reference is copied with the struct, so every copy reaches the same dispatcher.
        /// </summary>
        public Dispatcher MainDispatcher;
        public bool OnimushaExistTemplate;
    }
    #endregion

    #region DllObjectProxy
    /// <summary>
    /// Names the assembly, namespace and class of an object to be created by the proxy.
    /// </summary>
    public interface IDllObjectProxyParam
    {
        /// <summary>
        /// All three members are get-only, so implementers supply the names and callers can't
        /// change them through this interface.
        /// </summary>
        string DllName
        {
            get;
        }
        string NameSpace
        {
            get;
        }
        string ClassName
        {
            get;
        }
    }
    #endregion

}
