namespace PbCore
{
    /// <summary>The wait cursor of one registered window.</summary>
    public interface IWndWaitHook
    {
        /// <summary>While set, ChangeWaitCursor(false) leaves the wait cursor on.</summary>
        bool IsAwaysWait { get; set; }

        /// <summary>True while the window shows the wait cursor.</summary>
        bool IsWaitCursor { get; }

        void ChangeWaitCursor(bool isWait);
    }
}
