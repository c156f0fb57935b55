/*
 * Wraps an IContentsModel so that each editing call from the UI also updates the project-changed
 * flag and the undo history kept in an IUndoRedo. Most edits go straight to the model after wiping
 * the whole history, resetting each operator recorded in objList and then emptying that list.
 * Picture rotation, playlist auto-sort and event clustering are recorded as undoable steps
 * instead: each builds an operator bound to the model, wraps it in a DirectCmd and pushes it after
 * dropping any pending redo steps. SetContentsModel and SetIUndoRedo must both run before the
 * methods that use those fields, which start null and are used without checks.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using Bravenia.Model;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;

namespace Bravenia.Logic
{
    public class ContentsEditor : IContentsEditor
    {
        /// <summary>
        /// Every call in this class forwards to this model; null until SetContentsModel assigns it.
        /// </summary>
        private IContentsModel m_dataModel = null;
        /// <summary>
        /// History that edits clear or push commands onto; null until SetIUndoRedo assigns it, so
        /// any editing method called earlier throws.
        /// </summary>
        private IUndoRedo m_undoRedo = null;
        /// <summary>
        /// Sort type of the previous auto-sort, given to each new SortOperator as its PreSortType;
        /// starts as OneRotate and is replaced by PlaylistContentsAutoSort and SetAutoSortType.
        /// </summary>
        private SortType m_preSortType;
        private const string Begin = "Begin";
        private const string End = "End";

        public ContentsEditor()
        {
            m_preSortType = SortType.OneRotate;
            // Starts empty; it fills only as rotate and sort operators are recorded.
            objList = new Collection<UndoRedoState>();
        }
	
       /// <summary>
       /// Shows the pattern shared by the non-undoable edits below: mark the project changed, drop
       /// all undo and redo commands, reset every recorded operator, forget them, then let the
       /// model do the work and pass its result back unchanged.
       /// </summary>
       public virtual SourceAddError AddMediaFile(ArrayList mediaFileList,PlaylistData playListName, bool isCopyModel)
       {
           StateManager.GetStateManagerInstance().SetProjectChange(true);

           //Call UndoRedo
           m_undoRedo.ClearUndoRedoCmd();

           // Has to run before objList.Clear, because once the list is emptied those operators can
           // no longer be reached to be reset.
           UpdateState();

           objList.Clear();

           return m_dataModel.AddMediaFile(mediaFileList, playListName, isCopyModel);
       }

        public virtual bool DeleteMediaFile(ArrayList fileList, PlaylistData playlistName)
	    {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.DeleteMediaFile(fileList, playlistName);
	    }  

        public virtual bool SortMediaFile(PlaylistData playlist,int from,int to)
	    {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.SortMediaFile(playlist,from,to);
	    }

        public virtual PlaylistData CreatePlaylist(FileType type, string playlistName, bool isAddModel)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.CreatePlaylist(type,playlistName, isAddModel);
	    }

        public virtual bool DeletePlaylist(PlaylistData playList)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.DeletePlaylist(playList);		
	    }

        public virtual int RenamePlaylist(PlaylistData orgPlaylist, string curPlaylistName)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.RenamePlaylist(orgPlaylist,curPlaylistName);
	    }

        public virtual bool SortPlaylist(FileType type, int from, int to)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.SortPlaylist(type,from,to);
	    }

       /// <summary>
       /// Rotates first and records afterwards, so the model's result is returned even though the
       /// command is pushed regardless of that result. For a direction of 90, Do rotates by 90
       /// again and Undo rotates by -90.
       /// </summary>
       public virtual bool PictureRotate(ArrayList picList, int retotateDirection)
       {
           LogWrite.GetLogWrite().Log(".\\ContentsEditor.cpp", "?PictureRotate@ContentsEditor@Logic@Bravenia@@$$FU$AAM_NP$AAVArrayList@Collections@System@@H@Z", 176, Begin, "", "");

           //normal operation
           StateManager.GetStateManagerInstance().SetProjectChange(true);
           bool isOk = m_dataModel.PictureRotate(picList, retotateDirection);

           //Update Undo
           RotateOperator ro = new RotateOperator();
           ro.PicList = picList;
           ro.Degree = retotateDirection;
           ro.SetContentsModel(m_dataModel);
           // The undo angle is the negation of the applied one, so undoing a rotation applies the
           // opposite turn through the same model call rather than restoring a saved image state.
           ro.PreDegree = -1 * retotateDirection;

           // Kept here so that a later history wipe calls Reset on it through UpdateState.
           objList.Add(ro);

           DirectCmd cmd = new DirectCmd();
           cmd.SetOperator(ro);
           cmd.CmdType = UndoRedoType.PictureRotate;
           // Drops any steps that were undone and sets the history cursor to 0, which is what lets
           // the command inserted next become the first one Undo reaches.
           m_undoRedo.ClearRedoCmd();
           m_undoRedo.AddIUndoRedoCmd(cmd);

           LogWrite.GetLogWrite().Log(".\\ContentsEditor.cpp", "?PictureRotate@ContentsEditor@Logic@Bravenia@@$$FU$AAM_NP$AAVArrayList@Collections@System@@H@Z", 195, End, "", "");
           return isOk;         
       }

      /// <summary>
      /// Same rotation and undo recording as the two-argument overload; the only difference is that
      /// the playlist is also stored on the operator.
      /// </summary>
      public virtual bool PictureRotate(ArrayList picList, int rotateDirectio, PlaylistData playListDatat)
      {
          LogWrite.GetLogWrite().Log(".\\ContentsEditor.cpp", "?PictureRotate@ContentsEditor@Logic@Bravenia@@$$FU$AAM_NP$AAVArrayList@Collections@System@@HP$AAVPlaylistData@Model@3@@Z", 144, Begin, "", "");

          StateManager.GetStateManagerInstance().SetProjectChange(true);
          bool isOk = m_dataModel.PictureRotate(picList, rotateDirectio);

          //Update Undo
          RotateOperator ro = new RotateOperator();
          ro.PicList = picList;
          ro.Degree = rotateDirectio;
          ro.Playlist = playListDatat;
          ro.SetContentsModel(m_dataModel);
          ro.PreDegree = -1 * rotateDirectio;

          objList.Add(ro);

          DirectCmd cmd = new DirectCmd();
          cmd.SetOperator(ro);
          cmd.CmdType = UndoRedoType.PictureRotate;
          m_undoRedo.ClearRedoCmd();
          m_undoRedo.AddIUndoRedoCmd(cmd);

          LogWrite.GetLogWrite().Log(".\\ContentsEditor.cpp", "?PictureRotate@ContentsEditor@Logic@Bravenia@@$$FU$AAM_NP$AAVArrayList@Collections@System@@HP$AAVPlaylistData@Model@3@@Z", 164, End, "", "");
          return isOk;
      }

        /// <summary>
        /// The model fills error through the ref parameter; the history is wiped before the model
        /// is called, so it is gone even if the add fails.
        /// </summary>
        public virtual ArrayList AddMediaSource(ArrayList fileList, PlaylistData playlist, bool isFromImporter, bool isFromProject, ref SourceAddError error)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.AddMediaSource(fileList, playlist, isFromImporter, isFromProject, ref error);
	    }

        /// <summary>
        /// Marks the project changed but leaves the undo history and objList as they are.
        /// </summary>
        public virtual SourceAddError AddConvertedMediaSource(ArrayList fileList, PlaylistData playlist)
	    {
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);
		    return m_dataModel.AddConvertedMediaSource(fileList, playlist);
	    }

        public virtual ArrayList DragDropAdd(ArrayList fileList, Object playlist, ref SourceAddError error)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.DragDropAdd(fileList, playlist, ref error);
	    }
	
        /// <summary>
        /// Same wipe-then-delegate pattern as the other structural edits; the int result comes from
        /// the model unchanged.
        /// </summary>
        public virtual int DeleteMediaSource(ArrayList fileList)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.DeleteMediaSource(fileList);
	    }

        /// <summary>
        /// Always returns true; later calls replace the model, but operators already recorded keep
        /// the model they were given.
        /// </summary>
        public virtual bool SetContentsModel(IContentsModel dataModel)
	    {
		    m_dataModel = dataModel;

		    return true;
	    }

        /// <summary>
        /// Pure pass-through; no change flag and no effect on undo history.
        /// </summary>
        public virtual ObservableCollection<PlaylistData> GetUIBindingData(FileType type)
	    {
            ObservableCollection<PlaylistData> PlaylistDataList = m_dataModel.GetUIBindingData(type);

		    return PlaylistDataList;
	    }

        /// <summary>
        /// Counts as a project change but is not undoable and does not clear the history.
        /// </summary>
        public virtual bool SetDiscType(DiscType type)
	    {
            //For Data
            StateManager.GetStateManagerInstance().SetProjectChange(true);
		    return m_dataModel.SetDiscType(type);
	    }

        /// <summary>
        /// The model fills the caller's collection; nothing here is changed.
        /// </summary>
        public virtual int GetPlaylistData(Collection<PlaylistData> playlistData)
	    {
		    return m_dataModel.GetPlaylistData(playlistData);
	    }

        public virtual bool SetDefaultPlaylistName(string name, FileType type)
	    {
		    return m_dataModel.SetDefaultPlaylistName(name, type);
	    }

        public virtual ObservableCollection<MediaFileProperty> GetTrayBindingData()
	    {
		    return m_dataModel.GetTrayBindingData();
	    }

        public virtual int CutPasteContents(Collection<MediaFileProperty> fileList, PlaylistData from, PlaylistData to)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

		    return m_dataModel.CutPasteContents(fileList, from, to);
	    }

        /// <summary>
        /// Clears the undo commands but, unlike most edits here, does not reset or empty objList.
        /// </summary>
        public virtual bool ResourceTraySort(TraySortType type, SortDirection dir)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            return m_dataModel.ResourceTraySort(type,dir);

	    }

        /// <summary>
        /// The only edit here that records its command before calling the model, because the
        /// SortOperator has to capture the playlist's order before the sort changes it.
        /// </summary>
        public virtual bool PlaylistContentsAutoSort(PlaylistData playlist, SortType type)
	    {
            SortOperator sorp;
            DirectCmd dcmd;

            LogWrite.GetLogWrite().Log(".\\ContentsEditor.cpp", "?PlaylistContentsAutoSort@ContentsEditor@Logic@Bravenia@@$$FU$AAM_NP$AAVPlaylistData@Model@3@W4SortType@53@@Z", 373, Begin, "", "");
           
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Update Undo
            sorp = new SortOperator();
            sorp.SType = type;
            // Set before Playlist on purpose: the Playlist setter copies the operator's
            // PreSortType into its cached playlist, so reversing these two lines would cache the
            // default value.
            sorp.PreSortType = this.m_preSortType;
            // This assignment takes the snapshot of the playlist's current items that Undo later
            // puts back.
            sorp.Playlist = playlist;
            sorp.SetContentsModel(m_dataModel);

            objList.Add(sorp);

            // Remembered for the next call; if a playlist is sorted with type A and then B, the
            // second SortOperator gets A as its PreSortType.
            this.m_preSortType = type;
            dcmd = new DirectCmd();
            dcmd.CmdType = UndoRedoType.AutoSort;
            dcmd.SetOperator(sorp);
            
            //Call UndoRedo
            m_undoRedo.ClearRedoCmd();
            m_undoRedo.AddIUndoRedoCmd(dcmd);

            // Runs after the command is already on the history, so a failed sort still leaves an
            // undo step behind.
            bool isok = m_dataModel.PlaylistContentsAutoSort(playlist, type);

            LogWrite.GetLogWrite().Log(".\\ContentsEditor.cpp", "?PlaylistContentsAutoSort@ContentsEditor@Logic@Bravenia@@$$FU$AAM_NP$AAVPlaylistData@Model@3@W4SortType@53@@Z", 392, End, "", "");
            return isok;
	    }

        /// <summary>
        /// Must be called before any editing method that touches the history.
        /// </summary>
        public virtual void SetIUndoRedo(IUndoRedo undoredo)
	    {
		    m_undoRedo = undoredo;
	    }

        /// <summary>
        /// Drops the history without resetting or emptying objList, like ResourceTraySort.
        /// </summary>
        public virtual bool UpdateVideoTakenTime(ArrayList videoList)
	    {
		    //For Data:Modify UndoRedo Manager
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();
		    return m_dataModel.UpdateVideoTakenTime(videoList);
	    }

        public virtual int SetPlaylistIcons(ArrayList icons)
	    {
		    return m_dataModel.SetPlaylistIcons(icons);
	    }

        public virtual int SetVideoIcon(object icon)
	    {
		    return m_dataModel.SetVideoIcon(icon);
	    }

        public virtual bool SetDisplayModel(DisplayModel model)
	    {
		    return m_dataModel.SetDisplayModel(model);
	    }

        /// <summary>
        /// Undoable: the operator's SetContentsModel snapshots all of the model's playlists, and
        /// that must happen before the model clusters them. EventClusteringOperator is not an
        /// UndoRedoState, so it is not added to objList.
        /// </summary>
        public virtual EvcOpeError EventClustering(PlaylistData playlist, FileType type)
        {
            EventClusteringOperator evc;
            DirectCmd dcmd;

            StateManager.GetStateManagerInstance().SetProjectChange(true);

            evc = new EventClusteringOperator();
            evc.Data = playlist;
            evc.Type = type;
            evc.SetContentsModel(m_dataModel);

            dcmd = new DirectCmd();
            dcmd.CmdType = UndoRedoType.Evc;
            dcmd.SetOperator(evc);
            m_undoRedo.ClearRedoCmd();
            m_undoRedo.AddIUndoRedoCmd(dcmd);

            // The model call comes last, after the pre-clustering snapshot and the pushed command
            // are in place.
            return m_dataModel.EventClustering(playlist, type);
        }

        /// <summary>
        /// Marks a change without touching the undo history.
        /// </summary>
        public virtual int CancelAddModel()
	    {
            //Mark as project change
            StateManager.GetStateManagerInstance().SetProjectChange(true);

		    return m_dataModel.CancelAddModel();
	    }

        /// <summary>
        /// Clears the history only; objList is left as it is.
        /// </summary>
        public virtual CutOpeError UpdateVideoCutInfo(MediaFileProperty prop)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            //Call UndoRedo
            m_undoRedo.ClearUndoRedoCmd();

            return m_dataModel.UpdateVideoCutInfo(prop);
        }

        public virtual int SetFileAddInfoIf(MediaFileAddInfo info)
	    {
		    return m_dataModel.SetFileAddInfoIf(info);
	    }
	
        public virtual int DelFileAddInfoIf(MediaFileAddInfo info)
	    {
		    return m_dataModel.DelFileAddInfoIf(info);
	    }

        public virtual bool SetDiscChangeOpeType(DiscChangeOpeType opeType)
	    {
		    return m_dataModel.SetDiscChangeOpeType(opeType);
	    }
	
        public virtual int SetSpecialIcons(ArrayList icons)
	    {
	        return m_dataModel.SetSpecialIcons(icons);
	    }
	
        public virtual int DeleteSamepathFiles(ArrayList files)
	    {
		    return m_dataModel.DeleteSamepathFiles(files);
	    }
	
        public virtual int AddSamepathFiles(ArrayList files)
	    {
		    return m_dataModel.AddSamepathFiles(files);
	    }
	
        public virtual ArrayList GetImageThumbnail(PlaylistData playlist, int startIndex, int endIndex)
	    {
		    return m_dataModel.GetImageThumbnail(playlist, startIndex, endIndex);
	    }

        public virtual ArrayList SetStillMovieCount(int stillCount, int movieCount)
        {
            return m_dataModel.SetStillMovieCount(stillCount, movieCount);
        }

        public virtual ArrayList SetChapterNumber(int sourceTrayChapter, int playlistChapter)
        {
            return m_dataModel.SetChapterNumber(sourceTrayChapter,playlistChapter);
        }
    	
        public virtual void AttachProgressObj(ProgressInfo obj)
	    {
		    m_dataModel.AttachProgressObj(obj);
	    }
	
        public virtual void DetachProgressObj(ProgressInfo obj)
	    {
		    m_dataModel.DetachProgressObj(obj);
	    }

        public virtual PlaylistData CreateSpecPlaylist(FileType type, string playlistName,int existsChapterNumber,int existsContentsNumber)
	    {
		    return m_dataModel.CreateSpecPlaylist(type, playlistName,existsChapterNumber,existsContentsNumber);
	    }

        public virtual bool CancelAddingFileOperation(CancleOperation operation)
	    {
            return m_dataModel.CancelAddingFileOperation(operation);
	    }
    	
        /// <summary>
        /// Does not sort or mark a change; it only sets the PreSortType that the next
        /// PlaylistContentsAutoSort records.
        /// </summary>
        public virtual bool SetAutoSortType(SortType type)
	    {
            m_preSortType = type;
            return true;
	    }

        public virtual bool SystemShutdown()
	    {
            return m_dataModel.SystemShutdown();
	    }

        public virtual int GetPlaylistCount(FileType type)
        {
            return m_dataModel.GetPlaylistCount(type);
        }

        public virtual bool IsPMBLabelInfo(ArrayList fileList)
        {
            return m_dataModel.IsPMBLabelInfo(fileList);
        }

        public virtual Dictionary<string, ArrayList> GetresultMap()
        {
            return m_dataModel.GetresultMap();
        }

        public virtual bool SetNoLableStringResource(string name)
        {
            return m_dataModel.SetNoLableStringResource(name);
        }

        public virtual bool SetPlaylistNumRule(FileType type, int maxCount)
        {
            return m_dataModel.SetPlaylistNumRule(type, maxCount);
        }

        /// <summary>
        /// Follows the full wipe pattern: flag, clear history, reset and forget operators, then
        /// delegate with the error filled by reference.
        /// </summary>
        public virtual bool CreatePlaylistByLabelFromPMB(FileType type, ArrayList fileList, bool isAddModel, ref SourceAddError error)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.CreatePlaylistByLabelFromPMB(type, fileList, isAddModel, ref error);
        }

        public virtual ArrayList AddMediaSourceFromPMB(FileType type, ArrayList fileList, bool isFromImporter, bool isFromProject, ref SourceAddError error)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.AddMediaSourceFromPMB(type, fileList, isFromImporter, isFromProject, ref error);
        }

        public virtual ArrayList AddMediaSource2MutiPlaylist(Dictionary<PlaylistData, ArrayList> filesOfPlaylist, bool isFromImporter, bool isFromProject)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.AddMediaSource2MutiPlaylist(filesOfPlaylist, isFromImporter, isFromProject);
        }

        public virtual bool GetItemTypeById(int id, out FileType type)
        {
            return m_dataModel.GetItemTypeById(id, out type);
        }

        /// <summary>
        /// Renaming by id is treated like other structural edits and wipes the history; the
        /// playlist's type comes back through the out parameter.
        /// </summary>
        public virtual bool RenamePlaylistByID(int id, string name, out FileType type)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.RenamePlaylistByID(id, name, out type);
        }

        public virtual MediaFileProperty GetChapterByID(int playlistID, int id, out Chapter chapter)
        {
            return m_dataModel.GetChapterByID(playlistID, id, out chapter);
        }

        public virtual bool KillTemStorage()
        {
            return m_dataModel.KillTemStorage();
        }

        /// <summary>
        /// Each single-item add wipes the whole history, so adding online contents one at a time
        /// leaves nothing to undo.
        /// </summary>
        public virtual bool AddOnlineContentsOneByOne(PlaylistData playlist, MediaFileProperty file)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.AddOnlineContentsOneByOne(playlist, file);
        }

        public virtual void ClearChapterNum()
        {
            m_dataModel.ClearChapterNum();
        }

        public virtual void SetMTrayEventClusteringFlag(bool isMTray)
        {
            m_dataModel.SetMTrayEventClusteringFlag(isMTray);
        }

        /// <summary>
        /// Same wipe pattern; the model returns the playlists produced by the split and reports
        /// problems through error.
        /// </summary>
        public virtual ObservableCollection<PlaylistData> SplitPlayList(PlaylistData source, CreatePlaylistType createType, FileType type, ArrayList fileList, ref SourceAddError error)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.SplitPlayList(source, createType, type, fileList, ref error);
        }

        public virtual ArrayList AddMTreeMediaSource(ArrayList fileList, PlaylistData playlist, bool isFromProject, ref SourceAddError error)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.AddMTreeMediaSource(fileList, playlist, isFromProject, ref error);
        }

        public virtual ArrayList AddVMSMediaSoure(string fileName, PlaylistData playlist, ref SourceAddError error)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);

            m_undoRedo.ClearUndoRedoCmd();

            UpdateState();

            objList.Clear();

            return m_dataModel.AddVMSMediaSoure(fileName, playlist, ref error);
        }

        public virtual bool CheckFileIsVMP(string fileName)
        {
            return m_dataModel.CheckFileIsVMP(fileName);
        }

        /// <summary>
        /// Marks the project changed without clearing or adding undo steps.
        /// </summary>
        public virtual bool SetContentFrom2Dto3D(ArrayList fileList)
        {
            StateManager.GetStateManagerInstance().SetProjectChange(true);
            return m_dataModel.SetContentFrom2Dto3D(fileList);
        }

        public virtual int GetContentTo2DorTo3DList(ArrayList fileList, ArrayList changeList, bool isTo3D)
        {
            return m_dataModel.GetContentTo2DorTo3DList(fileList, changeList, isTo3D);
        }

        public virtual PlaylistData CreateMTreePlaylist()
        {
            return m_dataModel.CreateMTreePlaylist();
        }

        /// <summary>
        /// Clusters the movie playlists and then the picture playlists (two undo steps); returns
        /// the two results in that order.
        /// </summary>
        public virtual ArrayList EventClusteringBDMV(PlaylistData playlist)
        {
            ArrayList results = new ArrayList();
            // The video command is pushed first, so the image command ends up nearer the top and
            // the first Undo reverts the image clustering.
            results.Add(EventClustering(playlist, FileType.VIDEO));
            results.Add(EventClustering(playlist, FileType.IMAGE));
            return results;
        }

        /// <summary>
        /// Operators recorded since the last history wipe; it holds only types that implement
        /// UndoRedoState, which here are RotateOperator and SortOperator.
        /// </summary>
        private Collection<UndoRedoState> objList;//undoredo

        //Update Data
        private void UpdateState()
        {
            // Calls Reset on each recorded operator; for SortOperator this sets its sort type back
            // to OneRotate, and for RotateOperator it does nothing.
            IEnumerator enu = objList.GetEnumerator();
            while (enu.MoveNext())
            {
                UndoRedoState stateItem = (UndoRedoState)enu.Current;
                stateItem.Reset();
            }
        }
    }
    
    #region RotateOperator
    /// <summary>
    /// Undoable picture rotation that needs no snapshot: Do and Undo both call the model's
    /// PictureRotate, once with the applied angle and once with its negation.
    /// </summary>
    public class RotateOperator : IOperator, UndoRedoState
    {
        public RotateOperator()
        {
            m_dataCache = new PlaylistData();
            m_dataCache.Name = "RotateOperator";
        }

        public virtual void Do()
        {
            // Reapplies the original rotation, using the model set through SetContentsModel.
            m_model.PictureRotate(m_picList,m_degree);
        }

        public virtual void Undo()
        {
            // Relies on PreDegree having been set to the opposite of Degree by ContentsEditor.
            m_model.PictureRotate(m_picList, m_preDegree);
        }

        public void SetContentsModel(IContentsModel dataModel)
        {
            m_model = dataModel;
        }

        public ArrayList PicList
        {
            set
            {
                m_picList = value;
            }
        }

        public int Degree
        {
            set
            {
                m_degree = value;
            }
        }

        public int PreDegree
        {
            set
            {
                m_preDegree = value;
            }
        }

        /// <summary>
        /// Stored for the caller's use; Do and Undo do not read it.
        /// </summary>
        public PlaylistData Playlist
        {
            get
            {
                return m_playlist;
            }
            set
            {
                this.m_playlist = value;
            }
        }

        /// <summary>
        /// Has no state to reset, so a history wipe leaves the rotation values intact.
        /// </summary>
        public virtual void Reset()
        {
        }

        private PlaylistData m_playlist = null;
        private ArrayList m_picList = null;
        private int m_degree;
        private int m_preDegree;
        private IContentsModel m_model = null;
        private PlaylistData m_dataCache;
    }
    #endregion//RotateOperator

    #region DirectCmd
    /// <summary>
    /// Generic history entry: it forwards Do and Undo to one IOperator and carries the type tag
    /// that UndoRedo reports after running it.
    /// </summary>
    public class DirectCmd:IUndoRedoCmd
    {
        public DirectCmd()
        {
        }

        public virtual void Do()
        {
            this.m_operator.Do();
        }

        public virtual void Undo()
        {
            m_operator.Undo();
        }

        public void SetOperator(IOperator ope)
        {
            m_operator = ope;
        }


        public virtual UndoRedoType GetCmdType()
        {
            return m_cmdType;
        }

        public UndoRedoType CmdType
        {
            set
            {
                m_cmdType = value;
            }
        }

        public virtual IOperator GetOperator()
        {
            return m_operator;
        }

        private IOperator m_operator=null;
        /// <summary>
        /// Reported as Add unless CmdType is set; ContentsEditor always sets it.
        /// </summary>
        private UndoRedoType m_cmdType = UndoRedoType.Add;
    }
    #endregion//DirectCmd

    #region SortOperator
    /// <summary>
    /// Undoable auto-sort: it snapshots the playlist's item order when Playlist is assigned and
    /// restores that order itself on Undo rather than through the model.
    /// </summary>
    public class SortOperator : IOperator, UndoRedoState
    {

        public SortOperator()
        {
            m_dataCache = new Collection<MediaFileProperty>();
        }

        public virtual void Do()
        {
            // Re-sorts with the stored type; after a Reset that type is OneRotate instead of the
            // type first used.
            m_model.PlaylistContentsAutoSort(m_playlist, m_type);
        }

        public virtual void Undo()
        {
            // Writes straight into the live playlist's ContentsData, so the snapshot order
            // replaces whatever order is there now, and items added since the snapshot are
            // dropped.
            m_playlist.ContentsData.Clear();
            foreach (MediaFileProperty mf in m_dataCache)
            {
                m_playlist.ContentsData.Add(mf);
            }
        }

        public void SetContentsModel(IContentsModel dataModel)
        {
            m_model = dataModel;
        }

        public PlaylistData Playlist
        {
            set
            {
                // The getter returns this metadata copy (type, sort types, name) rather than the
                // live playlist passed in.
                m_playlistCache = new PlaylistData();
                m_playlistCache.Type = value.Type;
                m_playlistCache.SType = value.SType;
                // Reads the field as it is at this moment, which is why PreSortType must be
                // assigned before Playlist.
                m_playlistCache.PreSortType = this.m_preSortType;
                m_playlistCache.Name = value.Name;

                m_playlist = value;

                // Cleared first, so assigning Playlist again replaces the snapshot instead of
                // appending to it.
                m_dataCache.Clear();
                foreach (MediaFileProperty mf in value.ContentsData)
                {
                    m_dataCache.Add(mf);
                }


            }
            get
            {
                return m_playlistCache;
            }
        }

        public SortType SType
        {
            set
            {
                m_type = value;
            }
        }

        public SortType PreSortType
        {
            set
            {
                m_preSortType = value;
            }
        }

        /// <summary>
        /// Called through ContentsEditor.UpdateState when the history is wiped.
        /// </summary>
        public virtual void Reset()
        {
            m_type = SortType.OneRotate;
        }

        private PlaylistData m_playlist;
        private PlaylistData m_playlistCache;
        private Collection<MediaFileProperty> m_dataCache = null;
        private SortType m_type = SortType.OneRotate;
        private IContentsModel m_model = null;
        private SortType m_preSortType;
}
    #endregion//SortOperator

    #region EventClusteringOperator
    /// <summary>
    /// Undoable event clustering: it snapshots every model playlist when the model is attached, Do
    /// clusters again, and Undo hands the snapshot back through SetPlaylistData.
    /// </summary>
    public class EventClusteringOperator : IOperator
    {
        public EventClusteringOperator()
        {
            m_preData = new Collection<PlaylistData>();
        }

        public virtual void Do()
        {
            // Re-clusters the playlist and type given through Data and Type, using the model
            // attached in SetContentsModel.
            m_model.EventClustering(playlist, m_type);
        }

        public virtual void Undo()
        {
            // Restores the full set of playlists saved in SetContentsModel, not only the one that
            // was clustered.
            m_model.SetPlaylistData(m_preData);
        }

        /// <summary>
        /// Also keeps the model's playlists as they are before the clustering, which Undo puts
        /// back.
        /// </summary>
        public void SetContentsModel(IContentsModel dataModel)
        {
            m_model = dataModel;
            // Emptied first so that calling this again keeps only the newest snapshot.
            m_preData.Clear();
            m_model.GetPlaylistData(m_preData);
        }

        public PlaylistData Data
        {
            set
            {
                playlist = value;
            }
        }

        public FileType Type
        {
            set
            {
                m_type = value;
            }
        }

        private IContentsModel m_model;
        private PlaylistData playlist;
        private Collection<PlaylistData> m_preData;
	    private FileType m_type;
    }
    #endregion//EventClusteringOperator
}
