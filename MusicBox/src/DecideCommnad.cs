namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Sent to close the music box: with IsConfirm the selection is taken (decide), without it the
    /// box is cancelled.
    /// </summary>
    public class DecideCommnad : MusicBoxCommandBase
    {
        private bool m_isConfirm;

        public bool IsConfirm
        {
            get { return m_isConfirm; }
            set { m_isConfirm = value; }
        }

        public override MusicBoxCommandEnum Option
        {
            get { return m_isConfirm ? MusicBoxCommandEnum.Foot_ClickDecideButton : MusicBoxCommandEnum.Foot_ClickCancelButton; }
        }
    }
}
