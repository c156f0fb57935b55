/*
 * Holds two plain records for online content. OnlinePlayList describes an online playlist by media
 * type, name, service ID, album ID and service type. OnlineSource points at one item by service
 * ID, playlist (album) ID and index. Neither class validates or derives anything: each property
 * reads or writes its backing field directly, so callers own the consistency of the values.
 * OnlineSource is the type held by PartsContenDefOnlineStill.onlineSource for online still
 * content.
 */
namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// オンライン再生リスト情報クラス
    /// </summary>
    public class OnlinePlayList
    {
        /// <summary>
        /// メディア種別
        /// </summary>
        private Bravenia.Model.FileType m_playListType;
        /// <summary>
        /// 名前
        /// </summary>
        private string m_name;
        /// <summary>
        /// サービスID
        /// </summary>
        private int m_serviceId;
        /// <summary>
        /// アルバムID
        /// </summary>
        private string m_albumId;
        /// <summary>
        /// サービス種別
        /// オンラインPL, フォトPL 
        /// </summary>
        private int m_serviceType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OnlinePlayList()
        {
            // The media type defaults to Photo. m_serviceType is not assigned here, so it starts
            // at the language default of 0, the same value m_serviceId gets explicitly below.
            m_playListType = Bravenia.Model.FileType.Photo;
            // Name and album ID start as empty strings rather than null, so readers get a non-null
            // string until a caller assigns null.
            m_name = string.Empty;
            m_serviceId = 0;
            m_albumId = string.Empty;
        }

        #region アクセッサ
        /// <summary>
        /// 写真 
        /// </summary>
        public Bravenia.Model.FileType PlayListType
        {
            get
            {
                return m_playListType;
            }

            set
            {
                m_playListType = value;
            }
        }
        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }
        /// <summary>
        /// サービスID
        /// </summary>
        public int ServiceId
        {
            get
            {
                return m_serviceId;
            }

            set
            {
                m_serviceId = value;
            }
        }
        /// <summary>
        /// アルバムID
        /// </summary>
        public string AlbumId
        {
            get
            {
                return m_albumId;
            }

            set
            {
                m_albumId = value;
            }
        }
        /// <summary>
        /// サービス種別（PicasaWeb）
        /// </summary>
        public int ServiceType
        {
            // No range check is made: any int is stored as given, including values outside the
            // online and photo playlist kinds named on the field.
            get { return m_serviceType; }
            set { m_serviceType = value; }
        }
        #endregion
    }
}

namespace Bravenia.Utility
{
    /// <summary>
    /// オンラインコンテンツ情報クラス
    /// </summary>
    public class OnlineSource
    {
        /// <summary>
        /// サービスID
        /// </summary>
        private int m_serviceId;
        /// <summary>
        /// プレイリストID（アルバムID）
        /// </summary>
        private string m_playListId;
        /// <summary>
        /// インデックス
        /// </summary>
        private int m_index;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OnlineSource()
        {
            m_serviceId = 0;
            // Starts empty rather than null, so playListId is non-null until a caller assigns
            // null.
            m_playListId = "";
            // The index starts at 0, and nothing here checks it against the length of the playlist
            // it refers to.
            m_index = 0;
        }
        /// <summary>
        /// サービスID
        /// </summary>
        public int serviceId
        {
            get { return m_serviceId; }
            set { m_serviceId = value; }
        }
        /// <summary>
        /// アルバムID
        /// </summary>
        public string playListId
        {
            get { return m_playListId; }
            set { m_playListId = value; }
        }
        /// <summary>
        /// インデックス
        /// </summary>
        public int index
        {
            get { return m_index; }
            set { m_index = value; }
        }
    }
}
