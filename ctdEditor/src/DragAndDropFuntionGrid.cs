/*
 * Lets a grid accept dropped items, sort them, and hand the result to a shared drag and drop
 * manager. A drop that carries ContentInfoXML data is passed on whole and marked as coming from
 * PMB. Otherwise, each dropped path is classified in turn: an existing file counts as content, and
 * any other path counts as a folder. A small state machine then decides whether the drop is one
 * folder, many folders, content files or an invalid mix. The collected paths go into two lists
 * exposed as properties. The manager then receives either the status alone or, when paths were
 * collected, the grid itself. SetMainUIobject must be called before the first drop.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;

namespace Bravenia.UI.Base
{
    public class DragAndDropFuntionGrid : Grid
    {
        #region Valiable
        /// <summary>
        /// Status and event type carry over from one dropped path to the next within a single drop;
        /// InitDragDropStatus resets the status and both lists at the start of each drop.
        /// </summary>
        DragAndDropStatus m_CurrentDragDropSataus = DragAndDropStatus.statStart;
        DragAndDropEventType m_CurrentDragDropEvent = DragAndDropEventType.objectIsDragAndDropErro;
        TemujinBaseUI m_MainUIobject;
        /// <summary>
        /// Under the state machine, at most one of the folder and file lists is non-empty after a
        /// drop.
        /// </summary>
        ArrayList _existsFolder = new ArrayList();

        ArrayList m_ExistsFilePath = new ArrayList();

        ArrayList m_addContentTypeArray = new ArrayList();
        #endregion

        #region Const
        private const string AddContentType_JPG = ".JPG";
        private const string AddContentType_JPEG = ".JPEG";
        private const string AddContentType_TIF = ".TIF";
        private const string AddContentType_TIFF = ".TIFF";
        private const string AddContentType_GIF = ".GIF";
        private const string AddContentType_PNG = ".PNG";
        private const string AddContentType_BMP = ".BMP";
        private const string AddContentType_JPS = ".JPS";
        private const string AddContentType_MPG = ".MPG";
        private const string AddContentType_MPEG = ".MPEG";
        private const string AddContentType_MMV = ".MMV";
        private const string AddContentType_M2T = ".M2T";
        private const string AddContentType_M2TS = ".M2TS";
        private const string AddContentType_MP4 = ".MP4";
        private const string AddContentType_AVI = ".AVI";
        private const string AddContentType_WMV = ".WMV";
        private const string AddContentType_DVRMS = ".DVR-MS";
        private const string CFSTR_CONTENTINFOXML = "ContentInfoXML";
        #endregion
        #region DragAndDrop Process Entrance.
        public DragAndDropFuntionGrid()
        {
            // Register event handler.
            this.Drop += new DragEventHandler(DragAndDropFuntionPage_Drop);

           // Create DragAndDrop AddContentType
            m_addContentTypeArray.Add(AddContentType_JPG);
            m_addContentTypeArray.Add(AddContentType_JPEG);
            m_addContentTypeArray.Add(AddContentType_TIF);
            m_addContentTypeArray.Add(AddContentType_TIFF);
            m_addContentTypeArray.Add(AddContentType_PNG);
            m_addContentTypeArray.Add(AddContentType_BMP);
            m_addContentTypeArray.Add(AddContentType_MPG);
            m_addContentTypeArray.Add(AddContentType_MPEG);
            m_addContentTypeArray.Add(AddContentType_MMV);
            m_addContentTypeArray.Add(AddContentType_M2T);
            m_addContentTypeArray.Add(AddContentType_M2TS);
            m_addContentTypeArray.Add(AddContentType_MP4);
            m_addContentTypeArray.Add(AddContentType_AVI);
            m_addContentTypeArray.Add(AddContentType_WMV);
        }

        private void DragAndDropFuntionPage_Drop(object sender, DragEventArgs e)
        {
            ProcessDragAndDropEvent(e);
        }

        // Init 'm_DragDropStatus'.
      
        private void InitDragDropStatus()
        {
            // m_CurrentDragDropEvent is not reset here because each dropped path overwrites it
            // before it is read.
            m_CurrentDragDropSataus = DragAndDropStatus.statStart;
          
            if (_existsFolder != null)
            {
                _existsFolder.Clear();
            }

            if (m_ExistsFilePath != null)
            {
                m_ExistsFilePath.Clear();
            }
        }

        // Confirm DragAndDrop Event.
        private void ProcessDragAndDropEvent(DragEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            InitDragDropStatus();
          
            // Checked before FileDrop, so a drop carrying both formats is handled as PMB. The
            // DragEventArgs travel as the routed args' source. Both lists were just emptied, so
            // OnDiscPreviewDropDragEvent also runs the status-only analysis after the PMB handler.
            if (args.Data.GetDataPresent(CFSTR_CONTENTINFOXML, true) == true)
            {
                // Precondition: SetMainUIobject must have been called, or setting FileSource
                // throws.
                m_MainUIobject.FileSource = AddedFileSource.PMB;
                m_CurrentDragDropSataus = DragAndDropStatus.statDragDropPMBFileOrFolder;

                // Call DragAndDrop Event manager
                RoutedEventArgs eventArgs = new RoutedEventArgs(m_DragDropEvent, args);
                OnDiscPreviewDropDragEvent(this, eventArgs);
                return;
            }

            // A drop with neither format ends here without notifying the manager.
            if (args.Data.GetDataPresent(DataFormats.FileDrop, true) == false)
            {
                return;
            }

            m_MainUIobject.FileSource = AddedFileSource.Explorer;

            // Get FileOrFolderName
            string[] fileUrl = args.Data.GetData(DataFormats.FileDrop, true) as string[];
            // Example: dropping folder A then folder B gives statFolder with [A], then
            // statManyFolders with [A, B]. Dropping file F then folder A gives statContent with
            // [F], then statErrorContentAndFolder, which clears both lists and stops the loop.
            for (int i = 0; i < fileUrl.Length; i++)
            {
                m_CurrentDragDropEvent = GetDragAndDropofObjectType(fileUrl[i]);
                // A path that fails classification is skipped and leaves the status unchanged.
                if (m_CurrentDragDropEvent != DragAndDropEventType.objectIsDragAndDropErro)
                {
                    m_CurrentDragDropSataus = GetDragAndDropEventStatus();
                    if (m_CurrentDragDropSataus == DragAndDropStatus.statContent ||
                        m_CurrentDragDropSataus == DragAndDropStatus.statFolder)
                    {
                        ProcessDragAndDropEventStatus(fileUrl[i]);
                    }
                    else if (m_CurrentDragDropSataus == DragAndDropStatus.statManyFolders)
                    {
                        ProcessDragAndDropEventStatus(fileUrl[i]);
                    }
                    else if (m_CurrentDragDropSataus == DragAndDropStatus.statErrorContentAndFolder)
                    {
                        // For the mixed case the path is not needed; both lists are cleared and no
                        // further paths are read.
                        ProcessDragAndDropEventStatus(string.Empty);
                        break;
                    }
                    else
                    {
                        // Any other status, such as statStart returned for an unlisted transition,
                        // also stops the loop.
                        break;
                    }
                }
            }
            // Sent once per file drop even when nothing was collected. For example, a drop whose
            // every path fails classification reports statStart with empty lists.
            RaiseDragDropEvent();
        }

        /// <summary>
        /// Content and Folder add only non-empty paths and clear the other list. Being virtual, a
        /// derived grid can change how paths are recorded.
        /// </summary>
        protected virtual void ProcessDragAndDropEventStatus(string filePath)
        {
            switch (m_CurrentDragDropSataus)
            {
                case DragAndDropStatus.statContent:
                    if (string.IsNullOrEmpty(filePath) == false)
                    {
                        m_ExistsFilePath.Add(filePath);
                        if (_existsFolder != null)
                        {
                            _existsFolder.Clear();
                        }
                    }   
                    break;
                case DragAndDropStatus.statFolder:
                    if (string.IsNullOrEmpty(filePath) == false)
                    {
                        _existsFolder.Add(filePath);
                        if (m_ExistsFilePath != null)
                        {
                            m_ExistsFilePath.Clear();
                        }
                    }
                    break;
                case DragAndDropStatus.statManyFolders:
                     // Unlike the single-folder case, this adds the path without checking it for
                     // empty.
                     _existsFolder.Add(filePath);
                     if (m_ExistsFilePath != null)
                     {
                         m_ExistsFilePath.Clear();
                     }
                    break;
                case DragAndDropStatus.statErrorContentAndFolder:
                    if (_existsFolder != null)
                    {
                        _existsFolder.Clear();
                    }
                    if (m_ExistsFilePath != null)
                    {
                        m_ExistsFilePath.Clear();
                    }
                    break;
                default:
                    break;
            }
        }

        private DragAndDropStatus GetDragAndDropEventStatus()
        {
            // Any combination not listed below returns statStart, which makes the caller stop
            // reading further paths.
            DragAndDropStatus DragDropStatus = DragAndDropStatus.statStart;
            switch (m_CurrentDragDropEvent)
            {
                case DragAndDropEventType.DragEventArgs_Folder:
                    if (DragAndDropStatus.statStart == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statFolder;
                    }
                    else if (DragAndDropStatus.statFolder == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statManyFolders;
                    }
                    else if (DragAndDropStatus.statManyFolders == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statManyFolders;
                    }
                    else if (DragAndDropStatus.statContent == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statErrorContentAndFolder;
                    }
                    break;
                case DragAndDropEventType.DragEventArgs_File:
                    // statDragDropError is accepted as a starting point for content, just like
                    // statStart.
                    if (DragAndDropStatus.statStart == m_CurrentDragDropSataus || DragAndDropStatus.statDragDropError == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statContent;
                    }
                    else if (DragAndDropStatus.statContent == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statContent;
                    }
                    else if (DragAndDropStatus.statFolder == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statErrorContentAndFolder;
                    }
                    else if (DragAndDropStatus.statManyFolders == m_CurrentDragDropSataus)
                    {
                        DragDropStatus = DragAndDropStatus.statErrorContentAndFolder;
                    }
                    break;
                default:
                    break;
            }
            return DragDropStatus;
        }

        // Confirm DragAndDropObject is File or Folder.
        private DragAndDropEventType GetDragAndDropofObjectType(string FileNamePath)
        {
            // Any path that is not an existing file, including one that does not exist at all, is
            // reported as a folder. Only an exception from FileInfo, as for a malformed path,
            // gives an error.
            try
            {
                FileInfo MainFile = new FileInfo(FileNamePath);
                if (MainFile.Exists)
                {
                    // CheckDragDropFileType tests the file's existence again and gives false if
                    // FileInfo throws.
                    if (CheckDragDropFileType(FileNamePath))
                    {
                        return DragAndDropEventType.DragEventArgs_File;
                    }
                    else
                    {
                        return DragAndDropEventType.objectIsDragAndDropErro;
                    }
                }
                else
                {
                    return DragAndDropEventType.DragEventArgs_Folder;
                }
            }
            catch (Exception)
            {
                return DragAndDropEventType.objectIsDragAndDropErro;
            }
        }

        private bool CheckDragDropFileType(string filePath)
        {
            bool checkRes = false;
            try
            {
                FileInfo FileObject = new FileInfo(filePath);
                if (FileObject.Exists)
                {
                    checkRes = true;
                }
                else
                {
                    checkRes = false;
                }
            }
            catch (Exception)
            {
                checkRes = false;
            }

            return checkRes;
        }
       
        #region Raise DragDrop Event
        /// <summary>
        /// The final status is carried as the routed args' source, and the args go straight to
        /// OnDiscPreviewDropDragEvent.
        /// </summary>
        private void RaiseDragDropEvent()
        {
            // Call DragAndDrop Event manager
            RoutedEventArgs eventArgs = new RoutedEventArgs(m_DragDropEvent, m_CurrentDragDropSataus);
            OnDiscPreviewDropDragEvent(this, eventArgs);
        }
        #endregion

        #region DragAndDrop Action
        private void OnDiscPreviewDropDragEvent(object sender, RoutedEventArgs e)
        {
            DragAndDropFuntionGrid objFuntionGrid = sender as DragAndDropFuntionGrid;
            // Both callers pass this grid as sender, so the check passes for them; any other
            // sender is ignored.
            if (objFuntionGrid.Equals(this) == false)
            {
                return;
            }

            // The PMB handler gets the original DragEventArgs taken back out of the routed args.
            if (m_CurrentDragDropSataus == DragAndDropStatus.statDragDropPMBFileOrFolder)
            {
                DragEventArgs args = e.OriginalSource as DragEventArgs;
                DragDropEventManager.DragDropEventManagerObject.DropDragPMBEvent(args, m_MainUIobject);
            }

            // No file or folder was collected: analyse by the drag and drop status only.
            if (_existsFolder.Count == 0 && m_ExistsFilePath.Count == 0)
            {
                // An empty-list case still reports the status, for example
                // statErrorContentAndFolder after a mixed drop, statStart after a drop whose paths
                // all failed classification, or the PMB status.
                DragDropEventManager.DragDropEventManagerObject.AnalyseDragDropEvent(m_CurrentDragDropSataus, m_MainUIobject);
            }
            else
            {
                // The grid itself is passed, and its ExistsFolder, ExistsFilePath and FolderName
                // properties expose the collected paths.
                DragDropEventManager.DragDropEventManagerObject.AnalyseDragDropEvent(this, m_MainUIobject);
            }
        }
        #endregion
        #endregion

        #region Valiable by Properties
        /// <summary>
        /// Returns the live list, not a copy, and it is cleared at the start of the next drop.
        /// </summary>
        public ArrayList ExistsFolder
        {
            get { 
                return _existsFolder; 
            }
        }
        public string  FolderName
        {
            get { 
                // Gives the first collected folder, or an empty string when no folder was
                // collected.
                if(_existsFolder.Count>0)
                    return _existsFolder[0] as string; 
                else
                    return string.Empty;
            }
        }
        public ArrayList ExistsFilePath
        {
            get { return m_ExistsFilePath; }
        }
        #endregion

        #region Event Valiable.
        /// <summary>
        /// Registered with Direct routing. Here it only labels the args handed to
        /// OnDiscPreviewDropDragEvent by a direct call; the args are not raised through the element
        /// tree.
        /// </summary>
        private static readonly RoutedEvent m_DragDropEvent = EventManager.RegisterRoutedEvent("DiscPreviewDropDragEvent",
                       RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(DragAndDropFuntionGrid));
        #endregion
        #region Public Action
        public void SetMainUIobject(TemujinBaseUI temujinbase)
        {
            // Supplies the main UI whose FileSource each drop sets and which is passed to the
            // manager.
            m_MainUIobject = temujinbase;
        }
        #endregion
    }
}
