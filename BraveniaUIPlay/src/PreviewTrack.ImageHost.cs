using System.Windows.Controls;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Preview Track。
    /// </summary>
    public partial class PreviewTrack : PreviewTrackBase
    {
        #region 変数
        /// <summary>
        /// ImageHost(!ImageOnly)。
        /// </summary>
        private Image m_imageHost = null;
        #endregion
    }
}
