/*
 * Reads and writes small XML files through one shared XmlDocument, m_writerDocument, which each
 * file-handling method reloads from disk or replaces with a template before use. The document
 * therefore holds only what the latest call put there. The converted-file list methods load a list
 * from a path, then read, add, update or remove its File children by their Source, Path and Date
 * attributes, and the editing ones save the list back indented. WriteFileList and
 * WriteMediaFileInfo instead build fresh documents from the root templates. CreateRoot and
 * SetNodeAttribute are the building blocks the writers share.
 */
using System;
using System.IO;

using Temujin.Model;

using System.Management;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using System.Xml;
using Bravenia.Utility;

namespace Bravenia.Logic.ProjectManagement
{
	public class XmlFileWriter : IDisposable
	{
		protected XmlDocument			m_writerDocument;	///< 出力ファイルを管理するXmlオブジェクトのインスタンス
		protected DiscModel				m_discModel;
		protected ContentsModel			m_contentsModel;
		protected System.Collections.ArrayList			m_videoList;
		/// <summary>
		/// Nulls the model fields and creates the one document every method works on; m_isPreview
		/// and m_isBurning keep the default false.
		/// </summary>
		public XmlFileWriter()
		{
			m_writerDocument = null;
			m_discModel = null;
			m_contentsModel = null;
			m_videoList = null;
			m_isEstimate = false;
			m_writerDocument = new System.Xml.XmlDocument();
		}
		/// <summary>
		/// Disposes the document and the two models only where the runtime type implements
		/// IDisposable; the casts to object let the as-test compile whatever the model types are.
		/// With disposing false nothing is done.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// dispose managed resources
				IDisposable disposableDocument = m_writerDocument as IDisposable;
				if (disposableDocument != null)
				{
					disposableDocument.Dispose();
				}
				IDisposable disposableDiscModel = (object)m_discModel as IDisposable;
				if (disposableDiscModel != null)
				{
					disposableDiscModel.Dispose();
				}
				IDisposable disposableContentsModel = (object)m_contentsModel as IDisposable;
				if (disposableContentsModel != null)
				{
					disposableContentsModel.Dispose();
				}
			}
		}
		/// <summary>
		/// The *_XML, FILE_ROOT and FILE_HEAD strings are whole XML texts with an empty root, meant
		/// for LoadXml or CreateRoot rather than for CreateElement.
		/// </summary>
		protected const string BDJ_XML = "<BDJAuthoringDefinition></BDJAuthoringDefinition>";


		protected const string XML_NAME = "xml";
		protected const string XM__TEXT = "version=\"1.0\" encoding=\"shift_jis\"";
		protected const string XM__UTF = "version=\"1.0\" encoding=\"UTF-8\"";
		
		protected const string DVD_XML = "<AuthoringDefinition></AuthoringDefinition >";
		

		protected const string MV_XML = "<BDMVAuthoringDefinition></BDMVAuthoringDefinition>";

		/// <summary>
		/// Root template SetMidFileFormXml uses when the list file does not exist yet.
		/// </summary>
		protected const string CONVERT_FILE_LIST = "<ConvertedFileList></ConvertedFileList>";

		protected const string FILE_ROOT = "<vcmxml></vcmxml>";
		/// <summary>
		/// Declares as default namespace the same URI as NAMESPACE_URI, so elements later created
		/// with that URI and no prefix are saved without extra xmlns declarations.
		/// </summary>
		protected const string FILE_HEAD = "<vcmxml xmlns=\"http://xmlns.vendor.example/vcm\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://xmlns.vendor.example/vcm VcmXmlIF.xsd\"></vcmxml>";

		// single file path
		
		protected const string VCE_NAME = "\\TempVCE.vce";
		
		/// <summary>
		/// Keeps a reference to the caller's list, so later changes to that list are seen here.
		/// </summary>
		public void SetVideoList(System.Collections.ArrayList videoList){
			m_videoList = videoList;
		}
		#region Data



		protected bool m_isEstimate;
		/// <summary>
		/// The base version writes nothing and returns null; a derived writer overrides it to
		/// produce its output.
		/// </summary>
		public virtual String WriteXMLFile(TemujinProjectData projectData)
		{ 
			return null;
		}



		#endregion



		public void SetEstimattingFlag([MarshalAs(UnmanagedType.U1)] bool flag)
		{
			m_isEstimate=flag;
		}

		protected bool m_isPreview;
		protected bool m_isBurning;

		public void SetPreviewFlag([MarshalAs(UnmanagedType.U1)] bool flag)
		{
			m_isPreview = flag;
		}
		public void SetBurningFlag([MarshalAs(UnmanagedType.U1)] bool flag)
		{
			m_isBurning = flag;
		}
		/// <summary>
		/// The log calls in this and the following methods pass a source name, a member name and a
		/// number, plus the result string ("true", "false" or empty) and a stage or exception
		/// message.
		/// </summary>
		public Boolean IsExsitFilePath(string path)
		{
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?IsExsitFilePath@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 126, "", "start", 
				"");
			XmlElement fileListXmlElement;
			if (path == null)
			{
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?IsExsitFilePath@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 129, "false", "end", 
					"");
				return false;
			}
			// Any exception from Load, such as a missing file or malformed XML, becomes a logged
			// false instead of reaching the caller.
			try
			{
			   m_writerDocument.Load(path);
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?IsExsitFilePath@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 139, "false", s, 
					"");
				return false;
			}
			fileListXmlElement = (m_writerDocument.DocumentElement);
			if (fileListXmlElement == null)
			{
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?IsExsitFilePath@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 146, "false", "end", 
					"");
				return false;// failure
			}
			// Compares each root child's Source attribute with the very path string that was
			// loaded, by plain string equality, so a differing case or separator does not count as
			// a match.
			for (int i = 0; i < fileListXmlElement.ChildNodes.Count; i++)
			{
				if ((fileListXmlElement.ChildNodes[i]).Attributes[SOURCE].Value == path)
				{
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?IsExsitFilePath@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 155, "true", "end", 
						"");
					return true;
				}
			}
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?IsExsitFilePath@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 160, "false", "end", 
				"");
			return false;
		}
		protected const string NAMESPACE_URI = @"http://xmlns.vendor.example/vcm";
		protected const string NAMESPACE_PREFIX = @"temujin";
		protected const string SOURCE = "Source";
		protected const string SOURCEDATE = "Date";
		protected const string MIDFILE = "Path";
		protected const string FILE = "File";

		protected XmlNamespaceManager m_nsmgr;
		/// <summary>
		/// Appends one MidFileInfo per File child of the list at path to fileList, keeping entries
		/// already in it. It returns false for a null argument, a failed load or a missing root.
		/// </summary>
		public Boolean GetMidFileFormXml(System.Collections.ArrayList fileList, string path)
		{
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?GetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 67, "", "start", 
				"");
			XmlElement midListXmlElement;
			if (!((fileList == null) || (path == null)))
			{
				try
				{
				   m_writerDocument.Load(path);
				}
				catch (Exception ex)
				{
					string s = ex.Message;
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?GetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 80, "false", s, 
						"");
					return false;
				}

				midListXmlElement = (m_writerDocument.DocumentElement);
				if (midListXmlElement == null)
				{
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?GetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 87, "false", "end", 
						"");
					return false;// failure
				}
				for (int i = 0; i < midListXmlElement.ChildNodes.Count; i++)
				{
					// Children whose name is not File (comments, for example) are skipped.
					// Example: a root with two File children and one comment appends two entries.
					MidFileInfo midFileInfo = new MidFileInfo();
					if (midListXmlElement.ChildNodes[i].Name != "File")
					{
						continue;
					}
					XmlAttribute sourceItem = midListXmlElement.ChildNodes[i].Attributes[SOURCE];

					// A missing attribute leaves that MidFileInfo member at whatever MidFileInfo
					// sets by default.
					if (sourceItem != null)
					{
						midFileInfo.sourceFile = sourceItem.Value;
					}
					XmlAttribute midItem = midListXmlElement.ChildNodes[i].Attributes[MIDFILE];
					
					if (midItem != null)
					{
						midFileInfo.midFile = midItem.Value;
					}
					XmlAttribute sourceDate = midListXmlElement.ChildNodes[i].Attributes[SOURCEDATE];
					if(sourceDate != null)
					{
						midFileInfo.SourceDate = sourceDate.Value;
					}
					fileList.Add(midFileInfo);
				}
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?GetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 120, "true", "end", 
					"");
				return true;// success
			}
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?GetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVArrayList@Collections@System@@P$AAVString@7@@Z", 70, "false", "end", 
				"");
			return false;
		}
		/// <summary>
		/// Inserts or updates one record in the list at path and saves the list. When the file is
		/// missing, it is first created with an empty ConvertedFileList root of Version 1.0.
		/// </summary>
		public Boolean SetMidFileFormXml(MidFileInfo fileInfo, string path)
		{
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 200, "", "start", 
				"");
			XmlElement midListXmlElement;
			if ((fileInfo != null) && (path != null))
			{
				System.IO.FileInfo file = new System.IO.FileInfo(path);
				if (!file.Exists)//ファイルが存在しない場合
				{
					XmlElement root = CreateRoot(CONVERT_FILE_LIST);
					SetNodeAttribute(root, "Version", "1.0");

					// With a null encoding XmlTextWriter writes UTF-8.
					XmlTextWriter xtw1 = new XmlTextWriter(path, null);
					xtw1.Formatting = System.Xml.Formatting.Indented;
					try
					{
						m_writerDocument.Save(xtw1);
						xtw1.Close();
						// Access rights are set only when the list is first created; an exception
						// from that step also returns false.
						SetFileAccessRights(path);
					}
					catch (Exception ex)
					{
						string s = ex.Message;
						LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 229, "false", s, 
							"");
						return false;
					}
				}
				// The list is reloaded even right after being created, so both cases continue from
				// the file on disk.
				try
				{
				   m_writerDocument.Load(path);
				}
				catch (Exception ex)
				{
					string s = ex.Message;
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 240, "false", s, 
						"");
					return false;
				}

				midListXmlElement = m_writerDocument.DocumentElement;
				if (midListXmlElement == null)
				{
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 247, "false", "end", 
						"");
					return false;                 // failure
				}
				// True means no record matched. Each non-match resets it to true, and a match sets
				// it false and breaks, so after the loop it tells whether the loop ended on a
				// match.
				Boolean flag = true;
				for (int i = 0; i < midListXmlElement.ChildNodes.Count; i++)
				{
					XmlNode	fileList = midListXmlElement.ChildNodes[i];
					XmlAttribute sourceFile = fileList.Attributes[SOURCE];
					XmlAttribute sourceDate = fileList.Attributes[SOURCEDATE];
					// Records lacking Source or Date can never match and are left untouched.
					if (sourceFile == null)
						continue;
					if(sourceDate == null)
						continue;
					// A match needs both source name and date to agree. Example: the list holds
					// Source=a.mpg Date=D1 and the call passes a.mpg with D2; nothing matches, so
					// a second record for a.mpg is appended.
					if (sourceFile.Value == fileInfo.sourceFile && sourceDate.Value == fileInfo.SourceDate)//ユーザーのsource file名が一致している
					{
						// On a match only the Path attribute is replaced; Source and Date stay as
						// they are.
						midListXmlElement.ChildNodes[i].Attributes[MIDFILE].Value = fileInfo.midFile;
						flag = false;
						break;
					}
					else
					{
						flag = true;
					}
				}
				if (flag)
				{
					XmlElement fileXmlElement = m_writerDocument.CreateElement(FILE);
					SetNodeAttribute(fileXmlElement, SOURCE, fileInfo.sourceFile);
					SetNodeAttribute(fileXmlElement, MIDFILE, fileInfo.midFile);
					SetNodeAttribute(fileXmlElement, SOURCEDATE, fileInfo.SourceDate);
					midListXmlElement.AppendChild(fileXmlElement);
				}
				XmlTextWriter xtw;
				
				try
				{
					// Opening the writer creates or truncates the file. A failure here goes to
					// Trace instead of the log.
					xtw = new XmlTextWriter(path, null);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex.Message);
					return false;
				}
				xtw.Formatting = System.Xml.Formatting.Indented;
				try
				{
					m_writerDocument.Save(xtw);
					xtw.Close();
				}
				catch (Exception ex)
				{
					string s = (ex.Message);
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 301, "false", s, 
						"");
					return false;
				}
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 305, "true", "end", 
					"");
				return true;// success
			}
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetMidFileFormXml@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMidFileInfo@234@P$AAVString@System@@@Z", 204, "false", "end", 
				"");
			return false;
		}
		/// <summary>
		/// Deletes every record whose Path attribute equals MidFile, then rewrites the whole list.
		/// It returns true even when nothing matched.
		/// </summary>
		public Boolean RemoveRecord(string MidFile, string path)
		{
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?RemoveRecord@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@0@Z", 311, "", "start", 
				"");
			int i;

			if ((MidFile != null) && (path != null))
			{
				XmlNode midListXmlElement;
				try
				{
				   m_writerDocument.Load(path);
				}
				catch (Exception ex)
				{
					string s = (ex.Message);
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?RemoveRecord@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@0@Z", 324, "false", s, 
						"");
					return false;
				}
				midListXmlElement = m_writerDocument.DocumentElement;

				for (i = 0; i < midListXmlElement.ChildNodes.Count; i++)
				{
					XmlAttribute midfile = midListXmlElement.ChildNodes[i].Attributes[MIDFILE];
					if (midfile != null)
					{
						if (midfile.Value == MidFile)
						{
							midListXmlElement.RemoveChild(midListXmlElement.ChildNodes[i]);
							// ChildNodes is live, so removing a node shifts the later ones down by
							// one; stepping i back re-checks the same index. Example: with
							// children [A(x), B(x), C(y)] and MidFile x, A is removed at i=0, then
							// B is checked at i=0 and removed, and C stays.
							i--;
						}
					}
				}
				// The writer is created outside the try, so an error opening the file reaches the
				// caller as an exception, not as false.
				XmlTextWriter xtw = new XmlTextWriter(path, null);
				xtw.Formatting = System.Xml.Formatting.Indented;
				String s1 = "";

				try
				{
					m_writerDocument.Save(xtw);
					xtw.Close();
				}
				catch (Exception ex)
				{
					string s = (ex.Message);
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?RemoveRecord@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@0@Z", 352, "false", s, 
						"");
					return false;
				}
				s1 = "";
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?RemoveRecord@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@0@Z", 355, s1, "end", 
					s1);
				return true;// success
			}
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?RemoveRecord@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@0@Z", 314, "false", "end", 
				"");
			return false;
		}
		/// <summary>
		/// DiscInformation element of an authoring definition: the disc title, the video standard
		/// (NTSC, PAL or PAL60), how the disc is written (BlankOnly, Format or Add, as in the vcm project files) and whether the
		/// bitrate is fitted to the disc (Yes / No). Null when there is no disc model.
		/// </summary>
		public XmlElement MakeDiscInformationNode(DiscModel discModel)
		{
			if (discModel == null)
			{
				return null;
			}
			// The element belongs to the shared document but is not appended to it. The caller
			// inserts it into this same document, since another document would need ImportNode.
			XmlElement discInfoElement = m_writerDocument.CreateElement("DiscInformation");
			SetNodeAttribute(discInfoElement, "Title", discModel.GetDiscTitle());
			// Any video system other than PAL or PAL60 falls through to NTSC, and any disc state
			// other than Format or Add to BlankOnly.
			string videoSystem = "NTSC";
			if (discModel.GetDetailSetting().GetVideoSystemModel() == VIDEO_SYSTEM_MODEL.PAL)
			{
				videoSystem = "PAL";
			}
			else if (discModel.GetDetailSetting().GetVideoSystemModel() == VIDEO_SYSTEM_MODEL.PAL60)
			{
				videoSystem = "PAL60";
			}
			SetNodeAttribute(discInfoElement, "VideoSystem", videoSystem);
			string mediaFormat = "BlankOnly";
			if (discModel.GetDiscState() == DISC_STATE.DT_Format)
			{
				mediaFormat = "Format";
			}
			else if (discModel.GetDiscState() == DISC_STATE.DT_Add)
			{
				mediaFormat = "Add";
			}
			SetNodeAttribute(discInfoElement, "MediaFormat", mediaFormat);
			SetNodeAttribute(discInfoElement, "AdjustBitrate", discModel.GetAdjustBitrate() ? "Yes" : "No");
			return discInfoElement;
		}

		/// <summary>
		/// rootName must be complete XML text such as the templates above, not a bare element name;
		/// LoadXml replaces the entire shared document and throws on invalid text, uncaught here.
		/// Example: CreateRoot(CONVERT_FILE_LIST) leaves a document whose root is an empty
		/// ConvertedFileList.
		/// </summary>
		public XmlElement CreateRoot(string rootName)
		{
			string s;
			string s1 = "";
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?CreateRoot@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 375, s1, "start", 
				s1);
			m_writerDocument.LoadXml(rootName);
			XmlElement ele = m_writerDocument.DocumentElement;
			s = "";
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?CreateRoot@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAMP$AAVXmlElement@Xml@System@@P$AAVString@7@@Z", 378, s, "end", 
				s);
			return ele;
		}

		/// <summary>
		/// Creates a namespace-less attribute from the shared document. SetAttributeNode replaces
		/// an existing attribute of the same name on elem, so calling it twice keeps the last
		/// value.
		/// </summary>
		public void SetNodeAttribute(XmlElement elem, string attributeName, string value)
		{
			string s = "";
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetNodeAttribute@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAMXP$AAVXmlElement@Xml@System@@P$AAVString@7@1@Z", 361, s, "start", 
				s);
			string s1;
			XmlAttribute attr = m_writerDocument.CreateAttribute(attributeName);
			if (attr == null)
			{
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetNodeAttribute@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAMXP$AAVXmlElement@Xml@System@@P$AAVString@7@1@Z", 365, "false", "end", 
					"");
				return;
			}
			attr.Value = value;
			elem.SetAttributeNode(attr);
			s1 = "";
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?SetNodeAttribute@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAMXP$AAVXmlElement@Xml@System@@P$AAVString@7@1@Z", 370, s1, "end", 
				s1);
		}
		//リストファイル用
		public Boolean WriteFileList(string filePath)
		{
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteFileList@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 384, "", "start", 
				"");
			if (filePath == null)
			{
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteFileList@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 388, "false", "end", 
					"");
				return false;// failure
			}
			
			// Replaces the shared document, so anything built earlier and not saved is gone.
			m_writerDocument.LoadXml(FILE_ROOT);
			SetNodeAttribute(m_writerDocument.DocumentElement, "Version", "1.1");
			SetNodeAttribute(m_writerDocument.DocumentElement, "type", "");

			// Created outside the try, so an error opening the file propagates as an exception.
			XmlTextWriter xtw1 = new XmlTextWriter(filePath, null);
			xtw1.Formatting = System.Xml.Formatting.Indented;
			try
			{
				m_writerDocument.Save(xtw1);
				xtw1.Close();
			}
			catch (Exception ex)
			{
				string s = (ex.Message);
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteFileList@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 413, "false", s, 
					"");
				return false;// failure
			}
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteFileList@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVString@System@@@Z", 416, "true", "end", 
				"");
			return true;
		}
		/// <summary>
		/// For each local user account reported by the WMI Win32_UserAccount class, this grants
		/// FullControl on path and removes a matching FullControl Deny rule. The result is applied
		/// in one SetAccessControl call, and exceptions propagate to the caller.
		/// </summary>
		public void SetFileAccessRights(string path)
		{
			
			//アカウント名を取得
			string accountname1 = null;

			DirectoryInfo info = new DirectoryInfo(path);
			// Reads only the access rules (the DACL), so owner and audit settings are neither read
			// nor written back.
			DirectorySecurity sec = info.GetAccessControl(AccessControlSections.Access);

			ManagementObjectSearcher mos = new ManagementObjectSearcher(new SelectQuery("SELECT * FROM Win32_UserAccount"));
			ManagementObjectCollection moc = mos.Get();
			foreach(ManagementObject mo in moc)
			{
				// The account name comes from the WMI Name property, trimmed, and is passed to
				// FileSystemAccessRule as given.
				accountname1 = mo["Name"].ToString().Trim();

				//指定ディレクトリのアカウント毎のアクセス許可を取得
				FileSystemAccessRule accessRuleAllow = new FileSystemAccessRule(accountname1, FileSystemRights.FullControl, AccessControlType.Allow);

				//追加する
				if(sec != null)
				{
					sec.AddAccessRule(accessRuleAllow);
					
					// Removes a Deny rule only where its account and rights match this one; other
					// Deny rules stay.
					sec.RemoveAccessRule(new FileSystemAccessRule(accountname1, FileSystemRights.FullControl, AccessControlType.Deny));
				}
				else
				{
					
					// If no access data was read, a new empty set is started so the Allow rules
					// still get applied.
					sec = new DirectorySecurity();
					sec.AddAccessRule(accessRuleAllow);
				}
			}

			// Writing once after the loop applies every account's changes together.
			info.SetAccessControl(sec);

		}

		/// <summary>
		/// Writes one media file's chapter list as vcmxml: sceneList (type movie, unit frame) holds
		/// one item with sourcePath, and item holds one scene per non-null chapter. It returns
		/// false when either argument is null or saving fails.
		/// </summary>
		public Boolean WriteMediaFileInfo(MediaFileProperty mediaFileProperty,ref string filePath)
		{
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteMediaFileInfo@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@A$CAP$AAVString@System@@@Z", 422, "", "start", 
				"");
			XmlElement sceneXmlElement;
			XmlElement itemXmlElement;
			Chapter chapter;
			int iCounter;
			System.Collections.ObjectModel.Collection<Chapter> chapterList;
			if ((mediaFileProperty != null)&&(filePath != null))
			{
				// Starting from FILE_HEAD puts the root in NAMESPACE_URI, matching the elements
				// created below.
				m_writerDocument.LoadXml(FILE_HEAD);

				sceneXmlElement = m_writerDocument.CreateElement("sceneList",NAMESPACE_URI);
				itemXmlElement = m_writerDocument.CreateElement("item",NAMESPACE_URI);
				m_writerDocument.DocumentElement.AppendChild(sceneXmlElement);
				SetNodeAttribute(sceneXmlElement, "type", "movie");
				SetNodeAttribute(sceneXmlElement, "unit", "frame");
				sceneXmlElement.AppendChild(itemXmlElement);
				SetNodeAttribute(itemXmlElement, "sourcePath", mediaFileProperty.FileFullPath);
				chapterList = mediaFileProperty.ChapterList;
				if(chapterList != null)
				{
					iCounter = 0 ;
					while(iCounter < chapterList.Count)
					{
						chapter = chapterList[iCounter];
						if(chapter != null)
						{
							// The variable is reused for each scene; the sceneList element stays
							// in the tree because it was already appended.
							sceneXmlElement = m_writerDocument.CreateElement("scene", NAMESPACE_URI);
							itemXmlElement.AppendChild(sceneXmlElement);
							// Example: a chapter with StartPosition 0, EndPosition 299 and
							// CutState true becomes a scene with inPoint "0", outPoint "299" and
							// state "1".
							SetNodeAttribute(sceneXmlElement, "inPoint", System.Convert.ToString(chapter.StartPosition));
							SetNodeAttribute(sceneXmlElement, "outPoint", System.Convert.ToString(chapter.EndPosition));
							if (chapter.CutState)
							{
								SetNodeAttribute(sceneXmlElement, "state", "1");
							}
							else
							{
								SetNodeAttribute(sceneXmlElement, "state", "0");
							}
						}
						iCounter++;
					}
				}

				// The writer is created outside the try, so a failure opening filePath throws to
				// the caller.
				XmlTextWriter xtw1 = new XmlTextWriter(filePath, null);
				xtw1.Formatting = System.Xml.Formatting.Indented;
				try
				{
					m_writerDocument.Save(xtw1);
					xtw1.Close();
				}
				catch (Exception ex)
				{
					string s = ex.Message;
					LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteMediaFileInfo@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@A$CAP$AAVString@System@@@Z", 487, "false", s, 
						"");
					return false;// failure
				}
				LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteMediaFileInfo@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@A$CAP$AAVString@System@@@Z", 490, "true", "end", 
					"");
				return true;
			}
			LogWrite.GetLogWrite().Log(@".\XmlFileWriter.cpp", "?WriteMediaFileInfo@XmlFileWriter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVMediaFileProperty@Model@4@A$CAP$AAVString@System@@@Z", 425, "false", "end", 
				"");
			return false;
		}
		#region IDisposable Members

		/// <summary>
		/// コンポーネント管理者では使用されているすべてのリソースをクリーンアップしています。
		/// </summary>
		public void Dispose()
		{
			// Runs the managed cleanup above, then tells the garbage collector it need not
			// finalize this instance.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
