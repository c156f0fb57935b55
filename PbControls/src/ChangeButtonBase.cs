using System.Windows.Controls;

namespace PbControls
{
    /// <summary>
    /// A button that toggles between two states; ChangeStatus is the action of the next click
    /// (it flips after each click, once the Click handlers have run).
    /// </summary>
    public class ChangeButtonBase : Button
    {
        private ChangeStatus m_ChangeStatus = ChangeStatus.EXTEND;

        public ChangeStatus ChangeStatus
        {
            get { return m_ChangeStatus; }
            set { m_ChangeStatus = value; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            m_ChangeStatus = m_ChangeStatus == ChangeStatus.EXTEND ? ChangeStatus.CLOSE : ChangeStatus.EXTEND;
        }
    }
}
