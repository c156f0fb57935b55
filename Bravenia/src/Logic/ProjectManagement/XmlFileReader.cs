/*
 * Reads the application's XML project files into model objects in two ways. Three methods load a
 * whole file into one shared XmlDocument and walk fixed node paths: media chapter data goes into a
 * MediaFileProperty, the import file list into an ArrayList, and an import error type into a ref
 * string. Each load replaces whatever the previous call left in that document. ReadXmlFile instead
 * streams a preview file with an XmlTextReader and hands each element, by name, to one of the
 * Get*Data helpers, which build ContentTray, PlayListData and MenuFolder trees. Those helpers rely
 * on ReadXmlFile passing in the current parent objects and clearing them at end tags.
 * ReadPreviewXMLFile reads a detail file and a definition file this way and merges their folder
 * lists, while a counter kept in the instance numbers PlayList folders that carry no matchingId.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using Bravenia.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// Holds one XmlDocument for the DOM-based readers and one counter for generated match ids.
	/// Both live as long as the instance, so one reader used for several files keeps counting down
	/// across them. Dispose releases the document only if its type is disposable.
	/// </summary>
	public class XmlFileReader : IDisposable
	{
		/// <summary>
		/// Next match id handed to a PlayList MenuFolder that has no matchingId attribute. It
		/// starts at -1 and drops by one for each such folder, so generated ids run -1, -2, -3 and
		/// stay negative. ReadXmlFile never resets it, so numbering continues across files read by
		/// the same instance.
		/// </summary>
		protected Int32 m_matchid;
		/// <summary>
		/// Creates the shared document once; GetMediaFileInfo, GetFileList and GetErrorMessage all
		/// Load into this same object.
		/// </summary>
		public XmlFileReader()
		{
			m_readerDocument = null;
			m_readerDocument = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities that a file refers
			// to, so parsing depends only on the file's own text.
			m_readerDocument.XmlResolver = null;
			// Seed for the generated match ids; GetMenuFolderNodesData takes and lowers it.
			m_matchid = -1;
		}

//--------------------------------------------------------------
// Information of media file is read with a file of xml.
//  (in)   mediaPropertyObject :Property object of the media file which becomes the retrieval place.
//  (in)   filepath            :File path of media material information(Access file).
//  (ret)  true                :Succeeded
//         false               :Failure
//--------------------------------------------------------------

		public bool GetMediaFileInfo(MediaFileProperty mediaFileProperty, String filePath)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 32, "", "start", "");
			// Both arguments are required. On this and every other false return, nothing in
			// mediaFileProperty has been written yet.
			if (mediaFileProperty == null || filePath == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 36, "false", "end", "");
				return false;//The argument is not appointed.
			}
			try
			{
				// Load parses the whole file into the shared document and replaces whatever an
				// earlier call loaded. A missing file or malformed XML throws, and the exception
				// is turned into a logged false.
				m_readerDocument.Load(filePath);
			}
			catch (Exception e)
			{
				string msg = e.Message;
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 47, "false", msg, "");
				return false;
			}
			XmlElement root = m_readerDocument.DocumentElement;
			if (root == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 54, "false", "end", "");
				return false;
			}
			// The media data sits two levels under the root: the root's first child, then that
			// child's first child, whose children are the chapters. For <r><a><m
			// sourcePath="x"><c/></m></a></r> the node used is m.
			XmlNode nodeMainTmp = root.FirstChild;
			if (nodeMainTmp == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 60, "false", "end", "");
				return false;
			}
			// Each FirstChild step is checked for null, so a file missing either level returns
			// false before any field of mediaFileProperty is set.
			nodeMainTmp = nodeMainTmp.FirstChild;
			if (nodeMainTmp == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 67, "false", "end", "");
				return false;
			}

			Bravenia.Model.Chapter chap;
			// Chapters are gathered here first and handed over in a single AddChapter call after
			// the loop.
			Collection<Bravenia.Model.Chapter> chapList = new Collection<Bravenia.Model.Chapter>();

			// The container's sourcePath becomes the media file's full path; it is set before any
			// chapter is read.
			mediaFileProperty.FileFullPath = nodeMainTmp.Attributes["sourcePath"].Value;
			// Every child element is treated as a chapter; comments and other non-element nodes are skipped.
			// inPoint and outPoint are optional and keep Chapter's defaults when missing.
			for (int node = 0; node < nodeMainTmp.ChildNodes.Count; node++)
			{
				if (nodeMainTmp.ChildNodes[node].NodeType != XmlNodeType.Element)
				{
					continue;
				}
				chap = new Bravenia.Model.Chapter();

				XmlAttribute start = nodeMainTmp.ChildNodes[node].Attributes["inPoint"];
				if (start != null)
				{
					// Convert.ToInt64 parses the attribute text. A non-numeric value throws
					// FormatException, which is outside the try block and so leaves this method.
					// Example: inPoint="1200" gives StartPosition 1200.
					chap.StartPosition = Convert.ToInt64(start.Value);
				}

				XmlAttribute end = nodeMainTmp.ChildNodes[node].Attributes["outPoint"];
				if (end != null)
				{
					chap.EndPosition = Convert.ToInt64(end.Value);
				}


				XmlAttribute st1 = nodeMainTmp.ChildNodes[node].Attributes["state"];
				// Only the exact text "1" sets CutState; "0", "true" or any other value gives
				// false.
				chap.CutState = (st1.Value == "1") ? true : false;

				// chapList keeps document order, which is the order AddChapter receives.
				chapList.Add(chap);
			}

			//Information is given Information(file property), the chapter information.
			mediaFileProperty.AddChapter(chapList);
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMediaFileInfo@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@P$AAVString@System@@@Z", 94, "true", "end", "");
			return true;
		}

//--------------------------------------------------------------
// Get information of the material file out of a file to import
//  (in)  FilePath The file path of Import file.
//  (ret) Collection of IFileArray
//--------------------------------------------------------------

		public System.Collections.ArrayList GetFileList(String filePath)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetFileList@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 100, "", "start", "");
			// A null path gives null rather than an empty list, so callers must test the result
			// for null.
			if (filePath == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetFileList@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 103, "false", "end", "");
				return null;//The argument is not appointed.
			}
			System.Collections.ArrayList newFileList;
			try
			{
				// This uses the same shared document as GetMediaFileInfo, so this load replaces
				// its contents.
				m_readerDocument.Load(filePath);
			}
			catch (Exception e)
			{
				string msg = e.Message;
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetFileList@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 113, "false", msg, "");
				return null;
			}
			XmlElement root = m_readerDocument.DocumentElement;
			if (root == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetFileList@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 120, "false", "end", "");
				return null;
			}
			// SelectSingleNode with a plain name finds the first child element of the root called
			// contents. Without one, the file is treated as unreadable and null comes back.
			XmlNode nodeContents = root.SelectSingleNode("contents");
			if (nodeContents == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetFileList@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 126, "false", "end", "");
				return null;
			}

			//Getting into the List of the return value.
			newFileList = new System.Collections.ArrayList();
			Bravenia.Model.ImportedFileInfo infoArray;
			// fileGroup gathers one ImportedFileInfo per child of contents and becomes the first
			// item of the result; any later items are playlists.
			System.Collections.ArrayList fileGroup = new System.Collections.ArrayList();
			XmlNode nodeContent;
			// Every child node of contents is read and is expected to carry sourcePath, since
			// Attributes["sourcePath"].Value is taken directly.
			for (int i = 0; i < nodeContents.ChildNodes.Count; i++)
			{
				//Source.
				nodeContent = nodeContents.ChildNodes[i];
				if (nodeContent != null)
				{
					infoArray = new Bravenia.Model.ImportedFileInfo();
					// The entry gets its path first; GroupGuid is filled in below only when found.
					infoArray.FilePath = nodeContent.Attributes["sourcePath"].Value;
					
					//Group Guid.
					XmlNode nodeMetaData = nodeContent.FirstChild;
					// groupGuid is taken from the content's first child if that child has it,
					// otherwise from that child's own first child. If neither node exists,
					// GroupGuid keeps its default.
					if (nodeMetaData != null)
					{
						if (nodeMetaData.Attributes["groupGuid"] == null)
						{
							XmlNode nodeGroupGuid = nodeMetaData.FirstChild;
							if (nodeGroupGuid != null)
							{
								infoArray.GroupGuid = nodeGroupGuid.Attributes["groupGuid"].Value;
							}
						}
						else
						{
							infoArray.GroupGuid = nodeMetaData.Attributes["groupGuid"].Value;
						}
					}
					
					fileGroup.Add(infoArray);
				}
			}
			// The file group is added even when contents has no children, so a non-null result
			// always holds an ArrayList at index 0.
			newFileList.Add(fileGroup);
			
			// Only siblings after contents are scanned, in document order. A sceneList placed
			// before contents is not seen, and siblings with other names are passed over.
			XmlNode nextNode = nodeContents.NextSibling;
			while(nextNode != null)
			{
				if(nextNode.Name == "sceneList")
				{
					//Playlist data.
					Bravenia.Model.ImportedFileInfo playListInfo = new Bravenia.Model.ImportedFileInfo();
					System.Collections.ArrayList playListFileGroup = new System.Collections.ArrayList();

					//Playlist type.
					String playlistType = nextNode.Attributes["type"].Value;
					// The string comparisons are ordinal and case-sensitive. Only movie, image and
					// movieAndImage map to a specific FileType; any other text, such as "Movie",
					// becomes FileType.Unknown.
					if (playlistType == "movie")
					{
						playListInfo.Type = FileType.Movie;
					}
					else if (playlistType == "image")
					{
						playListInfo.Type = FileType.Image;
					}
					else if (playlistType == "movieAndImage")
					{
						playListInfo.Type = FileType.MovieAndImage;
					}
					else
					{
                        playListInfo.Type = FileType.Unknown;
					}

					//Playlist name.
					playListInfo.PlaylistName = nextNode.Attributes["name"].Value;
										
					//File.
					XmlNode nodeContent2;
					// Each child of the sceneList contributes its sourcePath string, not an
					// ImportedFileInfo, so Files holds plain paths in document order.
					for (int i = 0; i < nextNode.ChildNodes.Count; i++)
					{
						nodeContent2 = nextNode.ChildNodes[i];
						if (nodeContent2 != null)
						{
							String filename = nodeContent2.Attributes["sourcePath"].Value;
							playListFileGroup.Add(filename);
						}
					}

					playListInfo.Files = playListFileGroup;
					// Example: contents with two files followed by one sceneList gives a two-item
					// result: an ArrayList of two ImportedFileInfo, then the playlist's
					// ImportedFileInfo.
					newFileList.Add(playListInfo);
				}
				nextNode = nextNode.NextSibling;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetFileList@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 219, "true", "end", "");
			return newFileList;
		}

//--------------------------------------------------------------
// Getting a error message from the file list
//  (in)   FilePath  File path of Import file
//  (out)  ErrorType The type of error message
//  (ret)  true      Succeeded
//         false     Failure
//Examples When it imports.cmp, the false correction of relative data is carried out.
//--------------------------------------------------------------

		public bool GetErrorMessage(String filePath, ref String errorType)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetErrorMessage@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVString@System@@A$CAP$AAV56@@Z", 225, "", "start", "");
			// This false, like every false return below, leaves errorType with the caller's value.
			if (filePath == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetErrorMessage@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVString@System@@A$CAP$AAV56@@Z", 228, "false", "end", "");
				return false; //The argument is not appointed.
			}

			try
			{
				m_readerDocument.Load(filePath);
			}
			catch (Exception e)
			{
				string msg = e.Message;
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetErrorMessage@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVString@System@@A$CAP$AAV56@@Z", 238, "false", msg, "");
				return false;
			}
			XmlElement root = m_readerDocument.DocumentElement;
			if (root == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetErrorMessage@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVString@System@@A$CAP$AAV56@@Z", 244, "false", "end", "");
				return false;
			}
			// importError must be a direct child of the root; if it is absent, the method returns
			// false.
			XmlNode nodeError = root.SelectSingleNode("importError");
			if (nodeError == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetErrorMessage@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVString@System@@A$CAP$AAV56@@Z", 250, "false", "end", "");
				return false;
			}
			// The error type is read from the first child of importError, not from importError
			// itself.
			nodeError = nodeError.FirstChild;

			System.Xml.XmlAttribute attr;
			attr = nodeError.Attributes["errorType"];
			// If that child has no errorType attribute, the method still returns true and
			// errorType keeps the caller's value, so a caller wanting a default must set it before
			// calling.
			if(attr != null)
			{
				errorType = attr.Value;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetErrorMessage@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAM_NP$AAVString@System@@A$CAP$AAV56@@Z", 261, "true", "end", "");
			return true;
		}

//-------------------------------------------------------------
// Acquisition of preview data information
//  (in)  detailPath     preview detail file path
//  (in)  definitionPath preview define file path
//  (ret) PreviewData Preview data
//        null            failure
//-------------------------------------------------------------

		public Bravenia.Utility.PreviewDefinition ReadPreviewXMLFile(String detailPath, String definitionPath)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadPreviewXMLFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@0@Z", 267, "", "start", "");
			// Both paths are required. Any failure below returns null; no partial result is ever
			// returned.
			if (detailPath == null || definitionPath == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadPreviewXMLFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@0@Z", 270, "nullptr", "end", "");
				return null;//The argument is not appointed.
			}
			// Each file is parsed separately by ReadXmlFile into its own PreviewDefinition. The
			// detail object is the one returned, with the definition's folders added to it.
			Bravenia.Utility.PreviewDefinition previewDetail = ReadXmlFile(detailPath);
			if (previewDetail == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadPreviewXMLFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@0@Z", 280, "nullptr", "end", "");
				return null;
			}
				
			Bravenia.Utility.PreviewDefinition previewDefinition = ReadXmlFile(definitionPath);
			if(previewDefinition == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadPreviewXMLFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@0@Z", 286, "nullptr", "end", "");
				return null;
			}

			//Combining the Define object and Menu Folder to the List of the Detail object.
			if(previewDefinition.menuFolderList != null && previewDetail.menuFolderList != null)
			{
				// The definition's top-level folders are appended after the detail's own, in
				// order, and its contentTray and playListData are dropped. Example: detail folders
				// [A] and definition folders [B, C] give [A, B, C].
				for (int i = 0; i < previewDefinition.menuFolderList.Count; i++)
				{
					previewDetail.menuFolderList.Add(previewDefinition.menuFolderList[i]);
				}
			}
			else 
			{
				// A file with no MenuFolder element leaves menuFolderList null in its result, so
				// either file lacking folders makes the whole call return null.
				previewDetail = null;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadPreviewXMLFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@0@Z", 303, "nullptr", "end", "");
			return previewDetail;
		}

//---------------------------------------------
// Function that reads ContentTray node data
//  (in) Reader			   :xml reading object
//  (in) contentTray       :A model of preview screen plot.
//---------------------------------------------

		public void GetContentTrayNodesData(System.Xml.XmlTextReader reader, ref ContentTray contentTray)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentTrayNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@A$CAP$AAVContentTray@Utility@4@@Z", 309, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentTrayNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@A$CAP$AAVContentTray@Utility@4@@Z", 312, "nullptr", "end", "");
				return;
			}

			// An empty <ContentTray/> creates nothing and leaves the caller's reference as it was
			// (null on a fresh read), so later ContentDef elements have no tray to join. A
			// non-empty tray replaces any earlier one.
			if (!reader.IsEmptyElement)
			{
				ContentTray contentTrayWork = new ContentTray();
				contentTray = contentTrayWork;
				// The collection is created only when the new object lacks one, so that ContentDef
				// elements can be added to it.
				if (contentTrayWork.contensDef == null)
				{
					contentTray.contensDef = new Collection<ContentsDef>();
				}
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentTrayNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@A$CAP$AAVContentTray@Utility@4@@Z", 323, "", "end", "");
		}

//------------------------------------------------
// Function that reads PlayListData node data
//  (in) Reader		       :xml reading object
//  (in)  PlayListData	   :The model of a Play List file.
//------------------------------------------------

		public void GetPlayListNodesData(System.Xml.XmlTextReader reader, ref PlayListData playListData)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayListNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@A$CAP$AAVPlayListData@Utility@4@@Z", 328, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayListNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@A$CAP$AAVPlayListData@Utility@4@@Z", 331, "nullptr", "end", "");
				return;
			}

			// This follows the same pattern as the ContentTray reader: only a non-empty
			// PlayListData element creates the object and its playList collection. PlayList
			// elements then attach to the object created last.
			if (!reader.IsEmptyElement)
			{
				PlayListData playListDataWork = new PlayListData();
				playListData = playListDataWork;
				if (playListDataWork.playList == null)
				{
					playListData.playList = new Collection<Bravenia.Utility.PlayList>();
				}
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayListNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@A$CAP$AAVPlayListData@Utility@4@@Z", 342, "", "end", "");
		}

//-------------------------------------------------
// Function that reads MenuFolder node data
//   (in)　reader		    :xml reading object
//   (in)  newMenuFolder    :A preview folder.
//-------------------------------------------------

		public void GetMenuFolderNodesData(System.Xml.XmlTextReader reader, MenuFolder newmenuFolder)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMenuFolderNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVMenuFolder@Utility@4@@Z", 347, "", "start", "");
			if (reader != null && newmenuFolder != null)
			{
				// The children list is always replaced with a fresh empty collection, so
				// ReadXmlFile can add nested MenuFolder elements to it.
				newmenuFolder.menuFolderList = new Collection<MenuFolder>();

				String workStr = reader.GetAttribute("id");
				// Convert.ToInt32 turns a missing id (null) into 0 and throws FormatException on
				// non-numeric text. That exception leaves ReadXmlFile after its finally block
				// closes the reader.
				Int32 id = Convert.ToInt32(workStr);
				newmenuFolder.id = id;

				String type = reader.GetAttribute("type");
				// type is stored only when present and non-empty, and only the exact value
				// PlayList gets a matchid.
				if (!String.IsNullOrEmpty(type))
				{
					newmenuFolder.type = type;
					if (newmenuFolder.type == "PlayList")
					{
						String matchingId = reader.GetAttribute("matchingId");
						if (matchingId != null && matchingId != "")
						{
							Int32 matchid = Convert.ToInt32(matchingId);
							newmenuFolder.matchid = matchid;
						}
						else
						{
							// Without a matchingId, the folder takes the current counter and the
							// counter moves down by one. On a fresh instance the first such folder
							// gets -1 and the second gets -2. Folders with an explicit matchingId
							// do not move the counter.
							Int32 iwk = m_matchid;
							Int32 tmp = iwk;
							m_matchid = iwk - 1;
							newmenuFolder.matchid = tmp;
						}
					}
				}

				String visible = reader.GetAttribute("visible");
				// Only the exact text Yes sets the flag; a missing attribute, "yes" or "No" all
				// give false. selectable below follows the same rule.
				newmenuFolder.visible = (visible == "Yes") ? true : false;

				String selectable = reader.GetAttribute("selectable");
				newmenuFolder.selectable = (selectable == "Yes") ? true : false;

				String caption = reader.GetAttribute("caption");
				// caption is stored as read and is null when the attribute is missing.
				newmenuFolder.caption = caption;
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMenuFolderNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVMenuFolder@Utility@4@@Z", 350, "nullptr", "end", "");
				return;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMenuFolderNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVMenuFolder@Utility@4@@Z", 379, "", "end", "");
		}

//-------------------------------------------------
// Function that reads ContentDef node data
//   (in)　reader		    :xml reading object
//   (in)  contentTray      :A model of preview screen plot.
//   (in)  newContentsDef   :A model of a contents file.
//-------------------------------------------------

		public void GetContentDefNodesData(System.Xml.XmlTextReader reader, ContentTray contentTray, ref ContentsDef contentDef)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentDefNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentTray@Utility@4@A$CAP$AAVContentsDef@94@@Z", 384, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentDefNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentTray@Utility@4@A$CAP$AAVContentsDef@94@@Z", 387, "nullptr", "end", "");
				return;
			}
			// A new ContentsDef is created for every ContentDef element and replaces the caller's
			// current one, so the Source, Metadata and ChapterList elements that follow attach to
			// it.
			contentDef = new ContentsDef();

			String workStr = reader.GetAttribute("contentId");
			// Missing numeric attributes become 0 through Convert.ToInt32(null). Frames are Int32
			// here, while Audio frames are read as Int64.
			Int32 contentID = Convert.ToInt32(workStr);
			contentDef.contentID = contentID;

			String type = reader.GetAttribute("type");
			contentDef.type = type;
			workStr = reader.GetAttribute("inPointFrame");

			Int32 inPointFrame = Convert.ToInt32(workStr);
			contentDef.inPointFrame = inPointFrame;

			workStr = reader.GetAttribute("outPointFrame");
			Int32 outPointFrame = Convert.ToInt32(workStr);
			contentDef.outPointFrame = outPointFrame;
			// The definition joins the tray only if a non-empty ContentTray came earlier.
			// Otherwise it is held only as the current definition and does not reach the result.
			if (null != contentTray && null != contentTray.contensDef)
			{
				contentTray.contensDef.Add(contentDef);
			}
			// An empty <ContentDef/> produces no end tag event, so ReadXmlFile would never clear
			// it. Nulling the reference here stops later Source or Metadata elements from
			// attaching to a definition that has already closed; the object itself stays in the
			// tray's list.
			if (reader.IsEmptyElement)
			{
				contentDef = null;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentDefNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentTray@Utility@4@A$CAP$AAVContentsDef@94@@Z", 410, "", "end", "");
		}

//---------------------------------------------
// Function that reads Metadata node data
//  (in) Reader			   :xml reading object
//  (in) ContentDef   :A model of a contents file.
//---------------------------------------------

		public void GetMetadata(System.Xml.XmlTextReader reader, ContentsDef contentDef)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMetadata@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@@Z", 415, "", "start", "");
			if (null != reader && null != contentDef)
			{
				// rotate becomes 0 when the attribute is missing. Nothing is recorded when there
				// is no current ContentDef.
				contentDef.rotate = Convert.ToInt32(reader.GetAttribute("rotate"));
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMetadata@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@@Z", 425, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetMetadata@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@@Z", 418, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads Source node data
//  (in) Reader			   :xml reading object
//  (in) ContentDef   :A model of a contents file.
//---------------------------------------------

		public void GetSourceNodesData(System.Xml.XmlTextReader reader, ContentsDef contentDef)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSourceNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@@Z", 430, "", "start", "");
			if (null != reader && null != contentDef)
			{
				// Each Source element replaces the definition's source, so with several Source
				// children the last one wins.
				Bravenia.Utility.Source source = new Bravenia.Utility.Source();
				source.filePath = reader.GetAttribute("filePath");
				contentDef.source = source;
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSourceNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@@Z", 440, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSourceNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@@Z", 433, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads ChapterList node data
//  (in) Reader			   :xml reading object
//  (in) ContentDef   :A model of a contents file.
//  (in) ChapterList  :chapter list.
//---------------------------------------------

		public void GetChapterListNodesData(System.Xml.XmlTextReader reader, ContentsDef contentDef, ref ChapterList chapterList)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetChapterListNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@A$CAP$AAVChapterList@94@@Z", 445, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetChapterListNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@A$CAP$AAVChapterList@94@@Z", 448, "nullptr", "end", "");
				return;
			}

			// A new ChapterList replaces the definition's previous one, so a second ChapterList
			// inside one ContentDef discards the chapters gathered under the first.
			ChapterList chapterListWork = new ChapterList();
			chapterList = chapterListWork;
			if (chapterListWork.list == null)
			{
				chapterList.list = new Collection<Bravenia.Utility.Chapter>();
			}

			if (null != contentDef)
			{
				contentDef.chapterList = chapterList;
			}
			// As with ContentDef, a self-closing element clears the current reference here,
			// because no end tag will. The empty list stays attached to the definition.
			if (reader.IsEmptyElement)
			{
				chapterList = null;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetChapterListNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVContentsDef@Utility@4@A$CAP$AAVChapterList@94@@Z", 464, "", "end", "");
		}

//---------------------------------------------
// Function that reads Chapter node data
//  (in) Reader			   :xml reading object
//  (in) ChapterList  :chapter list.
//---------------------------------------------

		public void GetChapterNodesData(System.Xml.XmlTextReader reader, ChapterList chapterList)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetChapterNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVChapterList@Utility@4@@Z", 469, "", "start", "");
			// Chapter elements with no open ChapterList are ignored.
			if (reader != null && null != chapterList)
			{
				// startFrame is stored as the raw attribute string without parsing, and is null
				// when missing. Chapters are appended in document order.
				Bravenia.Utility.Chapter chapter = new Bravenia.Utility.Chapter();

				String start = reader.GetAttribute("startFrame");
				chapter.startFrame = start;
				if (null != chapterList.list)
				{
					chapterList.list.Add(chapter);
				}
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetChapterNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVChapterList@Utility@4@@Z", 483, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetChapterNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVChapterList@Utility@4@@Z", 473, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads Play node data
//  (in) Reader			   :xml reading object
//  (in) PlayListData	   :The model of a Play List file.
//  (in) Play  			   :play list.
//---------------------------------------------

		public void GetPlayNodesData(System.Xml.XmlTextReader reader, PlayListData playListData, ref Bravenia.Utility.PlayList playList)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVPlayListData@Utility@4@A$CAP$AAVPlayList@94@@Z", 488, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVPlayListData@Utility@4@A$CAP$AAVPlayList@94@@Z", 491, "nullptr", "end", "");
				return;
			}

			// A new PlayList is created per element with its content list ready; id defaults to 0
			// when missing.
			Bravenia.Utility.PlayList playListWork = new Bravenia.Utility.PlayList();
			playList = playListWork;
			if (playListWork.contentList == null)
			{
				playList.contentList = new Collection<Bravenia.Utility.Content>();
			}

			String workStr = reader.GetAttribute("id");
			Int32 id = Convert.ToInt32(workStr);
			playList.id = id;

			// The playlist is attached only when a non-empty PlayListData came first. Content
			// elements that follow go into it until ReadXmlFile clears it at </PlayList>.
			if (null != playListData && null != playListData.playList)
			{
				playListData.playList.Add(playList);
			}
			// A self-closing <PlayList/> is cleared here because no end tag will clear it.
			if (reader.IsEmptyElement)
			{
				playList = null;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVPlayListData@Utility@4@A$CAP$AAVPlayList@94@@Z", 512, "", "end", "");
		}

//---------------------------------------------
// Function that reads Content node data
//   (in) Reader			   :xml reading object
//   (in) playList  			   :play list data.
//---------------------------------------------

		public void GetContentNodesData(System.Xml.XmlTextReader reader, Bravenia.Utility.PlayList playList)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVPlayList@Utility@4@@Z", 518, "", "start", "");
			if (null != reader && null != playList)
			{
				// Content elements outside an open PlayList are skipped by this check. All three
				// numbers default to 0 when their attribute is missing.
				Bravenia.Utility.Content content = new Bravenia.Utility.Content();

				String workStr = reader.GetAttribute("contentId");
				Int32 contentID = Convert.ToInt32(workStr);
				content.contentID = contentID;

				workStr = reader.GetAttribute("inPointFrame");
				Int32 inPointFrame = Convert.ToInt32(workStr);
				content.inPointFrame = inPointFrame;

				workStr = reader.GetAttribute("outPointFrame");
				Int32 outPointFrame = Convert.ToInt32(workStr);
				content.outPointFrame = outPointFrame;

				if (null != playList.contentList)
				{
					playList.contentList.Add(content);
				}
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVPlayList@Utility@4@@Z", 535, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetContentNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVPlayList@Utility@4@@Z", 521, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads Image node data
//   (in) Reader			   :xml reading object
//   (in) menuFolderListIsWorking     :A preview folder list.
//---------------------------------------------

		public void GetImageNodesData(System.Xml.XmlTextReader reader, Collection<Bravenia.Utility.MenuFolder> menuFolderListIsWorking)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetImageNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVMenuFolder@Utility@Bravenia@@@ObjectModel@Collections@7@@Z", 540, "", "start", "");
			if (reader != null && menuFolderListIsWorking != null)
			{
				// The image goes to the innermost open folder, the last entry of the working
				// stack, and replaces any image set there before. With no open folder, which
				// includes a self-closing top folder, the image is attached nowhere.
				Bravenia.Utility.Image menuImage = new Bravenia.Utility.Image();
				menuImage.path = reader.GetAttribute("filePath");
				if (menuFolderListIsWorking.Count > 0)
				{
					menuFolderListIsWorking[menuFolderListIsWorking.Count - 1].image = menuImage;
				}
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetImageNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVMenuFolder@Utility@Bravenia@@@ObjectModel@Collections@7@@Z", 553, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetImageNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVMenuFolder@Utility@Bravenia@@@ObjectModel@Collections@7@@Z", 543, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads Option node data
//   (in) Reader			    :xml reading object
//   (in) menuFolderListIsWorking     :A preview folder list.
//   (in) Option			    :An option model.
//---------------------------------------------

		public void GetOptionNodesData(System.Xml.XmlTextReader reader, Collection<Bravenia.Utility.MenuFolder> menuFolderListIsWorking, ref Bravenia.Utility.Option option)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetOptionNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVMenuFolder@Utility@Bravenia@@@ObjectModel@Collections@7@A$CAP$AAVOption@Utility@4@@Z", 558, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetOptionNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVMenuFolder@Utility@Bravenia@@@ObjectModel@Collections@7@A$CAP$AAVOption@Utility@4@@Z", 561, "nullptr", "end", "");
				return;
			}

			// A new Option becomes current and is attached to the innermost open folder, replacing
			// that folder's previous option. It stays current after </Option>, because ReadXmlFile
			// does nothing at that end tag, until the next Option element arrives.
			Bravenia.Utility.Option optionWork = new Bravenia.Utility.Option();
			option = optionWork;
			if (optionWork.subOption == null)
			{
				option.subOption = new Collection<Bravenia.Utility.SubOption>();
			}
			if (option.comList == null)
			{
				option.comList = new Collection<Bravenia.Utility.Command>();
			}
			if (menuFolderListIsWorking != null && menuFolderListIsWorking.Count > 0)
			{
				menuFolderListIsWorking[menuFolderListIsWorking.Count - 1].option = option;
			}
			// A self-closing Option is still attached to its folder but is not kept as current, so
			// following SubOption and Command elements do not land in it.
			if (reader.IsEmptyElement)
			{
				option = null;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetOptionNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVMenuFolder@Utility@Bravenia@@@ObjectModel@Collections@7@A$CAP$AAVOption@Utility@4@@Z", 584, "", "end", "");
		}

//---------------------------------------------
// Function that reads SubOption node data
//   (in) Reader			    :xml reading object
//   (in) subOptionListIsWorking    :Sub Option List.
//   (in) Option			    :An option model.
//---------------------------------------------

		public void GetSubOptionNodesData(System.Xml.XmlTextReader reader, Collection<Bravenia.Utility.SubOption> subOptionListIsWorking, Bravenia.Utility.Option option)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSubOptionNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVSubOption@Utility@Bravenia@@@ObjectModel@Collections@7@P$AAVOption@Utility@4@@Z", 589, "", "start", "");
			if (reader != null && subOptionListIsWorking != null && option != null)
			{
				// Both child collections are made ready so that nested SubOption and Command
				// elements can be added without further checks.
				Bravenia.Utility.SubOption subOptionWork = new Bravenia.Utility.SubOption();
				if (subOptionWork.subOption == null)
				{
					subOptionWork.subOption = new Collection<Bravenia.Utility.SubOption>();
				}
				if (subOptionWork.comList == null)
				{
					subOptionWork.comList = new Collection<Bravenia.Utility.Command>();
				}
				subOptionWork.caption = reader.GetAttribute("caption");

				// The new entry nests under the innermost open SubOption if there is one,
				// otherwise at the top level of the current option. Example: Option > SubOption A
				// > SubOption B puts B into A.subOption.
				if (subOptionListIsWorking.Count > 0)
				{
					subOptionListIsWorking[subOptionListIsWorking.Count - 1].subOption.Add(subOptionWork);
				}
				else
				{
					option.subOption.Add(subOptionWork);
				}
				// Only elements with an end tag are pushed, since ReadXmlFile pops the stack at
				// </SubOption>. Pushing a self-closing one would make its later siblings nest
				// inside it.
				if (!reader.IsEmptyElement)
				{
					subOptionListIsWorking.Add(subOptionWork);
				}
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSubOptionNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVSubOption@Utility@Bravenia@@@ObjectModel@Collections@7@P$AAVOption@Utility@4@@Z", 618, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSubOptionNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAV?$Collection@P$AAVSubOption@Utility@Bravenia@@@ObjectModel@Collections@7@P$AAVOption@Utility@4@@Z", 592, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads Command node data
//   (in) Reader			    :xml reading object
//   (in) subOptionListIsWorking    :Sub Option List.
//   (in) Option			    :An option model.
//   (in) command			    :A command model.
//---------------------------------------------

		public void GetCommandNodesData(System.Xml.XmlTextReader reader, Bravenia.Utility.Option option, Collection<Bravenia.Utility.SubOption> subOptionListIsWorking, ref Bravenia.Utility.Command command)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetCommandNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVOption@Utility@4@P$AAV?$Collection@P$AAVSubOption@Utility@Bravenia@@@ObjectModel@Collections@7@A$CAP$AAVCommand@94@@Z", 623, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetCommandNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVOption@Utility@4@P$AAV?$Collection@P$AAVSubOption@Utility@Bravenia@@@ObjectModel@Collections@7@A$CAP$AAVCommand@94@@Z", 626, "nullptr", "end", "");
				return;
			}

			// Each Command becomes current for the SlideShowInformation and PlayContents elements
			// that follow. ReadXmlFile does not clear it at </Command>, so such an element
			// appearing later still attaches to the last Command read.
			Bravenia.Utility.Command commandWork = new Bravenia.Utility.Command();
			command = commandWork;
			if (commandWork.playContents == null)
			{
				command.playContents = new Collection<PlayContents>();
			}
			String type = reader.GetAttribute("type");
			command.type = type;

			String caption = reader.GetAttribute("caption");
			command.caption = caption;

			// Placement follows the innermost open SubOption, else the current option. With
			// neither, the command is built and returned through ref but added to no list.
			if (subOptionListIsWorking != null && subOptionListIsWorking.Count > 0)
			{
				subOptionListIsWorking[subOptionListIsWorking.Count - 1].comList.Add(command);
			}
			else if (option != null && option.comList != null)
			{
				option.comList.Add(command);
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetCommandNodesData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVOption@Utility@4@P$AAV?$Collection@P$AAVSubOption@Utility@Bravenia@@@ObjectModel@Collections@7@A$CAP$AAVCommand@94@@Z", 657, "", "end", "");
		}

//---------------------------------------------
// Function that reads SlideShowInfo node data
//  (in) Reader			   :xml reading object
//  (in) command			   :A command model.
//  (in) slideShow			   :slide show model.
//---------------------------------------------

		public void GetSlideShowInfoData(System.Xml.XmlTextReader reader, Bravenia.Utility.Command command, ref Bravenia.Utility.SlideShowInformation slideShow)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSlideShowInfoData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVCommand@Utility@4@A$CAP$AAVSlideShowInformation@94@@Z", 662, "", "start", "");
			if (reader == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSlideShowInfoData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVCommand@Utility@4@A$CAP$AAVSlideShowInformation@94@@Z", 665, "nullptr", "end", "");
				return;
			}
			// A new SlideShowInformation replaces the command's previous one and becomes current
			// for following Audio elements; playTime is 0 when missing.
			Bravenia.Utility.SlideShowInformation slideShowWork = new Bravenia.Utility.SlideShowInformation();
			slideShow = slideShowWork;
			if (slideShowWork.audioList == null)
			{
				slideShow.audioList = new Collection<Audio>();
			}

			String workStr = reader.GetAttribute("playTime");
			Int32 playTime = Convert.ToInt32(workStr);
			slideShow.playTime = playTime;

			if (command != null)
			{
				command.slideShow = slideShow;
			}
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetSlideShowInfoData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVCommand@Utility@4@A$CAP$AAVSlideShowInformation@94@@Z", 680, "", "end", "");
		}


//---------------------------------------------
// Function that reads PlayContents node data
//  (in) Reader			   :xml reading object
//  (in) command			   :A command model.
//--------------------------------------------- 

		public void GetPlayContentsData(System.Xml.XmlTextReader reader, Bravenia.Utility.Command command)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayContentsData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVCommand@Utility@4@@Z", 685, "", "start", "");
			if (reader != null && command != null)
			{

				// playlistId, from and count are all parsed as Int32, with 0 for a missing
				// attribute. The entry is appended in document order to the given command.
				Bravenia.Utility.PlayContents playContents = new Bravenia.Utility.PlayContents();

				String workStr = reader.GetAttribute("playlistId");
				Int32 playlistID = Convert.ToInt32(workStr);
				playContents.playlistId = playlistID;

				workStr = reader.GetAttribute("from");
				Int32 from = Convert.ToInt32(workStr);
				playContents.from = from;

				workStr = reader.GetAttribute("count");
				Int32 count = Convert.ToInt32(workStr);
				playContents.count = count;

				if (command.playContents != null)
				{
					command.playContents.Add(playContents);
				}
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayContentsData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVCommand@Utility@4@@Z", 703, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetPlayContentsData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVCommand@Utility@4@@Z", 688, "nullptr", "end", "");
			}
		}

//---------------------------------------------
// Function that reads Audio node data
//  (in) Reader			    :xml reading object
//  (in) slideShow			    :slide show model.
//---------------------------------------------

		public void GetAudioData(System.Xml.XmlTextReader reader, Bravenia.Utility.SlideShowInformation slideShow)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetAudioData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVSlideShowInformation@Utility@4@@Z", 708, "", "start", "");
			if (reader != null && slideShow != null)
			{
				// Frames here use Convert.ToInt64, so values past the Int32 range are accepted.
				// Example: outPointFrame="3000000000" parses here but would make Convert.ToInt32
				// throw OverflowException in the ContentDef reader.
				Bravenia.Utility.Audio audio = new Bravenia.Utility.Audio();

				String workStr = reader.GetAttribute("contentId");
				Int32 contentID = Convert.ToInt32(workStr);
				audio.contentID = contentID;

				workStr = reader.GetAttribute("inPointFrame");
				Int64 inPointFrame = Convert.ToInt64(workStr);
				audio.inPointFrame = inPointFrame;
				workStr = reader.GetAttribute("outPointFrame");
				Int64 outPointFrame = Convert.ToInt64(workStr);
				audio.outPointFrame = outPointFrame;
				if (null != slideShow.audioList)
				{
					slideShow.audioList.Add(audio);
				}
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetAudioData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVSlideShowInformation@Utility@4@@Z", 725, "", "end", "");
			}
			else
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?GetAudioData@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMXP$AAVXmlTextReader@Xml@System@@P$AAVSlideShowInformation@Utility@4@@Z", 711, "nullptr", "end", "");
			}
		}

		/// <summary>
		/// Streams one preview file and builds a PreviewDefinition from its ContentTray,
		/// PlayListData and MenuFolder sections, dispatching each element to the matching helper in
		/// document order. It returns null for a null path or a file that does not exist. Parse
		/// errors and bad numbers throw out of the method after the reader is closed, and sections
		/// missing from the file stay null in the result.
		/// </summary>
		public Bravenia.Utility.PreviewDefinition ReadXmlFile(String filePath)
		{
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadXmlFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@@Z", 729, filePath, "start", "");
			if (filePath == null)
			{
				Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadXmlFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@@Z", 732, "nullptr", "end", "");
				return null;//The argument is not appointed.
			}

			// FileInfo.Exists is false for a missing file and also for a path that names a
			// directory.
			FileInfo xmlFile = new FileInfo(filePath);
			if (!xmlFile.Exists)
			{
				return null;//File not exist.
			}

			XmlTextReader reader = new XmlTextReader(filePath);
			if (reader == null)
			{
				return null;
			}
			// With no resolver, the reader does not fetch external DTDs or entities named in the
			// file.
			reader.XmlResolver = null;

			Bravenia.Utility.PreviewDefinition result = new Bravenia.Utility.PreviewDefinition();
			// Only these three values are copied into the result; every other object is reached
			// through them.
			ContentTray contentTray = null;
			PlayListData playListData = null;
			Collection<Bravenia.Utility.MenuFolder> menuFolderList = null;

			//Function Execution.
			try
			{
				// These are the current objects. Each handler reads or replaces one of them, and
				// the EndElement branch below clears some of them, so an element attaches to the
				// parent of its kind that was opened most recently.
				ContentsDef contentsDef = null;
				Bravenia.Utility.PlayList playList = null;
				ChapterList chapterList = null;
				// These are stacks of open folders and open sub-options, with the innermost last.
				// Only elements that will get an end tag are pushed, so each push is matched by a
				// pop below.
				Collection<Bravenia.Utility.MenuFolder> menuFolderListIsWorking = new Collection<Bravenia.Utility.MenuFolder>();
				Bravenia.Utility.Option option = null;
				Collection<Bravenia.Utility.SubOption> subOptionListIsWorking = new Collection<Bravenia.Utility.SubOption>();
				Bravenia.Utility.Command command = null;
				Bravenia.Utility.SlideShowInformation slideShowInfo = null;
				// Read visits nodes in document order. A self-closing element produces only an
				// Element event with IsEmptyElement true, and no EndElement.
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						//Element
						case XmlNodeType.Element:
							// Names are compared ordinally and case-sensitively. Unknown elements
							// are skipped, but their children are still visited and handled by
							// name.
							if (reader.Name == "ContentTray")
							{
								GetContentTrayNodesData(reader, ref contentTray);
							}
							else if (reader.Name == "ContentDef")
							{
								GetContentDefNodesData(reader, contentTray, ref contentsDef);
							}
							else if (reader.Name == "Source")
							{
								GetSourceNodesData(reader, contentsDef);
							}
							else if (reader.Name == "Metadata")
							{
								GetMetadata(reader, contentsDef);
							}
							else if (reader.Name == "ChapterList")
							{
								GetChapterListNodesData(reader, contentsDef, ref chapterList);
							}
							else if (reader.Name == "Chapter")
							{
								GetChapterNodesData(reader, chapterList);
							}
							else if (reader.Name == "PlayListData")
							{
								GetPlayListNodesData(reader, ref playListData);
							}
							else if (reader.Name == "PlayList")
							{
								GetPlayNodesData(reader, playListData, ref playList);
							}
							else if (reader.Name == "Content")
							{
								GetContentNodesData(reader, playList);
							}
							else if (reader.Name == "MenuFolder")
							{
								// The first MenuFolder in the file becomes the only top-level
								// entry of menuFolderList, and each later one goes into the
								// children of the innermost open folder. A later folder with no
								// open folder around it is read but kept in no list. Example:
								// <MenuFolder id="1"><MenuFolder id="2"/></MenuFolder> gives one
								// top folder with one child.
								MenuFolder newmenuFolder = new MenuFolder();
								GetMenuFolderNodesData(reader, newmenuFolder);
								if (menuFolderList == null)
								{
									menuFolderList = new Collection<MenuFolder>();
									menuFolderList.Add(newmenuFolder);
								}
								else if (menuFolderListIsWorking.Count > 0)
								{
									MenuFolder foldertmp = menuFolderListIsWorking[menuFolderListIsWorking.Count - 1];
									foldertmp.menuFolderList.Add(newmenuFolder);
								}
								if (!reader.IsEmptyElement)
								{
									menuFolderListIsWorking.Add(newmenuFolder);
								}
							}
							else if (reader.Name == "Image")
							{
								GetImageNodesData(reader, menuFolderListIsWorking);
							}
							else if (reader.Name == "Option")
							{
								GetOptionNodesData(reader, menuFolderListIsWorking, ref option);
							}
							else if (reader.Name == "SubOption")
							{
								GetSubOptionNodesData(reader, subOptionListIsWorking, option);
							}
							else if (reader.Name == "Command")
							{
								GetCommandNodesData(reader, option, subOptionListIsWorking, ref command);
							}
							else if (reader.Name == "SlideShowInformation")
							{						
								GetSlideShowInfoData(reader, command, ref slideShowInfo);
							}
							else if (reader.Name == "Audio")
							{
								GetAudioData(reader, slideShowInfo);
							}
							else if (reader.Name == "PlayContents")
							{
								GetPlayContentsData(reader, command);
							}
							break;
						//End Element
						case XmlNodeType.EndElement:
							// Clearing at end tags stops a later child element, such as a Source
							// after </ContentDef>, from attaching to a closed parent. Command,
							// Option and SlideShowInformation are not cleared here.
							if (reader.Name == "ContentDef")
							{
								contentsDef = null;
							}
							else if (reader.Name == "ChapterList")
							{
								chapterList = null;
							}
							else if (reader.Name == "PlayList")
							{
								playList = null;
							}
							else if (reader.Name == "MenuFolder")
							{
								// Pops the folder pushed at its start tag, so the next MenuFolder
								// or Image goes to its parent.
								if (menuFolderListIsWorking.Count > 0)
								{
									menuFolderListIsWorking.RemoveAt(menuFolderListIsWorking.Count - 1);
								}
							}
							else if (reader.Name == "contents")
							{
							}
							else if (reader.Name == "Option")
							{
							}
							else if (reader.Name == "SubOption")
							{
								// Pops the innermost sub-option, so following SubOption and
								// Command elements go to its parent, or to the option once the
								// stack is empty.
								if (subOptionListIsWorking.Count > 0)
								{
									subOptionListIsWorking.RemoveAt(subOptionListIsWorking.Count - 1);
								}
							}
							break;
					}
				}
			}
			finally
			{
				//Close of reader
				if (reader != null)
					reader.Close();
			}

			// Sections absent from the file, and ContentTray or PlayListData present only as
			// self-closing elements, are null here.
			result.contentTray = contentTray;
			result.playListData = playListData;
			result.menuFolderList = menuFolderList;
			Bravenia.Utility.LogWrite.GetLogWrite().Log(".\\XmlFileReader.cpp", "?ReadXmlFile@XmlFileReader@ProjectManagement@Logic@Bravenia@@$$FQ$AAMP$AAVPreviewDefinition@Utility@4@P$AAVString@System@@@Z", 918, "nullptr", "end", "");
			return result;
		}

//--------------------------------------------------------------
// Finalization of unused resources used by this class
//--------------------------------------------------------------
		protected virtual void Dispose(bool disposing)
		{
			// The document is released only on the Dispose() path, and the cast disposes it only
			// if its type implements IDisposable.
			if (disposing)
			{
				if (m_readerDocument != null)
				{
					IDisposable disposable = m_readerDocument as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Tells the runtime that no finalization work remains for this instance.
			GC.SuppressFinalize(this);
		}
	        
		/// <summary>
		/// Shared by the three DOM-based readers. Each Load replaces its content, so two calls on
		/// one instance running at once would load into the same document.
		/// </summary>
		private System.Xml.XmlDocument m_readerDocument;
	}
}
