/*
 * Turns an exception and an optional memo into an Error XML element for a trace log. The
 * constructor copies the message, help link, stack trace and target method from the exception.
 * CreateNode then builds the Error element with Time and id attributes, an optional XML comment
 * holding the memo, an ErrorSource child (Message, Source, Method, HelpLink) and an ErrorCode
 * child (FileLine, StackTrace). The returned node is not inserted into the document, and its id
 * depends on how many children the document element has at creation time, so the caller should
 * append each node before creating the next.
 */
using System;
using System.Xml;

namespace Bravenia.UI.ResourceLoad {
    public class TraceLogExceptionArgument {
        private const string ERROR_NODE_DEFAULT_NAME = "Error";
        private const string MARK_ERROR_SOURCE = "ErrorSource";
        private const string MARK_MESSAGE = "Message";
        private const string MARK_SOURCE = "Source";
        private const string MARK_METHOD = "Method";
        private const string MARK_HELP_LINK = "HelpLink";
        private const string MARK_ERROR_CODE = "ErrorCode";
        private const string MARK_FILE_LINE = "FileLine";
        private const string MARK_STACK_TRACE = "StackTrace";
        private const string MARK_TIME = "Time";
        /// <summary>
        /// hh is the 12-hour clock with no AM/PM marker, so 01:05 and 13:05 both print as 01:05:xx.
        /// </summary>
        private const string TIME_FORMAT = "hh:mm:ss";
        private const string MARK_ID = "id";
        /// <summary>
        /// Used when there is no stack trace; ErrorLine then yields the text after its last colon,
        /// "line NONE".
        /// </summary>
        private const string DEFAUF_LAST_LINE = "<modoule>:line NONE";//XXX.cs:line 322
        private const string MARK_CHANGE_LINE = "\n";
        private const string MARK_DEVISION = ":";


        private Exception m_exception;
        private string m_memo = string.Empty;
        private string m_message = string.Empty;
        private string m_helpLink = string.Empty;
        private string m_stackTrace = string.Empty;
        private string m_Method = string.Empty;

        /// <summary>
        /// Exceptionクラス、メモデータを設定する
        /// </summary>
        /// <param name="exception">exception</param>
        /// <param name="memo">memo</param>
        public TraceLogExceptionArgument(Exception exception, string memo) {
            // A null exception throws in Initialized when Message is read.
            m_exception = exception;
            m_memo = memo;
            Initialized();
        }

        /// <summary>
        /// 初期化を行う
        /// </summary>
        private void Initialized() {
            m_message = m_exception.Message;
            m_helpLink = m_exception.HelpLink;
            m_stackTrace = m_exception.StackTrace;
            // TargetSite is null for an exception that was never thrown, so Method is left empty
            // in that case.
            m_Method = m_exception.TargetSite != null ? m_exception.TargetSite.ToString() : string.Empty;
        }

        /// <summary>
        /// エラーが起きているファイルの行を文字列で返す
        /// </summary>
        public string ErrorLine {
            get {
                return LastLine.Substring(LastLine.LastIndexOf(MARK_DEVISION) + 1);
            }
        }

        /// <summary>
        /// エラーが起きているファイルの行を返す
        /// </summary>
        private string LastLine {
            get {
                if (!string.IsNullOrEmpty(m_stackTrace)) {
                    // Takes the text after the last \n, which is the bottom frame of the trace.
                    // For a single-frame trace LastIndexOf returns -1, so the whole trace is used.
                    string input = m_stackTrace.Substring(m_stackTrace.LastIndexOf(MARK_CHANGE_LINE) + 1);
                    return input;
                }
                return DEFAUF_LAST_LINE;
            }
        }

        /// <summary>
        /// XmlDocumentに、XmlNodeを返す
        /// </summary>
        /// <param name="doc">XmlDocumentのインスタンス</param>
        public XmlNode CreateNode(XmlDocument doc) {
            XmlNode node = CreateParentNode(doc);

            XmlNode childNode1 = CreateErrorSourceNode(doc);

            XmlNode childNode2 = CreateErrorCodeNode(doc);

            // The memo becomes an XML comment placed first inside Error; a null or empty memo adds
            // nothing.
            if (!string.IsNullOrEmpty(m_memo)) {
                var c = doc.CreateComment(m_memo);
                node.AppendChild(c);
            }

            node.AppendChild(childNode1);

            node.AppendChild(childNode2);

            return node;
        }

        /// <summary>
        /// Errorノードを作成する
        /// </summary>
        /// <param name="doc">XmlDocumentのインスタンス</param>
        private XmlNode CreateParentNode(XmlDocument doc) {
            XmlNode node = doc.CreateElement(ERROR_NODE_DEFAULT_NAME);

            XmlAttribute xmlAt = doc.CreateAttribute(MARK_TIME);
            xmlAt.Value = DateTime.Now.ToString(TIME_FORMAT);
            node.Attributes.Append(xmlAt);

            XmlAttribute xmlAt1 = doc.CreateAttribute(MARK_ID);
            // id is one more than the document element's current child count of any node type; for
            // example, 3 existing children give "4". doc must already have a document element, or
            // this throws.
            xmlAt1.Value = Convert.ToString(doc.DocumentElement.ChildNodes.Count + 1);
            node.Attributes.Append(xmlAt1);

            return node;
        }

        /// <summary>
        /// ErrorSourceノードを返す
        /// </summary>
        /// <param name="doc">XmlDocumentのインスタンス</param>
        private XmlNode CreateErrorSourceNode(XmlDocument doc) {
            XmlNode retNode = doc.CreateElement(MARK_ERROR_SOURCE);
            XmlNode chlNode1 = doc.CreateElement(MARK_MESSAGE);
            chlNode1.InnerText = m_message;

            XmlNode chlNode2 = doc.CreateElement(MARK_SOURCE);
            // Source holds the type from TargetSite.ReflectedType, or stays empty when no method
            // is known.
            chlNode2.InnerText = m_exception.TargetSite != null ? m_exception.TargetSite.ReflectedType.ToString() : string.Empty;

            XmlNode chlNode3 = doc.CreateElement(MARK_METHOD);
            chlNode3.InnerText = m_Method;

            XmlNode chlNode4 = doc.CreateElement(MARK_HELP_LINK);
            chlNode4.InnerText = m_helpLink;

            retNode.AppendChild(chlNode1);

            retNode.AppendChild(chlNode2);

            retNode.AppendChild(chlNode3);

            retNode.AppendChild(chlNode4);

            return retNode;
        }

        /// <summary>
        /// ErrorCodeノードを返す
        /// </summary>
        /// <param name="doc">XmlDocumentのインスタンス</param>
        private XmlNode CreateErrorCodeNode(XmlDocument doc) {
            XmlNode retNode = doc.CreateElement(MARK_ERROR_CODE);
            XmlNode chlNode1 = doc.CreateElement(MARK_FILE_LINE);
            chlNode1.InnerText = ErrorLine;

            XmlNode chlNode2 = doc.CreateElement(MARK_STACK_TRACE);
            chlNode2.InnerText = m_stackTrace;
            retNode.AppendChild(chlNode1);

            retNode.AppendChild(chlNode2);
            return retNode;
        }
    }
}
