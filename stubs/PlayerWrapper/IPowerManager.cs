// Stand-in for the player engine's power manager interface: attach to the power events, detach,
// and hear about them.
using System;

namespace Bravenia.Utility
{
    public interface IPowerManager : IDisposable
    {
        event PowerManagerCallBackEventHandler PowerManagerCallBackEvent;
        void StartPowerManager();
        void StopPowerManager();
    }
}
