/*
 * Declares the content edits on playlists and the resource tray. Results come back as bool, int or
 * error enums such as SourceAddError, EvcOpeError and CutOpeError; several adding methods return
 * an ArrayList and report failure through a ref SourceAddError, so callers read both.
 * SetContentsModel and SetIUndoRedo take the IContentsModel and IUndoRedo objects, and
 * ContentsEditorThumbnail extends this interface with a frozen picture-frame decode that other
 * threads may use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bravenia.Model;

namespace Bravenia.Logic
{
    /// <summary>
    /// The content edits (playlists and the resource tray) as the editor's windows call them.
    /// </summary>
    public interface IContentsEditor
    {
        /// <summary>
        /// Unlike AddMediaSource, this returns the SourceAddError directly instead of through a ref
        /// parameter.
        /// </summary>
        SourceAddError AddMediaFile(ArrayList mediaFileList, PlaylistData playListName, bool isCopyModel);
        bool DeleteMediaFile(ArrayList fileList, PlaylistData playlistName);
        bool SortMediaFile(PlaylistData playlist, int from, int to);
        PlaylistData CreatePlaylist(FileType type, string playlistName, bool isAddModel);
        bool DeletePlaylist(PlaylistData playList);
        int RenamePlaylist(PlaylistData orgPlaylist, string curPlaylistName);
        bool SortPlaylist(FileType type, int from, int to);
        bool PictureRotate(ArrayList picList, int retotateDirection);
        /// <summary>
        /// Overload of the one above that also takes a PlaylistData.
        /// </summary>
        bool PictureRotate(ArrayList picList, int rotateDirectio, PlaylistData playListDatat);
        /// <summary>
        /// Returns an ArrayList and sets error through ref, so both must be checked after the call.
        /// </summary>
        ArrayList AddMediaSource(ArrayList fileList, PlaylistData playlist, bool isFromImporter, bool isFromProject, ref SourceAddError error);
        SourceAddError AddConvertedMediaSource(ArrayList fileList, PlaylistData playlist);
        /// <summary>
        /// Takes the target playlist as Object rather than PlaylistData.
        /// </summary>
        ArrayList DragDropAdd(ArrayList fileList, Object playlist, ref SourceAddError error);
        int DeleteMediaSource(ArrayList fileList);
        bool SetContentsModel(IContentsModel dataModel);
        ObservableCollection<PlaylistData> GetUIBindingData(FileType type);
        bool SetDiscType(DiscType type);
        int GetPlaylistData(Collection<PlaylistData> playlistData);
        bool SetDefaultPlaylistName(string name, FileType type);
        ObservableCollection<MediaFileProperty> GetTrayBindingData();
        /// <summary>
        /// Takes the files together with both a source and a destination playlist.
        /// </summary>
        int CutPasteContents(Collection<MediaFileProperty> fileList, PlaylistData from, PlaylistData to);
        bool ResourceTraySort(TraySortType type, SortDirection dir);
        bool PlaylistContentsAutoSort(PlaylistData playlist, SortType type);
        /// <summary>
        /// The IUndoRedo given here offers GetCmdType, which reports one of Add, PictureRotate,
        /// AutoSort or Evc.
        /// </summary>
        void SetIUndoRedo(IUndoRedo undoredo);
        bool UpdateVideoTakenTime(ArrayList videoList);
        int SetPlaylistIcons(ArrayList icons);
        int SetVideoIcon(object icon);
        bool SetDisplayModel(DisplayModel model);
        EvcOpeError EventClustering(PlaylistData playlist, FileType type);
        int CancelAddModel();
        CutOpeError UpdateVideoCutInfo(MediaFileProperty prop);
        int SetFileAddInfoIf(MediaFileAddInfo info);
        int DelFileAddInfoIf(MediaFileAddInfo info);
        bool SetDiscChangeOpeType(DiscChangeOpeType opeType);
        int SetSpecialIcons(ArrayList icons);
        int DeleteSamepathFiles(ArrayList files);
        int AddSamepathFiles(ArrayList files);
        ArrayList GetImageThumbnail(PlaylistData playlist, int startIndex, int endIndex);
        ArrayList SetStillMovieCount(int stillCount, int movieCount);
        ArrayList SetChapterNumber(int sourceTrayChapter, int playlistChapter);
        /// <summary>
        /// Pairs with DetachProgressObj; each takes the same ProgressInfo object.
        /// </summary>
        void AttachProgressObj(ProgressInfo obj);
        void DetachProgressObj(ProgressInfo obj);
        PlaylistData CreateSpecPlaylist(FileType type, string playlistName, int existsChapterNumber, int existsContentsNumber);
        bool CancelAddingFileOperation(CancleOperation operation);
        bool SetAutoSortType(SortType type);
        bool SystemShutdown();
        int GetPlaylistCount(FileType type);
        bool IsPMBLabelInfo(ArrayList fileList);
        Dictionary<string, ArrayList> GetresultMap();
        bool SetNoLableStringResource(string name);
        bool SetPlaylistNumRule(FileType type, int maxCount);
        bool CreatePlaylistByLabelFromPMB(FileType type, ArrayList fileList, bool isAddModel, ref SourceAddError error);
        /// <summary>
        /// Like AddMediaSource, with a FileType added and the same ref error reporting.
        /// </summary>
        ArrayList AddMediaSourceFromPMB(FileType type, ArrayList fileList, bool isFromImporter, bool isFromProject, ref SourceAddError error);
        /// <summary>
        /// Takes a map from each PlaylistData to its files, and has no ref error parameter.
        /// </summary>
        ArrayList AddMediaSource2MutiPlaylist(Dictionary<PlaylistData, ArrayList> filesOfPlaylist, bool isFromImporter, bool isFromProject);
        /// <summary>
        /// Returns bool with the result in the out parameter; the out value is assigned on every
        /// return, as C# requires.
        /// </summary>
        bool GetItemTypeById(int id, out FileType type);
        bool RenamePlaylistByID(int id, string name, out FileType type);
        /// <summary>
        /// Returns the MediaFileProperty and hands the Chapter out separately through chapter.
        /// </summary>
        MediaFileProperty GetChapterByID(int playlistID, int id, out Chapter chapter);
        bool KillTemStorage();
        bool AddOnlineContentsOneByOne(PlaylistData playlist, MediaFileProperty file);
        void ClearChapterNum();
        void SetMTrayEventClusteringFlag(bool isMTray);
        /// <summary>
        /// Returns an ObservableCollection of PlaylistData and reports failure through ref error.
        /// </summary>
        ObservableCollection<PlaylistData> SplitPlayList(PlaylistData source, CreatePlaylistType createType, FileType type, ArrayList fileList, ref SourceAddError error);
        ArrayList AddMTreeMediaSource(ArrayList fileList, PlaylistData playlist, bool isFromProject, ref SourceAddError error);
        ArrayList AddVMSMediaSoure(string fileName, PlaylistData playlist, ref SourceAddError error);
        bool CheckFileIsVMP(string fileName);
        bool SetContentFrom2Dto3D(ArrayList fileList);
        /// <summary>
        /// Takes an input list and a changeList, with isTo3D selecting between the two directions.
        /// </summary>
        int GetContentTo2DorTo3DList(ArrayList fileList, ArrayList changeList, bool isTo3D);
        PlaylistData CreateMTreePlaylist();
        ArrayList EventClusteringBDMV(PlaylistData playlist);
    }
}
