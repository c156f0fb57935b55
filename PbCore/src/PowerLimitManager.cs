/*
 * Stops every registered player when the system suspends and replays some of them when it resumes.
 * A single instance subscribes to SystemEvents.PowerModeChanged when it is made. Dispose
 * unsubscribes and forgets the instance, so the next CreateInstance makes a new one that
 * subscribes again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace PbCore
{
    /// <summary>
    /// Stops the registered players when the computer goes to sleep and lets those that ask for
    /// it play again when it wakes.
    /// </summary>
    public class PowerLimitManager : IDisposable
    {
        private static PowerLimitManager m_Instance;

        private List<IPowerLimit> m_Players = new List<IPowerLimit>();

        private PowerLimitManager()
        {
            SystemEvents.PowerModeChanged += OnPowerModeChanged;
        }

        public static PowerLimitManager CreateInstance()
        {
            if (null == m_Instance)
            {
                m_Instance = new PowerLimitManager();
            }
            return m_Instance;
        }

        public void Register(IPowerLimit player)
        {
            // A player is held once, so it is stopped once for each suspend.
            if (!m_Players.Contains(player))
            {
                m_Players.Add(player);
            }
        }

        public void UnRegister(IPowerLimit player)
        {
            m_Players.Remove(player);
        }

        public void Dispose()
        {
            SystemEvents.PowerModeChanged -= OnPowerModeChanged;
            m_Players.Clear();
            m_Instance = null;
        }

        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // A copy is walked, so a player that registers or unregisters while stopping or
            // playing does not break the loop.
            foreach (IPowerLimit player in m_Players.ToArray())
            {
                if (PowerModes.Suspend == e.Mode)
                {
                    player.Stop();
                }
                else if (PowerModes.Resume == e.Mode && player.IsNeedResume && player.HasPlayWindow)
                {
                    player.Play();
                }
            }
        }
    }
}
