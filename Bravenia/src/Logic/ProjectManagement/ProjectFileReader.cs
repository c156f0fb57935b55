/*
 * Base class that loads a project XML file and fills a TemujinProjectData through the subclass's
 * parse methods, returning an int code: 0 for success, 3 for an unreadable file, 4 for a missing
 * file, 5 when the video system differs, and 7 for an unknown project. ReadProjectFile loads the
 * document and builds a namespace manager for the temujin prefix. It then asks JudgeProjectType,
 * clears the project on the UI thread, parses the disc model and then the contents model, and
 * copies m_fileList to the caller. SetDispatcher must be given a dispatcher before reading, and
 * ReadProjectFile must run off that dispatcher's thread, since it blocks on addTrayContentEvent
 * until the UI thread has done the posted work.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;

using System.Xml;

using System.Windows.Threading;

using Temujin.Model;
using Bravenia.Utility;


namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// Xml£Ø±ÛÇà××ê baseÂî¼
	/// </summary>
	public abstract class ProjectFileReader : IDisposable
	{
		/// <summary>Xml namespace URI</summary>
		protected const string XML_NAMESPACE_URI = "http://xmlns.vendor.example/vcm";
		/// <summary>Xml namespace prefix</summary>
		protected const string XML_NAMESPACE_PREFIX = "temujin";
		/// <summary>Xml root node</summary>
		protected const string XML_NODE_ROOT = "/temujin:vcmxml";

		/// <summary>ÏúÃîåÐÄë¸ÄÐÜÂâ××ê</summary>
		protected XmlNamespaceManager m_nsmgr;
		/// <summary>Xml Document</summary>
		protected XmlDocument m_xmlDocument;

		/// <summary>ÍÉ±Û¼ÐÝÊ³»</summary>
		protected ArrayList m_damagedFileList;
		/// <summary>ÍÉ±Û¼ÐÝÊ³»</summary>
		protected ArrayList m_fileList;

		/// <summary> DISC ÊÔ×Ó±Ô </summary>
		protected DISC_FORMAT m_discType;

		/// <summary> å¸ÄÐÓË±Û¼ÐÞù°â </summary>
		protected string m_projectFilePath;

		//Äö½Ñ£èÌú
		/// <summary> Ë±Û¼ÐÄö½Ñ</summary>
		protected const int CANT_OPEN_FILES = 3;
		/// <summary> Ë±Û¼ÐÑé½Ñ</summary>
		protected const int CANT_FIND_FILES = 4;
		/// <summary> NTSC PALÄøÀÄÂÀ×Ô²° ÓÔ½è ÞÉ¼á </summary>
		protected const int DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN = 5;
		/// <summary> ÎÏÀô ÞÉ¼á </summary>
		protected const int SUCCESS = 0;
		/// <summary>æß·º½Ñ</summary>
		protected const int PROJECT_ERROR_UNKNOWN = 7;

		/// <summary>UI Dispather</summary>
		protected Dispatcher m_uiDispatcher;

		/// <summary>tray delegateÔ½·¼Ì¬Ïí¸ìàÓ´¹äÖ</summary>
		protected EventWaitHandle addTrayContentEvent;

		/// <summary>ÈçÍê×Ü±ÌÜ¶ð¢ í¾çôÄ÷Í£H ¸È×ö±Û¼ÐÉÌóç»</summary>
		protected abstract int ParseDiscModelPart(DiscModel discModel);

		/// <summary>ÈçÍê×Ü±ÌÜ¶ð¢ »</summary>
		protected abstract int ParseContentsModelPart(ContentsModel contentsModel);

		/// <summary>JudgeProjectType</summary>
		protected abstract bool JudgeProjectType();

		/// <summary>
		/// Xml±Û¼Ð±üÜÅ
		/// </summary>
		public ProjectFileReader()
		{
			m_projectFilePath = string.Empty;

			//XmlÕÄöã½ãÛÍ
			m_xmlDocument = new XmlDocument();
			// With no resolver, Load does not fetch external resources such as DTDs or external
			// entities named in the file.
			m_xmlDocument.XmlResolver = null;

			//ÏÕÂÆ»
			m_fileList = new ArrayList();

			//ÞÉàÓÏÕÂÆ»
			m_damagedFileList = new ArrayList();

			//ÈçÞû¾ç×Ü±ÌÄÖàÓ´¹äÖÞÉ¼á£èë©
			//Èçå÷àÞû¡
			addTrayContentEvent = new EventWaitHandle(false, EventResetMode.AutoReset);

			//ÍÜÌå¾ç
			m_uiDispatcher = null;
		}

		/// <summary>
		/// NOXRM*>ÍÜÌå¾ç·¸Ç¡Ææ½Ø·¾¶Í£ÊÈÌåóì»¶ôÓÀÓíðË²½Ê±ùÕùÞÅæàÜÅí¥ÑÇ»Óé½Ê·¸Ç¡°ÐÆëõÕ¼ÅÆÐÞù°â³ÍÏ¤»Í£ÊÈÌåó쾨½Ì¬¡°½Ëé¡
		/// </summary>
		/// <remarks>
		/// 1)>ÍÜÌå¾ç·¸Ç¡Ææ½Ø·¾¶Í£ÊÈÌåóì»¶ôÓÀÓíðË²½Ê±ùÕùÞÅæàÜÅí¥ÑÇ»
		///		>çÇìÕÝüË¡î¼î² < >
		///		>> < }< >
		///		>>> < < >
		///		>>> < < A:\test.project < >
		///		>>> < < >
		///		< < < >
		/// 2)>ÏÕÂÆ»ßîùÕ "m_discFormat"å»ÞÁÄ¹ÐÓÒÖöã½Ó½Ê·¸Ç¡
		/// </remarks>
		/// <param name="projectData"></param>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public int ReadProjectFile(TemujinProjectData projectData, string filePath, ref ArrayList needConvertedFileList)
		{
			// A null project or path skips everything and returns CANT_FIND_FILES, the same code
			// as a path that does not exist.
			if (null != projectData && null != filePath)
			{
				LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?ReadProjectFile@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FQ$AAMHP$AAVTemujinProjectData@Model@4@P$AAVString@System@@A$CAP$AAVArrayList@Collections@8@@Z", 57, filePath, "start", "");
				//ÈçÂøö½¼þ³éË±Û¼Ð«Ó
				FileInfo fInfo = new FileInfo(filePath);
				if (true != fInfo.Exists)
				{
					return ProjectFileReader.CANT_FIND_FILES;
				}

				//N_FILE200966É¾¶ÍÌÁÊ¡ÇÅ
				//«ÑÉý±Û¼ÐÒÖ°óÊ¾ù¼üÜ¶ð¢ÙìÙÏÍ£H Ë±Û¼ÐÇúñÑÒÖòÛÜÜ½âÒ´Ò³ÏÊ¾ù¼üÆæêÛ¸
				try
				{
					m_xmlDocument.Load(filePath);
					// The path is recorded only after a successful load, so it keeps its earlier
					// value when loading fails.
					m_projectFilePath = filePath;
				}
				catch (Exception ex)
				{
					LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?ReadProjectFile@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FQ$AAMHP$AAVTemujinProjectData@Model@4@P$AAVString@System@@A$CAP$AAVArrayList@Collections@8@@Z", 73, "error", ex.Message, "");
					// Any load failure, whether I/O or malformed XML, is logged and reported as
					// CANT_OPEN_FILES without touching the project data.
					return CANT_OPEN_FILES;
				}


				//ÞÉàÓÍÈçÜ¶ð¢ÞÁÞÁ
				//XmlÈçÜ¶ð¢ó쾨½Ì¬Ë±Û¼Ðó×îÚåêÛ¸
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(m_xmlDocument.NameTable);
				// Kept in m_nsmgr so that subclass queries can use the temujin prefix bound on the
				// next line.
				m_nsmgr = nsmgr;
				nsmgr.AddNamespace(XML_NAMESPACE_PREFIX, XML_NAMESPACE_URI);
				//òðúñÙìÙÏæÄ°
				if (true != JudgeProjectType())
				{
					return PROJECT_ERROR_UNKNOWN;
				}

				//Òï£ÒµëÏÍùóËÄãÈçÜ¶ð¢ÆæàÓ´¹äÖÇåú¯
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateClearProjectData(this.ClearProjectData), projectData);
				// The event is auto-reset, so one Set from ClearProjectData releases this single
				// wait. The disc model is therefore parsed only after the old project data has
				// been cleared.
				addTrayContentEvent.WaitOne();

				int returnValue = SUCCESS;
				//×Ü±ÌÞÉìÒ½ð×îÚåÈÎÜÅÙÜõö²ÞÐÏÜÛâ
				int errCode = ParseDiscModelPart(projectData.GetDiscModel());
				// Code 5 is remembered and parsing continues, so the contents are still read and 5
				// is returned at the end. Any other nonzero code, such as 7, returns at once with
				// the contents untouched, and a contents error overrides a pending 5.
				if (SUCCESS != errCode)
				{
					if (DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN == errCode)
					{
						returnValue = DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN;
					}
					else
					{
						//NOT_NTSC_PAL_OLDÝ¥ÈçÆÑÈçå¡ÞÁ
						return errCode;
					}
				}

				//Òï£ÒµëÏÍùóËÄãÈçÜ¶ð¢ÙìÙÏ ÑëïÜÞÓÍÙÇåú¯
				//...ðð³ð·»ÏÂË±Ï¯ÇæÈÊ½è
				//³ÍÕ½ðð³ðó쾨½ÌÇÅÈçùÂËä½ âÝßÆÇÐÚå
				errCode = ParseContentsModelPart(projectData.GetContentsModel());
				if (SUCCESS != errCode)
				{
					return errCode;
				}


				IDisposable disposable = m_nsmgr as IDisposable;
				if (null != disposable)
				{
					disposable.Dispose();
				}

				//NOXRM*543ùÕùßÚùÕË¡í¥P>
				for (int i = 0; i < m_fileList.Count; i++)
				{
					// Entries are appended to the caller's list, which is not cleared first and
					// must not be null. This point is reached only for a result of 0 or 5.
					needConvertedFileList.Add(m_fileList[i]);
				}
				string strLog = "";
				LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?ReadProjectFile@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FQ$AAMHP$AAVTemujinProjectData@Model@4@P$AAVString@System@@A$CAP$AAVArrayList@Collections@8@@Z", 125, strLog, "end", strLog);
				return returnValue;

			}
			return CANT_FIND_FILES;

		}

		/// <summary>
		/// UIÍÜÌå¾ç
		/// </summary>
		/// <param name="uiDispatcher"></param>
		/// <returns></returns>
		public bool SetDispatcher(Dispatcher uiDispatcher)
		{
			// A null dispatcher is refused with false, and any dispatcher set before is kept.
			if (null != uiDispatcher)
			{
				m_uiDispatcher = uiDispatcher;
				return true;
			}
			return false;
		}

		/// <summary>
		/// ÅÄÈÈÏíðéßîùÕòÇå»ÜÅÙÜõö
		/// 190º½08³ùýÌÝ¯ÙìÍÉ±Û¼ÐÈçÖììó쾨½
		/// </summary>
		/// <param name="xmlNode">XmlÈçÜ¶ð¢</param>
		/// <param name="attrName">ßîùÕÇå</param>
		/// <returns>ßîùÕòÇå»ÜÅÙÜõö</returns>
		protected string GetAttributeValue(XmlNode xmlNode, string attrName)
		{
			string debugStr = "";
			Exception exception = null;
			debugStr = "";
			LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?GetAttributeValue@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FI$AAMP$AAVString@System@@P$AAVXmlNode@Xml@6@P$AAV56@@Z", 131, debugStr, "start", debugStr);
			try
			{
				// Returns the attribute's value, or an empty string when the attribute is absent.
				// Any exception, such as one from a null node, is logged and also gives the empty
				// string, so callers cannot tell a missing attribute from a failure.
				if (null != xmlNode.Attributes[attrName])
				{
					LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?GetAttributeValue@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FI$AAMP$AAVString@System@@P$AAVXmlNode@Xml@6@P$AAV56@@Z", 136, xmlNode.Attributes[attrName].Value, "end", "");
					return xmlNode.Attributes[attrName].Value;
				}
			}
			catch (Exception temp)
			{
				exception = temp;
				LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?GetAttributeValue@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FI$AAMP$AAVString@System@@P$AAVXmlNode@Xml@6@P$AAV56@@Z", 142, "", exception.Message, "");
			}
			debugStr = "";
			LogWrite.GetLogWrite().Log(".\\ProjectFileReader.cpp", "?GetAttributeValue@ProjectFileReader@ProjectManagement@Logic@Temujin@@$$FI$AAMP$AAVString@System@@P$AAVXmlNode@Xml@6@P$AAV56@@Z", 144, debugStr, "end", debugStr);
			return string.Empty;
		}

		/// <summary>
		/// The shooting date as the model keeps it (TakenTime): the date written in US culture,
		/// whatever the culture of the machine.
		/// </summary>
		protected string GetUSCultureDateTime(DateTime dateTime)
		{
			// Formats with the en-US culture's default pattern, month before day and a 12-hour
			// clock with AM/PM, so the text is the same on every machine.
			return dateTime.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US"));
		}

		/// <summary>
		/// GetDiscType
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		protected DiscType GetDiscType(DISC_FORMAT format)
		{
			// Only the three DVD formats map across; every other DISC_FORMAT value gives
			// NONE_TYPE.
			switch (format)
			{
				case DISC_FORMAT.DVD_R:
					return DiscType.DVD_R;
				case DISC_FORMAT.DVD_RW:
					return DiscType.DVD_RW;
				case DISC_FORMAT.DVD_DL:
					return DiscType.DVD_DL;
			}
			return DiscType.NONE_TYPE;
		}

		/// <summary>
		/// å½½Ð½ÄáÄæÈïÀ»òÌÜ¶ð¢ÞåÑÇ
		/// </summary>
		/// <param name="projectData"></param>
		protected virtual void ClearProjectData(TemujinProjectData projectData)
		{
			// Uses the same marshalling as the subclass helpers: it clears and sets the event on
			// the dispatcher thread, and otherwise re-queues itself at SystemIdle priority. The
			// Set here is what releases the WaitOne in ReadProjectFile.
			if (m_uiDispatcher.CheckAccess())
			{
				projectData.ClearCurrentProjectData();
				addTrayContentEvent.Set();
			}
			else
			{
				m_uiDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new UpdateClearProjectData(this.ClearProjectData), projectData);
			}
		}

		#region Dispose Region

		/// <summary>
		/// Dispose with ungenerated argument.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Each member is disposed only when its runtime type implements IDisposable; the
			// others are skipped.
			if (disposing)
			{
				//XmlÈçÜ¶ð¢
				if (m_xmlDocument is IDisposable)
				{
					((IDisposable)m_xmlDocument).Dispose();
				}
				//ÏÕÂÆ»
				if (m_fileList is IDisposable)
				{
					((IDisposable)m_fileList).Dispose();
				}
				//ÞÉàÓÏÕÂÆ»
				if (m_damagedFileList is IDisposable)
				{
					((IDisposable)m_damagedFileList).Dispose();
				}
			}
		}

		/// <summary>
		/// Dispose generated by invocation.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Delegate update
		/// <summary>
		/// å½½Ð½ÄáÄæÈïÀ»òÌÜ¶ð¢ÞåÑÇ delegate
		/// </summary>
		protected delegate void UpdateClearProjectData(TemujinProjectData projectData);

		#endregion
	}

	#region ÞåÖ¸ÑÇæÝÌ§ÓÁÙìÙÏ

	/// <summary>
	/// ÞåÖ¸ÑÇæÝÌ§ÓÁÙìÙÏ
	/// </summary>
	class ConvertedFile
	{
		/// <summary>
		/// ÞåÖ¸ÑÇæÝÆÅñ·¾¶
		/// </summary>
		public string sourcePath;

		/// <summary>
		/// ÞåÖ¸ÑÇæÝÈ»ðó·¾¶
		/// </summary>
		public string convertedPath;

		/// <summary>
		/// ¹ñïÄ
		/// </summary>
		public ConvertedFile()
		{
			// Both paths start empty, not null.
			string val = "";
			sourcePath = val;
			convertedPath = val;
		}

	}

	#endregion

}
