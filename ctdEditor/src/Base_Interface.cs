/*
 * Declares the contracts between the UI and its helpers: a proxy that calls methods by name and is
 * tied to an AppDomain, a generic stream formatter, disc-type navigation, the online-album
 * download flow and the disc-preview surface. For the online album, a content view is handed an
 * IOnlineAlbumAddProgress sink. That sink's eight methods pair by name with the eight events of
 * IOnlineAlbumAddProgressCallback, from BeginWork and BeginWorking to EndWork and EndWorking.
 */
using System;
using System.IO;
using Temujin.Model;
using Bravenia.UI.ctdeDefinition;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public interface IDllObjectProxyResult
    {
        AppDomain LoadDllDomain
        {
            get;
            set;
        }

        /// <summary>
        /// The method is chosen by its name string, with parameter types and argument values passed
        /// as separate arrays. The result comes back untyped as object.
        /// </summary>
        object Excute(string methodName, Type[] paramTypes, object[] paramList);
    }

    public interface IGenericFormatter
    {
        T Deserialize<T>(Stream serializationStream);

        void Serialize<T>(Stream serializationStream, T graph);
    }

    internal interface INavigator
    {
        bool IsDiscTypeSelectMode
        {
            get;
            set;
        }

        MTrayQuitInfo SelectInfo
        {
            get;
            set;
        }

        void SetOpenPrjBtnStates();

        event OnTypeSelected TypeSelected;
    }

    public interface IOnlineAlbumAddContent
    {
        /// <summary>
        /// Set-only, so a progress sink can be handed in but not read back through this interface.
        /// </summary>
        IOnlineAlbumAddProgress OnlineAlbumAddProgress
        {
            set;
        }
    }

    public interface IOnlineAlbumAddProgress
    {
        void BeginWork();

        void StartedWork(object obj);

        void CompeletedWork(object obj);

        void CancelWork(object obj);

        /// <summary>
        /// Counterpart of the ProgressWorking event; it reports a current count and a total count
        /// as two integers.
        /// </summary>
        void DownLoadingContent(int currentvalue, int totalvalue);

        void EnumerateWork(object obj);

        void ErrorWork(int errorCode, object obj);

        void EndWork();
    }

    internal interface IOnlineAlbumAddProgressCallback
    {
        event BeginWorkingEventHandler BeginWorking;

        event StartedWorkingEventHandler StartedWorking;

        event CompletedWorkingEventHandler CompletedWorking;

        event CancelWorkingEventHandler CancelWorking;

        event ProgressWorkingEventHandler ProgressWorking;

        event EnumerateWorkingEventHandler EnumerateWorking;

        event ErrorWorkingEventHandler ErrorWorking;

        event EndWorkingEventHandler EndWorking;
    }

    public interface IOnlineAlbumBDJContentEditUI
    {
        bool IsShowedErrorMessage
        {
            get;
            set;
        }

        LoginAlbumStatus LoginAlbumStat
        {
            get;
            set;
        }

        string WinLiveLink
        {
            get;
            set;
        }

        void ShowPlaylistAfterFileAddFinish(string playlistName, FileType addedContentType);

        void DownLoadCurrentAlbumContent(PlaylistData playlist);

        void CancelDownLoadCurrentAlbum();

        void ListViewChangeWithOnlineAlbum();

        void HideNoGetAlbumInfoError();
    }

    public interface ITemujinDiscPreview : IDiscPreviewNavigate
    {
        bool Initialize(Bravenia.Logic.TemujinApp.TemujinApp temujinApp, TemujinBaseUI baseUI);

        bool Update(DiscPreviewUpdateInfo info);

        void SetEditState(bool bEditable);

        void ShowDiscDialog();

        void CloseDiscDialog();

        void SetDragDropState(bool bEnable);

        void DestroyLayout(PreviewAreaBkType bkType);

        void NavigateToTopMenu();

        /// <summary>
        /// Declared directly rather than through IDisposable, so a using statement cannot take an
        /// ITemujinDiscPreview variable without a cast.
        /// </summary>
        void Dispose();

        Bravenia.Logic.DiscPreview.DiscPreviewMenuFolder CurMenuFolder
        {
            get;
            set;
        }
    }
}
