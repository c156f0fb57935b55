using System;
using System.Collections.ObjectModel;

namespace Bravenia.Utility
{
    /// <summary>
    ///データ種別を示す列挙体
    /// </summary>
    public enum SourceType
    {
        Movie,                  //動画
        Still,                  //静止画
        OnlineStill,            //静止画(オンライン)
        Audio,                  //オーディオ
    }

    /// <summary>
    /// メニューボタンのコンテンツ情報を表すクラス
    /// </summary>
    public class PartsContenDef
    {
        /// <summary>
        /// SourceType プロパティ
        /// </summary>
        protected SourceType m_type;
        /// <summary>
        ///コンテンツID 
        /// </summary>
        private uint m_coitentID;
        /// <summary>
        /// 所属プレイリストID
        /// </summary>
        private int m_playListID;
        /// <summary>
        ///開始位置(フレーム) 
        /// </summary>
        private uint m_inPointframe;
        /// <summary>
        /// 終了位置(フレーム)
        /// </summary>
        private uint m_outPointframe;
        /// <summary>
        /// コンテンツファイルパス
        /// </summary>
        private string m_sourcePath;
        /// <summary>
        /// 動画種別
        /// </summary>
        private string m_Type;
        /// <summary>
        /// 動画 定数
        /// </summary>
        private const string MOVIE              = "Movie";
        /// <summary>
        /// 静止画 定数
        /// </summary>
        private const string STILL              = "Still";
        /// <summary>
        /// 音楽 定数
        /// </summary>
        private const string AUDIO              = "Audio";
        /// <summary>
        /// 静止画コンテンツ(オンライン) 定数
        /// </summary>
        private const string ONLINESTILL        = "OnlineStill";
        /// <summary>
        /// コマンドタイプ
        /// </summary>
        private string m_commandType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PartsContenDef()
        {
            // All numeric fields start at 0, while the path, type string and command type start as
            // null. Readers of those strings must be ready for null.
            m_coitentID = 0;
            m_playListID = 0;
            m_inPointframe = 0;
            m_outPointframe = 0;
            m_sourcePath = null;
            m_Type = null;
            m_commandType = null;
        }

        /// <summary>
        ///コンテンツID 
        /// </summary>
        public UInt32 ContentID
        {
            get { return m_coitentID; }
            set { m_coitentID = value; }
        }

        /// <summary>
        ///開始位置(フレーム) 
        /// </summary>
        public UInt32 InPointFrame
        {
            get { return m_inPointframe; }
            set { m_inPointframe = value; }
        }

        /// <summary>
        /// 終了位置(フレーム)
        /// </summary>
        public UInt32 OutPointFrame
        {
            get { return m_outPointframe; }
            set { m_outPointframe = value; }
        }

        /// <summary>
        /// コンテンツファイルパス
        /// </summary>
        public String SourcePath
        {
            get { return m_sourcePath; }
            set { m_sourcePath = value; }
        }

        /// <summary>
        /// データ種別
        /// </summary>
        public SourceType ResourceType
        {
            // This is read-only. The only way to change it is through the ContenType setter, so it
            // stays in step with the string form.
            get { return m_type; }
        }
        /// <summary>
        /// 所属プレイリストID
        /// </summary>
        public int ResidePlayListID
        {
            get { return m_playListID; }
            set { m_playListID = value; }
        }
        /// <summary>
        /// 動画 のタイプを示す文字列
        /// </summary>
        public string ContenType
        {
            get { return m_Type; }
            set
            {
                // The comparison is an ordinal, case-sensitive match. "movie" or "MOVIE" would not
                // match, and the string would be stored while ResourceType stays unchanged.
                if (PartsContenDef.MOVIE == value)
                {
                    m_type = SourceType.Movie;
                }
                else if (PartsContenDef.STILL == value)
                {
                    m_type = SourceType.Still;
                }
                else if (PartsContenDef.ONLINESTILL == value)
                {
                    // Any unmatched value, null included, leaves
                    // m_type as it was, which is Movie by default as the first enum member.
                    m_type = SourceType.OnlineStill;
                }
                else if (PartsContenDef.AUDIO == value)
                {
                    m_type = SourceType.Audio;
                }
                // The raw string is stored even when no branch matched, so ContenType and
                // ResourceType can disagree.
                m_Type = value;
            }
        }
        /// <summary>
        /// コマンドタイプ
        /// </summary>
        public String CommandType
        {
            get { return m_commandType; }
            set { m_commandType = value; }
        }
        /// <summary>
        /// The user has set the content to be shown as 3D, and how
        /// </summary>
        public bool IsSetTo3D { get; set; }
        public string ManualSet3DType { get; set; }
    }


