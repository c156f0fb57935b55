namespace Temujin.Model
{
    /// <summary>
    /// One error of the online album service: the album it happened on, the error and the
    /// service's own error number.
    /// </summary>
    public class ErrorEvent
    {
        private OnlineServiceErrorEnum m_ErrorCode = OnlineServiceErrorEnum.Unknown;
        private string m_AlbumName = string.Empty;
        private int m_SDKErrorID = 0;

        public OnlineServiceErrorEnum ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public string AlbumName
        {
            get { return m_AlbumName; }
            set { m_AlbumName = value; }
        }

        public int SDKErrorID
        {
            get { return m_SDKErrorID; }
            set { m_SDKErrorID = value; }
        }
    }
}
