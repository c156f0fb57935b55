/*
 * Keeps one project model for its whole life and routes every load, save and reset through it.
 * Each Read*Project method checks the path, builds a reader for one file format, hands it the UI
 * dispatcher from SetDispatcher and lets it fill the shared model; SaveProject writes the same
 * model out. JudgeProjectType and IfVecFile look at a file's XML root beforehand.
 * ReadCtdProjectVEC exposes its reader while it runs, so that SetReadState can cancel it, and
 * keeps the reader's file list for GetVECData.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Temujin.Model;
using Bravenia.Utility;

#pragma warning disable 108
namespace Bravenia.Logic.ProjectManagement
{
	public class ProjectManager : IProjectManager, IDisposable
	{
		/// <summary>
		/// The model that every read fills and SaveProject writes; it is made in the constructor
		/// and never reassigned here, so references from GetProjectData keep tracking it after
		/// CreateAnotherProject.
		/// </summary>
		private TemujinProjectData m_projectData;
		private bool m_ifVecFile;
		/// <summary>
		/// File list from the last ReadCtdProjectVEC that returned normally; null before the first
		/// one.
		/// </summary>
		private ArrayList m_vecData;
		/// <summary>
		/// Remembered cancel request, copied into each new reader by ReadCtdProjectVEC; it is not
		/// reset after a read, so a cancel stays in force until SetReadState(false).
		/// </summary>
		private bool m_isReadCanceled;
		/// <summary>
		/// Reader of the ReadCtdProjectVEC call in progress, null otherwise, so SetReadState can
		/// reach it.
		/// </summary>
		private CTDvdProjectFileReader m_vecReader;
		/// <summary>
		/// Namespace that JudgeProjectType binds to XML_NAMESPACE_PREFIX for its XPath query.
		/// </summary>
		private const string VCM_NAMESPACE_URI = "http://xmlns.vendor.example/vcm";

		/// <summary>
		/// Root element names of the older project format; IfVecFile and JudgeProjectType accept
		/// either one.
		/// </summary>
		private const string  CLICKTODVDPROJECT = "ClickToDvdProject";
		private const string  CLICKTODVDHDVPROJECT = "ClickToDvdHdvProject";
		private const string  OPERATIONLIST=  "operationList";
		private const string XML_NAMESPACE_URI = "http://xmlns.vendor.example/project";
		/// <summary>
		/// Only an alias inside the XPath query; matching goes by namespace URI, so a file may use
		/// any prefix or a default namespace.
		/// </summary>
		private const string XML_NAMESPACE_PREFIX = "temujin";
		

        /// <summary>
        /// Null until SetDispatcher gets a non-null one; readers receive it as it is, so reads done
        /// before that pass null.
        /// </summary>
        Dispatcher m_uiDispatcher;
		/// <summary>
		/// Initializes the model at once, so the getters and read methods have data to work on from
		/// the start.
		/// </summary>
		public ProjectManager()
		{
            m_uiDispatcher = null;
			m_projectData = new TemujinProjectData();
			m_projectData.InitializeTemujinProjectData(); 
			m_ifVecFile = false;
		}
	
        /// <summary>
        /// A null path is logged and answered with CANT_FIND_FILES without touching the model.
        /// Otherwise the reader fills m_projectData and may add to needConvertedFileList, which is
        /// passed on by ref; its result is cast to PROJECT_ERROR, logged and returned.
        /// </summary>
        public virtual PROJECT_ERROR ReadOnimushaProject(String filePath, ref ArrayList needConvertedFileList)
		{
			if (filePath == null)
			{
				LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadOnimushaProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z", 96,"error","end","");
				return PROJECT_ERROR.CANT_FIND_FILES;
			}
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadOnimushaProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",99,filePath,"start","");
			ProjectFileReader projectRead = new OnimushaProjectFileReader();
			if (projectRead == null)
			{
				return PROJECT_ERROR.PROJECT_ERROR_UNKNOWN;
			}

            projectRead.SetDispatcher(m_uiDispatcher);
			PROJECT_ERROR result = (PROJECT_ERROR)projectRead.ReadProjectFile(m_projectData, filePath, ref needConvertedFileList); 
			
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadOnimushaProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",110,result.ToString(),"end","");
			return result;
		}

        /// <summary>
        /// Same steps as ReadOnimushaProject, but through
        /// TemujinProjectFileReader.ReadTemujinProjectFile; result starts as PROJECT_ERROR_UNKNOWN
        /// and is then replaced by the reader's answer.
        /// </summary>
        public virtual PROJECT_ERROR ReadCtdeProject(String filePath, ref ArrayList needConvertedFileList)
		{
			if (filePath == null)
			{
				LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadCtdeProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",44,"error","end","");
				return PROJECT_ERROR.CANT_FIND_FILES;
			}
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadCtdeProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",47,filePath,"start","");
			TemujinProjectFileReader temujinProjectRead;
			PROJECT_ERROR result = PROJECT_ERROR.PROJECT_ERROR_UNKNOWN;

			temujinProjectRead = new TemujinProjectFileReader();
			if (temujinProjectRead != null)
			{
                temujinProjectRead.SetDispatcher(m_uiDispatcher);
				result = (PROJECT_ERROR)temujinProjectRead.ReadTemujinProjectFile(m_projectData, filePath, ref needConvertedFileList); 
			}
			
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadCtdeProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",60,result.ToString(),"end","");
			return result;
		}

        /// <summary>
        /// Same steps as ReadOnimushaProject, with CTDvdProjectFileReader reading the whole file
        /// into the model; ReadCtdProjectVEC uses the same reader class to add one file's contents
        /// to a playlist instead.
        /// </summary>
        public virtual PROJECT_ERROR ReadCtdProject(String filePath, ref ArrayList needConvertedFileList)
		{
			if (filePath == null)
			{
				LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadCtdProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",69,"error","end","");
				return PROJECT_ERROR.CANT_FIND_FILES;
			}
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadCtdProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",72,filePath,"start","");
			ProjectFileReader projectRead = new CTDvdProjectFileReader();
			if (projectRead == null)
			{
				return PROJECT_ERROR.PROJECT_ERROR_UNKNOWN;
			}

            projectRead.SetDispatcher(m_uiDispatcher);
			PROJECT_ERROR result = (PROJECT_ERROR)projectRead.ReadProjectFile(m_projectData, filePath, ref needConvertedFileList);
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?ReadCtdProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@A$CAP$AAVArrayList@Collections@7@@Z",88,result.ToString(),"end","");
			return result;
		}

		public virtual void CreateAnotherProject()
		{
			String str = "";
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?CreateAnotherProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAMXXZ",33,str,"start",str);
			// Resets the existing model in place rather than making a new one.
			m_projectData.ClearProjectDataAndSetDefault();
			str = "";
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp","?CreateAnotherProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAMXXZ",35,str,"end",str);
		}

        /// <summary>
        /// A new writer is made for each call and disposed in finally on both return and exception.
        /// Errors from writing are not caught, so they reach the caller after disposal. A null path
        /// returns CANT_FIND_FILES before any writer exists.
        /// </summary>
        public virtual PROJECT_ERROR SaveProject(String filePath)
		{
			if (filePath == null)
			{
				LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp", "?SaveProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@@Z", 119, "error", "end", "");
				return PROJECT_ERROR.CANT_FIND_FILES;
			}
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp", "?SaveProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@@Z", 122, filePath, "start", "");
			TemujinProjectFileWriter tempprojWriter = null;
			try
			{
				tempprojWriter = new TemujinProjectFileWriter();
				PROJECT_ERROR result = (PROJECT_ERROR)tempprojWriter.SaveTemujinProjectFile(m_projectData, filePath);
				LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp", "?SaveProject@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM?AW4PROJECT_ERROR@234@P$AAVString@System@@@Z", 125, result.ToString(), "end", "");
				return result;
			}
			finally
			{
                // Null when the writer's constructor threw, in which case there is nothing to
                // dispose.
                if (tempprojWriter != null)
				    ((IDisposable)(tempprojWriter)).Dispose();
			}
		}

        public virtual TemujinProjectData GetProjectData()
		{
			return m_projectData;
		}

        public virtual ContentsModel GetContentsModel()
		{
			return m_projectData.GetContentsModel();
		}

        public virtual DiscModel GetDiscModel()
		{
			return m_projectData.GetDiscModel();
		}

        public virtual bool IsHavingProjectData()
		{
			return m_projectData.IfContainsData();
		}

        /// <summary>
        /// fileTable maps a pre-conversion path (key) to its converted path (value); both must be
        /// strings, or the casts throw. Each resource-tray source whose PreConvertedPath equals a
        /// key under case-sensitive string == is repointed, or removed when the value is null or
        /// empty. Example: with a.mts mapped to a.mp4 and b.mts mapped to an empty string, the
        /// a.mts source gets FileFullPath a.mp4 and its properties reread, the b.mts source is
        /// deleted, and the others are left alone. Returns true unless an exception escapes.
        /// </summary>
        public virtual bool ManageConvertedFile(Hashtable  fileTable)
		{
			MediaFileProperty temp;
            VideoInfo v = null;
			try
			{
				v = new VideoInfo();
				ArrayList deleteSourceList = new ArrayList();
				ContentsModel contentsModel = m_projectData.GetContentsModel();
				Collection<MediaFileProperty> sourceList = new Collection<MediaFileProperty>();
				contentsModel.GetResourceTrayData(sourceList);

				for (int i = 0; i < sourceList.Count; i++)
				{
					temp = sourceList[i];
					// Keys are scanned one by one for every source, and break stops at the first
					// match.
					foreach (String key in fileTable.Keys)
					{
						if (key == temp.PreConvertedPath)
						{
							String filePath = (String) fileTable[key];
							if (string.IsNullOrEmpty(filePath))
							{
								deleteSourceList.Add(temp);
							}
							else
							{
								temp.FileFullPath = filePath;
								MediaFileManager.GetInstance().GetMediaFileProperty(filePath, temp, false);
							}
							break;
						}
					}
				}
				// Removals happen in one call after the scan, and the call is made even when the
				// list is empty.
				contentsModel.DeleteMediaSource(deleteSourceList);
				return true;
			}
			finally
			{
                if (v != null)
				    ((IDisposable)(v)).Dispose();
			}
		}

        /// <summary>
        /// Loads the whole file as XML with no resolver, so nothing outside the file is fetched. A
        /// load failure is logged and returns false; otherwise the answer is stored in m_ifVecFile
        /// and returned.
        /// </summary>
        public virtual bool IfVecFile(String filePath)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			if (filePath == null)
			{
				m_ifVecFile = false;
				return false;
			}
			LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp", "?IfVecFile@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM_NP$AAVString@System@@@Z", 246, filePath, "start", "");
			try 
			{
				doc.Load(filePath);
			}
		    catch(Exception e)
			{
				String exceptionMessage = e.Message; 
				LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp", "?IfVecFile@ProjectManager@ProjectManagement@Logic@Temujin@@$$FU$AAM_NP$AAVString@System@@@Z", 255, "error", exceptionMessage, "");
				return false;
			}

			// An unprefixed XPath name taken from the document matches only a root element of that
			// name in no namespace, so a root that declares a default namespace is not recognized.
			if (doc.SelectSingleNode(CLICKTODVDPROJECT) != null)
			{
				m_ifVecFile = true;
			}
			else
			{
				if (doc.SelectSingleNode(CLICKTODVDHDVPROJECT) != null)
				{
					m_ifVecFile = true;
				}
				else
				{
					m_ifVecFile = false;
				}
			}
			return m_ifVecFile;
		}


        /// <summary>
        /// Classifies the file: FILE_NOT_EXIST when there is no file, FILE_RUINED when it is not
        /// readable XML, CLICKTODVD for a ClickToDvd project, TEMUJIN for a project this program
        /// saved, ONIMUSHA for another vcm project, else OTHER. flag tells, for the older
        /// projects (ONIMUSHA, CLICKTODVD), whether converted files are already listed in the
        /// converted-file table; it is false for the others.
        /// </summary>
        public virtual PROJECT_TYPE JudgeProjectType(String filePath, ref bool flag)
        {
            // Cleared first, so every early return leaves it false.
            flag = false;
            // A null path and a missing file both give FILE_NOT_EXIST before any loading.
            if (filePath == null || !System.IO.File.Exists(filePath))
            {
                return PROJECT_TYPE.FILE_NOT_EXIST;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(filePath);
            }
            catch (Exception e)
            {
                LogWrite.GetLogWrite().Log(".\\ProjectManager.cpp", "JudgeProjectType", 0, "error", e.Message, "");
                return PROJECT_TYPE.FILE_RUINED;
            }
            XmlElement root = doc.DocumentElement;
            PROJECT_TYPE type;
            // Name includes any prefix, so a prefixed root such as p: followed by one of the names
            // matches neither constant.
            if (root.Name == CLICKTODVDPROJECT || root.Name == CLICKTODVDHDVPROJECT)
            {
                type = PROJECT_TYPE.CLICKTODVD;
            }
            else if (root.LocalName == "vcmxml")
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace(XML_NAMESPACE_PREFIX, VCM_NAMESPACE_URI);
                if (doc.SelectSingleNode("/temujin:vcmxml/temujin:applicationDefinition[@type=\"clicktoDiscEditorProjectFile\"]", nsmgr) != null)
                {
                    type = PROJECT_TYPE.TEMUJIN;
                }
                else
                {
                    type = PROJECT_TYPE.ONIMUSHA;
                }
            }
            else
            {
                return PROJECT_TYPE.OTHER;
            }
            // Only CLICKTODVD and ONIMUSHA reach this. The answer comes from MidFileXmlReader,
            // which is not given filePath, and the reader is disposed by using.
            if (type != PROJECT_TYPE.TEMUJIN)
            {
                using (MidFileXmlReader midFileReader = new MidFileXmlReader())
                {
                    flag = midFileReader.GetConvertedFileList();
                }
            }
            return type;
        }

        /// <summary>
        /// JudgeProjectType with the count of converted files of an older project that are listed
        /// but no longer edited. This program keeps no such files between projects (its converted
        /// files are listed in the converted-file table, told by flag), so the count is always 0
        /// and the editor reads the project without first dropping its caches.
        /// </summary>
        public virtual PROJECT_TYPE JudgeProjectType(String filePath, ref bool flag, ref int unEditedConvertedFileCount)
        {
            unEditedConvertedFileCount = 0;
            return JudgeProjectType(filePath, ref flag);
        }

        /// <summary>
        /// The project's files are read into its contents model, which reports each file added to
        /// the progress objects attached to it.
        /// </summary>
        public virtual void AttachProgressObj(Bravenia.Model.ProgressInfo progress)
        {
            // A null progress object is ignored.
            if (progress != null)
            {
                m_projectData.GetContentsModel().AttachProgressObj(progress);
            }
        }

        /// <summary>
        /// Appends an OnlinePlayList for each web album playlist of the project (the playlists of
        /// kind OnlineAlbumPlaylist, with their album and service).
        /// </summary>
        public virtual void GetOnlinePlaylist(ArrayList onlinePlaylists)
        {
            // A null list is a no-op; otherwise matches are appended after whatever the list
            // already holds.
            if (onlinePlaylists == null)
            {
                return;
            }
            Collection<Bravenia.Model.PlaylistData> playlists = new Collection<Bravenia.Model.PlaylistData>();
            m_projectData.GetContentsModel().GetPlaylistData(playlists);
            foreach (Bravenia.Model.PlaylistData playlist in playlists)
            {
                // Null entries and other playlist types are skipped; ServiceType is stored as its
                // int value.
                if (playlist != null && playlist.Type == Bravenia.Model.FileType.OnlineAlbumPlaylist)
                {
                    OnlinePlayList online = new OnlinePlayList();
                    online.PlayListType = playlist.Type;
                    online.Name = playlist.Name;
                    online.ServiceId = playlist.ServiceID;
                    online.AlbumId = playlist.AlbumID;
                    online.ServiceType = (int)playlist.ServiceType;
                    onlinePlaylists.Add(online);
                }
            }
        }

        /// <summary>
        /// Same classification as JudgeProjectType.
        /// </summary>
        public virtual PROJECT_TYPE IfOnimushaFile(String filePath, ref bool flag)
        {
            return JudgeProjectType(filePath, ref flag);
        }

        /// <summary>
        /// true asks the ClickToDvd project being read as material to stop; false lets it go on.
        /// </summary>
        public virtual void SetReadState(bool isCancel)
        {
            // Stored first, so a reader created later starts with this state. The field is copied
            // to a local because the finally in ReadCtdProjectVEC can null it between the check
            // and the call.
            m_isReadCanceled = isCancel;
            CTDvdProjectFileReader reader = m_vecReader;
            if (reader != null)
            {
                reader.SetReadState(isCancel);
            }
        }

        /// <summary>
        /// Adds the files of the ClickToDvd project at filePath to the open project, into
        /// playlistData, leaving the rest of the project as it is. Missing files are added to
        /// needConvertedFileList; GetVECData then hands out the files read with their scenes.
        /// </summary>
        public virtual PROJECT_ERROR ReadCtdProjectVEC(String filePath, PlaylistData playlistData, ref ArrayList needConvertedFileList)
        {
            // A null path returns CANT_FIND_FILES without logging and leaves m_vecData as it was.
            if (filePath == null)
            {
                return PROJECT_ERROR.CANT_FIND_FILES;
            }
            CTDvdProjectFileReader reader = new CTDvdProjectFileReader();
            try
            {
                reader.SetDispatcher(m_uiDispatcher);
                // A cancel requested before this call reaches the new reader.
                reader.SetReadState(m_isReadCanceled);
                m_vecReader = reader;
                PROJECT_ERROR result = (PROJECT_ERROR)reader.ReadVECFile(m_projectData.GetContentsModel(), playlistData, filePath, ref needConvertedFileList);
                // Only reached when ReadVECFile returns, so an exception keeps the previous file
                // list.
                m_vecData = reader.GetVECData();
                return result;
            }
            finally
            {
                // Cleared before disposal on every exit, so SetReadState stops forwarding to this
                // reader.
                m_vecReader = null;
                reader.Dispose();
            }
        }

        /// <summary>
        /// The files (MediaFileProperty) read by the last ReadCtdProjectVEC; null before any.
        /// </summary>
        public virtual ArrayList GetVECData()
        {
            return m_vecData;
        }

        /**
        * Set the Dispatcher of  main UI thread
        * return false:  param is null, failure
        */
        public virtual bool SetDispatcher(Dispatcher uiDispatcher)
        {
            // A null dispatcher is refused, and the previous one is kept.
            if (uiDispatcher != null)
            {
                m_uiDispatcher = uiDispatcher;
                return true;
            }
            return false;
        }

        protected virtual void Dispose(bool bDisposing)
        {
            // Managed state is released only when called from Dispose(); the project data is the
            // one resource released here.
            if (bDisposing)
            {
                if (m_projectData != null)
                {
                    ((IDisposable)(m_projectData)).Dispose();
                }
            }

        }
        public void Dispose()
        {
            Dispose(true);
            // Finalization is skipped because disposal has already run.
            GC.SuppressFinalize(this);
        }

	}


}
#pragma warning restore 108
