/*
 * Turns a thumbnail-edit command node into a request to open the thumbnail editor. The constructor
 * reads the chapter ID from the node's own operation information and the playlist ID from the
 * first play entry of its parent's operation information. Process later packs both into a
 * ChapterThumbnailEditorInfo and raises Navigated with the thumbnail-edit navigate type.
 * Navigation happens only when both IDs are nonnegative and a main UI instance was supplied, so a
 * failed read leaves Process doing nothing.
 */
using Temujin.Model;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// CommandProcesserクラスを継承したTemujin.UI.Base.PreviewInlineEdit.ThumbnailEditCommandProcesser
    /// コマンド情報からサムネイル編集画面を表示するための
    /// ChapterThumbnailEditorInfoを作成するクラス
    /// </summary>
    internal class ThumbnailEditCommandProcesser : CommandProcesser, IDiscPreviewNavigate
    {
        /// <summary>
        /// -1 means the ID could not be read; Process goes ahead only when both IDs are 0 or more.
        /// </summary>
        private int m_playListID = -1;
        private int m_chapterID = -1;

        /// <summary>
        /// Checked for null before navigating but not otherwise used here.
        /// </summary>
        private TemujinBaseUI m_mainUIInstance;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cmdInfo"></param>
        /// <param name="mainUIInstance"></param>
        public ThumbnailEditCommandProcesser(CommandInformation cmdInfo, TemujinBaseUI mainUIInstance)
            : base(cmdInfo)
        {
            m_mainUIInstance = mainUIInstance;
            GetNecessaryInfo(cmdInfo);
        }

        #region IMVNavigate メンバ

        /// <summary>
        /// Raised synchronously from Process; with no subscribers the navigation request is simply
        /// dropped.
        /// </summary>
        public event NavigateEventHandler Navigated;        

        private void RaiseNavigateEvent(NavigateEventArgs e)
        {
            if (Navigated != null)
            {
                Navigated(e);
            }
        }

        private void NavigateProcess(TemujinChildrenUIType targetType, object args)
        {
            //パラメータが取得できなかった場合は戻る
            if (args == null)
            {
                return;
            }

            // Only the ThumbnailEditor target raises the event; any other value falls through
            // without effect.
            switch (targetType)
            {
                case TemujinChildrenUIType.ThumbnailEditor:
                    RaiseNavigateEvent(new NavigateEventArgs(args, NavigateType.NavigateThumbnailEdit));
                    break;
            }
        }

        #endregion

        /// <summary>
        /// プレイリストIDとチャプターIDを渡してサムネイル編集画面へ遷移します
        /// </summary>
        public override void Process()
        {
            //ChapterThumbnailEditorInfoに値をセット
            if(m_playListID >= 0 && m_chapterID >= 0)
            {
                ChapterThumbnailEditorInfo thumbEditInfo = new ChapterThumbnailEditorInfo();
                thumbEditInfo.PlayListID = m_playListID;
                thumbEditInfo.ChapterID = m_chapterID;
            
                if(m_mainUIInstance != null)
                {
                    //登録されているUIに遷移する
                    NavigateProcess(TemujinChildrenUIType.ThumbnailEditor, thumbEditInfo);
                }
            }
        }

        /// <summary>
        /// オリジナルコマンド情報に含まれるプレイリストIDとチャプターIDを取得します
        /// </summary>
        /// <param name="orgCmdInfo"></param>
        private void GetNecessaryInfo(CommandInformation orgCmdInfo)
        {
            // Any exception, such as a null Parent or an operation-information object of another
            // type, resets both IDs to -1, so a chapter ID read before the failure is discarded.
            try
            {
                if(orgCmdInfo == null)
                {
                    return;
                }

                // The parent's operation information must be play information, while this node's
                // must be thumbnail-edit information.
                PlayOptInformation playInfo = (PlayOptInformation)orgCmdInfo.Parent.OperationInfo;
                ThumbnailEditOptInformation thumbEditInfo = (ThumbnailEditOptInformation)orgCmdInfo.OperationInfo;

                if(thumbEditInfo != null)
                {
                    m_chapterID = thumbEditInfo.MatchingId;

                }

                if(playInfo != null)
                {
                    // Only the first play entry is used: with playlistId 3 there and MatchingId 5
                    // above, Process sends PlayListID 3 and ChapterID 5.
                    m_playListID = playInfo.PlayContentsCollection[0].playlistId;
                }
            }
            catch
            {
                m_playListID = -1;
                m_chapterID = -1;
            }
        }
    }
}
