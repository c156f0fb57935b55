/*
 * An IAppChecker that reports whether PbProjectMgr is making a timeline, and identifies itself as
 * CheckerType.MakingTimelineChecker.
 */
using System;
using PbCore;

namespace PbApplication
{
    /// <summary>
    /// タイムライン生成中かどうかをチェックするためのクラス。
    /// </summary>
    public class MakingTimelineChecker : IAppChecker
    {
        /// <summary>
        /// タイムライン生成中かどうかをチェックする。
        /// </summary>
        /// <returns>true : 生成中、false : 生成中でない。</returns>
        public Boolean Check()
        {
            // Reads the flag on every call; nothing is cached.
            return PbProjectMgr.IsMakingTimeline;
        }

        /// <summary>
        /// チェッカークラスのタイプを取得する。
        /// </summary>
        public CheckerType CheckerType
        {
            get
            {
                return CheckerType.MakingTimelineChecker;
            }
        }
    }
}
