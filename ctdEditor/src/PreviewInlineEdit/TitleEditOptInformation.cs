namespace Bravenia.UI.Base.PreviewInlineEdit
{
    using System.Windows.Controls;
    /// <summary>
    /// this class store preview edit information of operation, including button and textbox
    /// </summary>
    internal class TitleEditOptInformation : OperationInformation
    {
        #region Fields
        /// <summary>
        /// store the information of old character of current textbox
        /// </summary>
        private string m_currentValue;

        /// <summary>
        /// -1 means no ID until the constructor sets it.
        /// </summary>
        private int m_matchingId = -1; 
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor, initialize OperationInformation's field
        /// </summary>
        /// <param name="matchingId">編集する文字列設定ID</param>
        /// <param name="type">the type of operation,such as button and textbox</param>
        /// <param name="menuFolderID">ID of current preview page</param>
        /// <param name="pType">preview type</param>
        /// <param name="page">preview page</param>
        /// <param name="currentValue">the information of old character of current textbox</param>
        public TitleEditOptInformation(int matchingId, OperationType type, uint menuFolderID, PreviewType pType, Page page, string currentValue)
            : base(type, menuFolderID, pType, page)
        {
            this.m_matchingId = matchingId;
            this.m_currentValue = currentValue;
        }
        #endregion

        #region Property
        /// <summary>
        /// 編集する文字列设定情报ID
        /// </summary>
        public int MatchingId
        {
            get
            {
                return m_matchingId;
            }
        }

        /// <summary>
        /// get the information of old character of current textbox
        /// </summary>
        public string CurrentValue
        {
            get
            {
                return this.m_currentValue;
            }
        } 
        #endregion
    }
}
