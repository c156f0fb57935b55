/*
 * Appends trace messages and exception reports to one XML log file in the temp folder, usually
 * through the shared instance from TraceLogFile. Each WriteLog call takes a static lock and gets
 * the document from LogDoc, which loads the file or builds a new one with CreateNewDoc. It then
 * appends one node under the root, saves, and drops the cached document so the next call reads the
 * file afresh. When building or appending a node fails, the file is deleted and the entry is
 * written into a newly created document, so earlier entries are lost. A multi-value converter that
 * joins two bound values as "name(count)" shares the file.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Reflection;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;

namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// App TraceLog 
    /// </summary>
    public class FileTraceLog
    {
        #region const member
        /// <summary>
        /// Joined to Path.GetTempPath() in LogFileName, so every instance in the process, and any
        /// other process with the same temp folder, writes the same file.
        /// </summary>
        private const string LOG_FILE_DEFAULT_NAME = @"log.xml";
        private const string ROOT_NODE_DEFAULT_NAME = "TemujinLogTrace";
        private const string ERROR_NODE_DEFAULT_NAME = "Error";
        private const string MEMO_NODE_DEFAULT_NAME = "Memo";
        private const string MESSAGE_NODE_DEFAULT_NAME = "Message";
        private const string HELPLINK_NODE_DEFAULT_NAME = "HelpLink";
        private const string SOURCE_NODE_DEFAULT_NAME = "Source";
        private const string STACKTRACE_NODE_DEFAULT_NAME = "StackTrace";
        private const string FUNCTION_NODE_DEFAULT_NAME = "Function";
        private const string MARK_XML_FILE = "xml";
        /// <summary>
        /// Data of the processing instruction that CreateNewDoc places before the root element of a
        /// new log.
        /// </summary>
        private const string ADITIONAL_MESSAGE_OF_LOG = "version=\"1.0\" encoding=\"UTF-8\"";

        #region xmlFile
        private const string REATE_DATE = "CreateDate";
        private const string COMPANY = "Company";
        private const string PRODUCT = "Product";
        private const string VERSION = "Version";
        #endregion

        #region Trace 
        private const string MARK_TRACE = "Trace";
        private const string MARK_TIME = "Time";
        /// <summary>
        /// Twelve-hour clock with no AM or PM marker: an entry written at 14:05:09 gets
        /// Time="02:05:09", the same as one written at 02:05:09.
        /// </summary>
        private const string TIME_FORMAT = @"hh:mm:ss";
        private const string MARK_ID = "id";
        #endregion

        #region 
        private const string WRITE_LOG_ERROR_A = "format string or args is Null";
        private const string WRITE_LOG_ERROR_B = "the WriteMessage's Error";
        #endregion

        #endregion

        #region member
        /// <summary>
        /// Cached document; it is null between calls because every WriteLog clears it in its
        /// finally block, and LogDoc fills it again on first use.
        /// </summary>
        private XmlDocument m_logdoc;
        private string m_logfileName = string.Empty;
        #endregion

        #region Construct
        public FileTraceLog()
        {

        }
        #endregion

        #region Property LogFileName

        /// <summary>
        /// Also sets m_logfileName; LogDoc reads the path through this getter.
        /// </summary>
        public string LogFileName
        {
            get
            {
                m_logfileName =Path.Combine(Path.GetTempPath(), LOG_FILE_DEFAULT_NAME);
                return m_logfileName;
            }
        }
        #endregion

        #region Property LogDoc
        /// <summary>
        /// Loads the existing file or creates a new document on first access after the cache was
        /// cleared. A file that is not well-formed XML makes Load throw; the node builders catch
        /// that, delete the file and retry.
        /// </summary>
        private System.Xml.XmlDocument LogDoc
        {
            get
            {
                if (m_logdoc == null)
                {
                    m_logdoc = new XmlDocument();

                    if (File.Exists(LogFileName))
                    {
                        m_logdoc.Load(LogFileName);
                    }
                    else
                    {
                        //create new one
                        CreateNewDoc();
                    }
                }

                return m_logdoc;
            }
        }

        #endregion

        #region Check File

        private void CheckFile()
        {
        }
        #endregion

        #region CreateNewDoc
        /// <summary>
        /// Create new one
        /// </summary>
        private void CreateNewDoc()
        {
            // Only LogDoc calls this, right after m_logdoc is assigned, so the document is empty
            // here; it gets the processing instruction first and then the root element carrying
            // creation date, company, product and version.
            System.Xml.XmlProcessingInstruction ins = m_logdoc.CreateProcessingInstruction(MARK_XML_FILE, ADITIONAL_MESSAGE_OF_LOG);

            m_logdoc.AppendChild(ins);

            #region RootNode
            System.Xml.XmlNode rootnode = m_logdoc.CreateElement(ROOT_NODE_DEFAULT_NAME);

            // add Aribute ("CreateDate=DateTime","Company="xx.comxxx"","Product="XXX.exe","Version="XX"")
            System.Xml.XmlAttribute Attdate = m_logdoc.CreateAttribute(REATE_DATE);
            // Uses the short date pattern of the current culture, so the text form differs between
            // machines.
            Attdate.Value = DateTime.Now.ToShortDateString();

            // GetExecutingAssembly is the assembly containing this class, so company, product and
            // version come from its file version info, not from the host program's.
            Assembly asmbly = Assembly.GetExecutingAssembly();
            System.Diagnostics.FileVersionInfo asmblyInfo=FileVersionInfo.GetVersionInfo(asmbly.Location);

            System.Xml.XmlAttribute AttCompany = m_logdoc.CreateAttribute(COMPANY);
            AttCompany.Value = asmblyInfo.CompanyName;

            System.Xml.XmlAttribute AttProduct = m_logdoc.CreateAttribute(PRODUCT);
            AttProduct.Value = asmblyInfo.ProductName;

            System.Xml.XmlAttribute AttVersion = m_logdoc.CreateAttribute(VERSION);
            AttVersion.Value = asmblyInfo.ProductVersion;

            rootnode.Attributes.Append(Attdate);
            rootnode.Attributes.Append(AttCompany);
            rootnode.Attributes.Append(AttProduct);
            rootnode.Attributes.Append(AttVersion);

            m_logdoc.AppendChild(rootnode);
            #endregion

        }
        #endregion

        #region create error node
        /// <summary>
        /// Create error node
        /// </summary>
        /// <param name="exception">exception</param>
        /// <param name="memoMsg">memo</param>
        private void CreateErrorNode(Exception exception,string memoMsg)
        {
            try
            {
                // TraceLogExceptionArgument builds the error element from the exception and memo
                // against this document; it is appended after any existing entries.
                TraceLogExceptionArgument tracelogexparg = new TraceLogExceptionArgument(exception, memoMsg);

                XmlNode errorNode = tracelogexparg.CreateNode(LogDoc);

                LogDoc.DocumentElement.AppendChild(errorNode);
            }
            catch
            {
                // Any failure above, such as an unreadable file or a document with no root
                // element, deletes the log file (FileInfo.Delete does nothing if it is missing)
                // and clears the cache so LogDoc builds a fresh document. The entry is then
                // written again.
                FileInfo file = new FileInfo(LogFileName);
                file.Delete();

                m_logdoc = null;

                CreateErrorNode(exception, memoMsg);
            }
        }
        #endregion

        #region create message node
        /// <summary>
        /// Create a Tankmessage Node
        /// </summary>
        /// <param name="message"></param>
        private void CreateMessageNode(string message)
        {
            try
            {
                XmlDocument logDoc = LogDoc;

                XmlNode node = logDoc.CreateElement(MARK_TRACE);
                XmlAttribute att = logDoc.CreateAttribute(MARK_TIME);

                att.Value = System.DateTime.Now.ToString(TIME_FORMAT);
                node.Attributes.Append(att);

                //Add att ID
                XmlAttribute IDAtt = logDoc.CreateAttribute(MARK_ID);
                // Counts every child of the root, error entries included, before this node is
                // added: with three entries present, the new Trace element gets id="4".
                IDAtt.Value = System.Convert.ToString(logDoc.DocumentElement.ChildNodes.Count + 1);
                node.Attributes.Append(IDAtt);

                //add node message

                XmlNode tempNote = logDoc.CreateComment(message);
                // The message is kept as an XML comment inside the Trace element, not as element
                // text.
                node.AppendChild(tempNote);

                LogDoc.DocumentElement.AppendChild(node);
            }
            catch
            {
                FileInfo file = new FileInfo(LogFileName);
                file.Delete();

                m_logdoc = null;
                CreateMessageNode(message);
            }
        }
        #endregion

        #region Property TraceLogFile
        /// <summary>
        /// Static, so it serializes singleton creation and every write from every instance, not
        /// only those from the shared one.
        /// </summary>
        private static readonly object m_lockKey = new object();
        private static FileTraceLog m_fileTraceLog = null;
        /// <summary>
        /// Creates the shared instance on first use under the lock; the public constructor still
        /// allows other instances, which use the same file and lock.
        /// </summary>
        public static FileTraceLog TraceLogFile
        {
            get
            {
                lock (m_lockKey)
                {
                    if (m_fileTraceLog == null)
                    {
                        m_fileTraceLog = new FileTraceLog();
                    }
                    return m_fileTraceLog;
                }
            }
        }

        #endregion

        #region write message
        #region public partial
        /// <summary>
        /// add message to Tracelog
        /// </summary>
        /// <param name="msg">message string</param>
        public void WriteLog(string msg)
        {
            // The lock is held across load, append and save. The finally clears the cache even
            // when Save throws, and that exception reaches the caller.
            lock (m_lockKey)
            {
                try
                {
                    CheckFile();
                    CreateMessageNode(msg);
                    LogDoc.Save(LogFileName);
                }
                finally
                {
                    m_logdoc = null;
                }
            }
        }

        /// <summary>
        /// use format ways to write log
        /// </summary>
        /// <param name="format">logFormat</param>
        /// <param name="args">params</param>
        public void WriteLog(string format, params object[] args)
        {
            // A null provider makes AppendFormat use the current culture.
            WriteLog(null, format, args);
        }

        /// <summary>
        /// use format ways to write log,trans something 
        /// </summary>
        /// <param name="provider">provider</param>
        /// <param name="format">logFormat</param>
        /// <param name="args">params</param>
        public void WriteLog(System.IFormatProvider provider, string format, params object[] args)
        {
            try
            {
                // A null format or a null argument array first writes a fixed notice entry.
                if (format == null || args == null)
                {
                    WriteLog(WRITE_LOG_ERROR_A);
                }

                // Initial capacity only: a 20-character format with three arguments reserves 44
                // characters, and the builder grows as needed.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(format.Length + (args.Length * 8));

                sb.AppendFormat(provider, format, args);
                WriteLog(sb.ToString());
            }
            catch (Exception exception)
            {
                // A failure in formatting or writing, for example a FormatException from "{1}"
                // with one argument, is logged as an exception entry with a fixed memo instead of
                // reaching the caller.
                WriteLog(exception, WRITE_LOG_ERROR_B);
            }
        }

        #region write error log
        /// <summary>
        /// Exceptionlog
        /// </summary>
        /// <param name="exception"></param>
        public void WriteLog(Exception exception, string memoMsg)
        {
            lock (m_lockKey)
            {
                // A null exception writes nothing and leaves the file untouched.
                if (exception != null)
                {
                    try
                    {
                        CheckFile();
                        CreateErrorNode(exception, memoMsg);
                        LogDoc.Save(LogFileName);
                    }
                    finally
                    {
                        m_logdoc = null;
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion

    }

    public class AlbumNameConverter:IMultiValueConverter
    {
        /// <summary>
        /// Every parameter value, null included, produces the same text: values "Trip" and 12 give
        /// "Trip(12)". At least two values are needed, and a parameter that is not a string makes
        /// the cast throw.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string add = string.Empty;
            switch((string)parameter)
            {
                case "FormatNormal":
                    add = values[0].ToString() + "(" + values[1].ToString() + ")";
                    break;
                case "FormatNameAndNum":
                    add = values[0].ToString() + "(" + values[1].ToString() + ")";
                    break;
                default:
                    add = values[0].ToString() + "(" + values[1].ToString() + ")";
                    break;    
            }

            return add;
        }
        /// <summary>
        /// Splits on single spaces, so "Trip (12)" gives the two parts "Trip" and "(12)"; a null
        /// value makes Split throw.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            string strvalue = (string)value;
            string[] strlist = strvalue.Split(' ');
            return strlist;
        }
    }
}
