/*
 * Kinds of tab page: each named page has its own single-bit value, while All is -1, which has
 * every bit set.
 */
namespace PbApplication
{
    /// <summary>
    /// タブページの種類を表す列挙型です。
    /// </summary>
    public enum DisplayPage
    {
        /// <summary>
        /// 全てのタブページを表します.
        /// </summary>
        All = -1,

        GroupInfoAnalysis = 0x0008,

        AnimationAnalysis = 0x0010,

        StillPictureAnalysis = 0x0020,

        MusicAnalysis = 0x0040,
    }
}
