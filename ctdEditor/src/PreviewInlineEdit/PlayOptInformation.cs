/*
 * Holds the options of a play operation. The constructor maps a play-type string to the PlayType
 * enumeration and stores the caption, play contents and slide show information, while the
 * operation type, menu folder ID, preview type and page go to the OperationInformation base. The
 * four values are exposed read-only and are set only in the constructor.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;

using Bravenia.Utility;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// プレイオプション情報
    /// </summary>
    class PlayOptInformation : OperationInformation
    {
        /// <summary>
        /// String keys matched against the playType argument. Each must equal the input exactly,
        /// including case, to select its PlayType.
        /// </summary>
        const string PLAYBACKALL = "PlaybackAll";
        const string PLAYBACKDIGEST = "PlaybackDigest";
        const string PLAYBACKSYNCHRONIZED = "PlaybackSynchronizedPlay";
        const string PLAYBACKVIDEOONLY = "PlaybackVideoOnly";
        const string PLAYBACKSLIDESHOW = "PlaybackSlideShow";
        const string PLAYBACKONLINEORDERBYNORMAL = "PlaybackOnlineOrderByNormal";
        /// <summary>
        /// This key has no Playback prefix, so an input of "PlaybackOnlineUntakenOnlineAlbum"
        /// matches no case and becomes PlaybackAll.
        /// </summary>
        const string PLAYBACKONLINEUNTAKENONLINEALBUM = "UntakenOnlineAlbum";
        const string PLAYBACKONLINEORDERBYNEWCOMMENT = "PlaybackOnlineOrderByNewComment";
        const string PLAYBACKONLINEORDERBYUPLOAD = "PlaybackOnlineOrderByUpload";
        /// <summary>
        /// プレイタイプ
        /// </summary>
        private PlayType m_playType;
        /// <summary>
        /// キャプション
        /// </summary>
        private string m_caption;
        /// <summary>
        /// プレイ
        /// </summary>
        private Collection<PlayContents> m_playContentsCollection;
        /// <summary>
        /// スライド
        /// </summary>
        private SlideShowInformation m_slideShowInformation;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type">種類</param>
        /// <param name="playType">プレイタイプ</param>
        /// <param name="caption">キャプション</param>
        /// <param name="playContentsCollection">プレイコンテンツ</param>
        /// <param name="slideShowInformation">スライド情報</param>
        /// <param name="menuFolderID"></param>
        /// <param name="pType"></param>
        /// <param name="page"></param>
        public PlayOptInformation(OperationType type, string playType, string caption, Collection<PlayContents> playContentsCollection, SlideShowInformation slideShowInformation,uint menuFolderID,PreviewType pType, Page page)
            : base(type, menuFolderID, pType, page)
        {
            // A switch on a string compares ordinally and sends a null playType to the default
            // case without throwing, so "playbackall" and null both end up in default.
            switch (playType)
            {
                case PLAYBACKALL:
                    {
                        m_playType = PlayType.PlaybackAll;
                        break;
                    }
                case PLAYBACKDIGEST:
                    {
                        m_playType = PlayType.PlaybackDigest;
                        break;
                    }
                case PLAYBACKSYNCHRONIZED:
                    {
                        m_playType = PlayType.PlaybackSynchronized;
                        break;
                    }
                case PLAYBACKVIDEOONLY:
                    {
                        m_playType = PlayType.PlaybackVideoOnly;
                        break;
                    }
                case PLAYBACKSLIDESHOW:
                    {
                        m_playType = PlayType.PlaybackSlideShow;
                        break;
                    }
                case PLAYBACKONLINEORDERBYNORMAL:
                    {
                        m_playType = PlayType.PlaybackOnlineOrderByNormal;
                        break;
                    }
                case PLAYBACKONLINEUNTAKENONLINEALBUM:
                    {
                        m_playType = PlayType.PlaybackOnlineUntakenOnlineAlbum;
                        break;
                    }
                case PLAYBACKONLINEORDERBYNEWCOMMENT:
                    {
                        m_playType = PlayType.PlaybackOnlineOrderByNewComment;
                        break;
                    }
                case PLAYBACKONLINEORDERBYUPLOAD:
                    {
                        m_playType = PlayType.PlaybackOnlineOrderByUpload;
                        break;
                    }
                // Unknown, null and differently cased strings all become PlaybackAll, the same
                // result as the explicit "PlaybackAll" key, so m_playType cannot show whether the
                // input was recognised.
                default:
                    {
                        m_playType = PlayType.PlaybackAll;
                        break;
                    }
            }

            // The arguments are stored as given with no null check, so a null collection or slide
            // show information stays null for the getters.
            m_caption = caption;
            m_playContentsCollection = playContentsCollection;
            m_slideShowInformation = slideShowInformation;

        }

        /// <summary>
        /// 
        /// </summary>
        public PlayType PlayType
        {
            get { return this.m_playType; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Caption
        {
            get { return this.m_caption; }
        }

        /// <summary>
        /// 
        /// </summary>
        public Collection<PlayContents> PlayContentsCollection
        {
            // Returns the stored collection itself, so callers can add or remove items even though
            // the property has no setter, and the caller's later changes also show here.
            get { return this.m_playContentsCollection; }
        }

        /// <summary>
        /// 
        /// </summary>
        public SlideShowInformation SlideShowInformation
        {
            get { return this.m_slideShowInformation; }
        }
    }
}