    /// <summary>
    /// 静止画コンテンツ情報
    /// </summary>
    public class PartsContenDefStill
        : PartsContenDef
    {
        /// <summary>
        /// 表示角度
        /// </summary>
        private int m_rotatePic;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PartsContenDefStill()
        {
            // The angle starts at 0, and the setter accepts any int, including negative values.
            m_rotatePic = 0;
        }

        /// <summary>
        /// 表示角度
        /// </summary>
        public int RotatePic
        {
            get
            {
                return m_rotatePic;
            }
            set
            {
                m_rotatePic = value;
            }
        }
    }


    /// <summary>
    /// 動画コンテンツ情報
    /// </summary>
    public class PartsContenDefMovie
        : PartsContenDef, IDisposable
    {
        /// <summary>
        /// チャプタ情報リスト
        /// </summary>
        private ObservableCollection<Chapter> m_chapterList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PartsContenDefMovie()
        {
            // The list is created once and never replaced, so ChaptersList is never null and the
            // same instance is always returned.
            m_chapterList = new ObservableCollection<Chapter>();
        }

        /// <summary>
        /// チャプタ情報 追加メソッド
        /// </summary>
        /// <param name="StartFrame">開始フレーム</param>
        /// <param name="matchingId">マッチングID</param>
        /// <param name="thumbnailFrame">サムネイルフレーム</param>
        /// <returns>追加できた場合 true</returns>
        public bool AddChapter(String StartFrame, int matchingId, long thumbnailFrame)
        {
            // A constructor call never yields null, so the false branch cannot be reached and this
            // method always returns true.
            Chapter cap = new Chapter();
            if (cap == null) {
                return false;
            }

            // StartFrame is taken as a string and is not checked. Duplicate chapters are appended
            // without being detected.
            cap.startFrame = StartFrame;
            cap.matchingId = matchingId;
            cap.thumbnailFrame = thumbnailFrame;

            // Adding to an ObservableCollection raises CollectionChanged, so any bound view
            // updates on each call.
            m_chapterList.Add(cap);

            return true;
        }

        /// <summary>
        /// チャプタ情報リスト
        /// </summary>
        public ObservableCollection<Chapter> ChaptersList
        {
            // Callers receive the live collection and can add or remove chapters without going
            // through AddChapter.
            get { return m_chapterList; }
        }

        /// <summary>
        /// IDisposableのDispose()で使用されるメソッド
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        #region IDisposable メンバ
        /// <summary>
        ///クラスによって使用されているリソースを解放する
        /// </summary>
        public void Dispose()
        {
            // This follows the standard dispose pattern. Subclasses override Dispose(bool) to
            // release resources, and the finalizer is suppressed afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// オンライン静止画コンテンツ情報
    /// </summary>
    public class PartsContenDefOnlineStill
        : PartsContenDef
    {
        /// <summary>
        /// オンラインコンテンツ情報
        /// </summary>
        private OnlineSource m_onlineSource;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PartsContenDefOnlineStill()
        {
            m_onlineSource = null;
        }

        /// <summary>
        /// オンラインコンテンツ情報
        /// </summary>
        public OnlineSource onlineSource
        {
            get { return m_onlineSource; }
            set { m_onlineSource = value; }
        }
    }
}
