using System.Linq;


namespace Bravenia
{
    //弹出对话框时的菜单设置
    public enum ListItem
    {
        FirstItem,
        SecondItem,
    }
}

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Values are explicit, so they can be compared or stored as integers.
    /// </summary>
    public enum ContentEditPlayListType
    {
        VideoType = 0,
        PictureType = 1,
        TrayType = 2,
        BDJType = 3,
        OnlineAlbumType = 4,
        UnknownType = 5,
        VideoPlayListType = VideoType,
        VideoPlaylistType = VideoType,
    }

    /// <summary>
    /// The analysis pages take single-bit values (8, 16, 32, 64), so they can be combined as flags.
    /// All is -1, which has every bit set.
    /// </summary>
    public enum DisplayPage
    {
        GroupInfoAnalysis = 8,
        AnimationAnalysis = 16,
        StillPictureAnalysis = 32,
        MusicAnalysis = 64,
        All = -1,
    }

    public enum AddedFileSource
    {
        PMB = 0,
        Explorer = 1,//资源管理器
        Unknown = 2,
        FilesFoldersAndPMB = PMB,
    }
    /// <summary>
    /// Classifies a folder by whether it holds media files, subfolders, or both.
    /// </summary>
    public enum FolderState
    {
        NoMediaFile = 0,  //no media files in folder.  
        JustExistMultiFolder = 1,  //just exist n folders..may exist many media files in each folder . 
        JustExistMediaFile = 2,  //just exist n media files..no folder in this folder.  
        JustExistOneFolder = 3,
        ExistMediaFileAndOneFolder = 4,  //exist n media files and 1 folder.  
        ExistMediaFileAndMultiFolder = 5, //exist n media files and n folders. may exist media files in n folders
        UnKnown = 6,
        HiddenFolder = 7,
    }

    internal enum DriverDiscInfo
    {
        Unknown = 0,
        InitializeDetectorSucceed = 1,
        InitializeDetectorFailed = 2,
        DiscIsNotSuitable = 3,
        DiscIsSuitable = 4,
        Error = 5,
        GetDriverName = 6,
        UpdateDriverName = 7,
        NoDriver = 8,
        DiscInsert = 9,
    }

    /// <summary>
    /// Values start at 1, not 0.
    /// </summary>
    public enum DragAndDropStatus
    {
        statStart = 1,
        statContent = 2,
        statFolder = 3,
        statManyStepFolder = 4,//folder multi
        statManyFolders = 5,
        statErrorContentAndFolder = 6,//content folder multi
        statFolderAndContentsOfOneFolder = 7,
        statDragDropError = 8,
        statDragDropPMBFileOrFolder = 9,
    }

    /// <summary>
    /// ResultUnknown is 0, so a default-initialised value reads as unknown.
    /// </summary>
    public enum CheckResult
    {
        ResultUnknown = 0,
        ResultOK =  1,
        ResultCancel = 2,
    }

    #region drag&drop content from pmb.
    /// <summary>
    /// Says what kind of object a drag carried, a folder or a file, or that it could not be read as
    /// either.
    /// </summary>
    public enum DragAndDropEventType
    {
        DragEventArgs_Folder = 1,
        DragEventArgs_File = 2,
        objectIsDragAndDropErro = 3,
    }
    #endregion
    public delegate void DropDragPMBFileDelegate(System.Collections.ArrayList pmbFileArraylist, string filename, TemujinBaseUI mainbaseui);

    #region HDMVEdit Watch

    /// <summary>
    /// 存储Folder 相关信息，
    /// </summary>
    public struct FolderInFormation
    {
        public string FolderName;
        public FolderState StateOfFolder;
        public System.Collections.ArrayList ParentFileList;
        public System.Collections.ArrayList ParentVideoFileList;
        public System.Collections.ArrayList ParentPictureFileList;
        public System.Collections.ArrayList ChildFileList;
        public System.Collections.ArrayList ChildVideoFileList;
        public System.Collections.ArrayList ChildPictureFileList;
    }
    #endregion
}
