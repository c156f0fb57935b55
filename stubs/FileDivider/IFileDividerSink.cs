// Stand-in for the notification interface of the native file divider engine (the intermediate
// file converter): the object that the engine's callback hands each status report to.
using System;

namespace Bravenia.Logic.Convertor
{
    public interface IFileDividerSink
    {
        void OnFileDividerNotify(UInt32 status, UInt32 errorCode, UInt32 singlePercent, UInt32 wholePercent,
            UInt32 filesNum, UInt32 finishedFilesNum, UInt32 remainTime, string fileConverting, bool gifRight);
    }
}
