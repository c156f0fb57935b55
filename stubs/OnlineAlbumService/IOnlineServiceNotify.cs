// Stand-in for the web album service's notification interface (Bravenia.Model.IOnlineServiceNotify):
// what a listener attached to the service proxy is told while albums are read.
using System;

namespace Bravenia.Model
{
    public interface IOnlineServiceNotify
    {
        void OnStarted(Object info);
        void OnBegin();
        void OnCompleted(Object obj);
        void OnError(int errorCode, Object obj);
        void OnProgress(int progressValue, int progressTotal);
        void OnCancelled(Object obj);
        void OnEnumerate(Object obj);
        void OnEnd();
    }
}
