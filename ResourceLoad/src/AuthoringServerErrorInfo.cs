/*
 * Turns an authoring-server result code into a modal message box for the user. One lazily created
 * shared instance reads the application name and the generic unexpected-error text once, in its
 * constructor, from a StringLoader. ApplicationAuthoringServerErrorInfo is the entry point: it
 * moves the call onto the given window's dispatcher thread. GetAuthoringServerErrorInfo then picks
 * the message by result code. A fixed set of codes shows a resource string with an error icon,
 * ASR_OK shows nothing, and any other code shows the generic text with the numeric code embedded
 * and a warning icon.
 */
using System;
using System.Text;
using System.Windows.Threading;
using System.Windows;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.ResourceLoad
{
    public class AuthoringServerErrorInfo
    {
       #region Attributes
        /// <summary>
        /// Resource key of the generic message; its loaded text is used as a format string for
        /// codes that have no dedicated message.
        /// </summary>
        private const string ID_UNEXPECTED_ERROR_WITH_ID = "DISC_MSG_UNEXPECTED_ERROR_WITH_ID";
        private const string ID_AUTHORINGSERVER_ERROR_MEMORY_OUT = "DISC_MSG_UNEXPECTED_ERROR_NOT_ENOUGH_MEMORY";
        private const string ID_AUTHORINGSERVER_ERROR_NOT_SUPPORT = "DISC_MSG_UNEXPECTED_ERROR_NOT_SUPPORT_FORMAT_OF_CONTENT";

        private const string ID_DISC_MSG_UNEXPECTED_ERROR_NOT_FOUND_MENU_DATA = "DISC_MSG_UNEXPECTED_ERROR_NOT_FOUND_MENU_DATA";
        private const string ID_DISC_MSG_TEMPLATE_NOT_FOUND = "DISC_MSG_TEMPLATE_NOT_FOUND";

        private const string ID_DISC_MSG_UNEXPECTED_ERROR_NOT_SUPPORT_FORMAT_OF_CONTENT = "DISC_MSG_UNEXPECTED_ERROR_NOT_SUPPORT_FORMAT_OF_CONTENT";

        private static AuthoringServerErrorInfo m_AuthoringServerErrorInfo = null;
        private string m_ApplicationName = string.Empty;
        private string m_UnexpectedErrorWithID = string.Empty;

        private string ID_APPLICATION_NAME = "DISC_COMMON_PROGRAM_NAME";
        private StringLoader m_StringLoader = new StringLoader();

        /// <summary>
        /// Matches GetAuthoringServerErrorInfo so that method can be passed to
        /// Dispatcher.BeginInvoke, which takes a Delegate.
        /// </summary>
        private delegate void GetAuthoringServerErrorInfoDelegate(ASProxy.AuthoringServerResult result);
        #endregion

        #region Implementation   

        /// <summary>
        /// Private, so instances come only from GetAuthoringServerErrorInfoObject; the resource
        /// strings are read here once and reused for every later message.
        /// </summary>
        private AuthoringServerErrorInfo() 
        {
            InitializationResource();
        }
        public static AuthoringServerErrorInfo GetAuthoringServerErrorInfoObject()
        {
            // Created on the first call; later calls return the same object with its already
            // loaded strings.
            if (m_AuthoringServerErrorInfo == null)
            {
                m_AuthoringServerErrorInfo = new AuthoringServerErrorInfo();
            }
            return m_AuthoringServerErrorInfo;
        }
        private void InitializationResource()
        {
            m_ApplicationName = m_StringLoader.GetString(ID_APPLICATION_NAME);
            m_UnexpectedErrorWithID = m_StringLoader.GetString(ID_UNEXPECTED_ERROR_WITH_ID);
        }
        /// <summary>
        /// show warning messasge box for unknow error code
        /// </summary>
        /// <param name="result">data for message box</param>
        private void DisPlayAuthoringServerUnknowErrorInfo(ASProxy.AuthoringServerResult result, MessageBoxImage messageResult)
        {
            string errorMessage = string.Empty;
            // Builds the code text from StringLoader.ERROR_ID_FORMAT, the authoring-server id and
            // the result's numeric value as a 16-bit integer. That text is then inserted into the
            // generic message as argument 0.
            errorMessage = string.Format(StringLoader.ERROR_ID_FORMAT,
                                          StringLoader.AUTHORING_SERVER_ID.ToString(),
                                          Convert.ToInt16(result));
            errorMessage = string.Format(m_UnexpectedErrorWithID, errorMessage);

            MessageBox.Show(errorMessage, m_ApplicationName, MessageBoxButton.OK, messageResult);
        }
        /// <summary>
        /// show warning messasge box for known error code
        /// </summary>
        /// <param name="errorIDinfo">data for message box</param>

        private void DisPlayAuthoringServerErrorInfo(string errorIDinfo, MessageBoxImage messageResult)
        {
            // errorIDinfo is a resource key, not display text; the string looked up for it is what
            // appears in the box.
            string errorMessage = m_StringLoader.GetString(errorIDinfo);

            MessageBox.Show(errorMessage, m_ApplicationName, MessageBoxButton.OK, messageResult);
        }
        /// <summary>
        /// show AuthoringServer's error info 
        /// </summary>
        /// <param name="result">data for different error info warning message box</param>
        /// <param name="windowDispatcher">informatino for UI Dispatcher </param>

        public void ApplicationAuthoringServerErrorInfo(ASProxy.AuthoringServerResult result, Dispatcher windowDispatcher)
        {
            // With a null dispatcher nothing is shown and no exception is raised.
            if (windowDispatcher != null)
            {
                // On the dispatcher's own thread the box is shown synchronously; from any other
                // thread the call is queued at Send priority, and this method returns before the
                // box appears.
                if (windowDispatcher.CheckAccess())
                {
                    GetAuthoringServerErrorInfo(result);
                    return;
                }
                else
                {
                    windowDispatcher.BeginInvoke(DispatcherPriority.Send, (GetAuthoringServerErrorInfoDelegate)GetAuthoringServerErrorInfo, result);
                }
            }
        }
		private void GetAuthoringServerErrorInfo(ASProxy.AuthoringServerResult result)
        {
            // Several codes share a message. MENU_ROOT_COUNT_UNMATCH and MENU_NOT_MATCH both show
            // the unsupported-format text, and MENU_NOT_FOUND and TEMPLATE_TYPE_NOT_MATCH both
            // show the menu-data-not-found text.
            switch (result)
            {   
                case ASProxy.AuthoringServerResult.ASR_ERR_MENU_ROOT_COUNT_UNMATCH:		// 0x704
                    DisPlayAuthoringServerErrorInfo(ID_DISC_MSG_UNEXPECTED_ERROR_NOT_SUPPORT_FORMAT_OF_CONTENT ,MessageBoxImage.Error);
                    break;

                case ASProxy.AuthoringServerResult.ASR_ERR_NOT_ENOUGH_MEMORY:		// 0x700
                    DisPlayAuthoringServerErrorInfo(ID_AUTHORINGSERVER_ERROR_MEMORY_OUT,MessageBoxImage.Error);
                    break;
                case ASProxy.AuthoringServerResult.ASR_ERR_MENU_NOT_FOUND:			// 0x709
                    DisPlayAuthoringServerErrorInfo(ID_DISC_MSG_UNEXPECTED_ERROR_NOT_FOUND_MENU_DATA,MessageBoxImage.Error);
                    break;
                case ASProxy.AuthoringServerResult.ASR_ERR_TEMPLATE_FILE_NOT_FOUND:	// 0x70A
                    DisPlayAuthoringServerErrorInfo(ID_DISC_MSG_TEMPLATE_NOT_FOUND,MessageBoxImage.Error);
                    break;
                case ASProxy.AuthoringServerResult.ASR_ERR_TEMPLATE_TYPE_NOT_MATCH:	// 0x70B
                    DisPlayAuthoringServerErrorInfo(ID_DISC_MSG_UNEXPECTED_ERROR_NOT_FOUND_MENU_DATA,MessageBoxImage.Error);
                    break;
                case ASProxy.AuthoringServerResult.ASR_ERR_MENU_NOT_MATCH:			// 0x708
                    DisPlayAuthoringServerErrorInfo(ID_DISC_MSG_UNEXPECTED_ERROR_NOT_SUPPORT_FORMAT_OF_CONTENT,MessageBoxImage.Error);
                    break;

                // Success is silent, so callers may pass every result through without checking it
                // first.
                case ASProxy.AuthoringServerResult.ASR_OK:
                    break;
                // Any code not listed above reaches the generic message with its numeric code and
                // a warning icon instead of an error icon.
                default:
                    DisPlayAuthoringServerUnknowErrorInfo(result, MessageBoxImage.Warning);
                    break;
            }
        }
        #endregion
    }
}
