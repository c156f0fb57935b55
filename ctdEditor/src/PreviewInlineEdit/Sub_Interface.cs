/*
 * Names the playback modes, inline-edit operation kinds and preview targets.
 */
using System.Windows;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    public enum PlayType
    {
        PlaybackAll,
        PlaybackDigest,
        PlaybackSynchronized,
        PlaybackVideoOnly,
        PlaybackSlideShow,
        PlaybackOnlineOrderByNormal,
        PlaybackOnlineOrderByNewComment,
        PlaybackOnlineOrderByUpload,
        PlaybackOnlineUntakenOnlineAlbum,
    };

    /// <summary>
    /// 操作の種類
    /// </summary>
    enum OperationType
    {
        // 再生Command
        PlayCommand,
        /// <summary>
        /// DiscPlayCommand shares the value 0 with PlayCommand, so TitleEditCommand is 1 and the
        /// two play names compare equal.
        /// </summary>
        DiscPlayCommand = PlayCommand,
        // タイトル表示編集
        TitleEditCommand,
        // Disc Title表示編集
        DiscTitleEditCommand,
        // サムネイル編集
        ThumbnailEditCommand,
        // ページめくり
        TransitCOmmand,
    }

    /// <summary>
    /// プレビュータイプ
    /// </summary>
    enum PreviewType
    {
        // BDJ(Disc互換／無)
        BDJ,
        /// <summary>
        /// Preview2 and Live both equal BDJ, which is 0, so DVD still gets 1. A switch statement
        /// cannot hold separate case labels for these three names.
        /// </summary>
        Preview2 = BDJ,
        Live = BDJ,
        // DVD
        DVD,
    };
}
