/*
 * Single shared power manager wrapping a native power object made by CLIhelper: callers get it
 * through GetPowermanager, switch screen locking and idle-timer sleep on that native object, and
 * keep a list of observers. FreeInstance disposes it, which deletes the native object, and clears
 * the static reference, so the next GetPowermanager builds a fresh manager with a new native
 * object.
 */
using System;

using Bravenia.Utility;

namespace Bravenia.Utility
{
    public class PowerManager : IDisposable
    {
        private PowerManager()
        {
            m_pThis = null;
            unsafe
            {
                m_pProxyList = null;
                m_pPower = CLIhelper.CreatePowerProcess();
            }
        }
        private void ReleasePower()
        {
            unsafe
            {
                if (m_pPower != null)
                {
                    CLIhelper.delete(m_pPower);
                    m_pPower = null;
                }
            }       
        }

        public static PowerManager GetPowermanager()
        {
            if (null == m_pThis)
            {
                m_pThis = new PowerManager();
            }

            return m_pThis;
        }
        /// <summary>
        /// Null observers and ones already in the list are ignored, so each observer appears at
        /// most once.
        /// </summary>
        public void Attcach(IPowerObserverCLI observer)
        {
            if (observer != null && !m_observers.Contains(observer))
            {
                m_observers.Add(observer);
            }
        }

        /// <summary>
        /// List.Remove drops the first equal entry and does nothing when the observer was never
        /// attached.
        /// </summary>
        public void Detach(IPowerObserverCLI observer)
        {
            m_observers.Remove(observer);
        }

        /// <summary>
        /// Keeps the screen saver and display sleep off until AllowScreen.
        /// </summary>
        unsafe public void PreventScreen()
        {
            CLIhelper.SetScreenLock(m_pPower, true);
        }

        unsafe public void AllowScreen()
        {
            CLIhelper.SetScreenLock(m_pPower, false);
        }

        /// <summary>
        /// Whether the system may sleep on its idle timer (false while a disc is being made).
        /// </summary>
        unsafe public void PreventTimerPower(bool allow)
        {
            CLIhelper.SetTimerPower(m_pPower, allow);
        }

        /// <summary>
        /// Makes the same call as PreventTimerPower: both pass the flag through unchanged, so the
        /// argument alone, not which method is called, decides the setting.
        /// </summary>
        unsafe public void AllowTimerPower(bool allow)
        {
            CLIhelper.SetTimerPower(m_pPower, allow);
        }

        /// <summary>
        /// Releases the one power manager; the next GetPowermanager makes a new one.
        /// </summary>
        public static void FreeInstance()
        {
            if (null != m_pThis)
            {
                m_pThis.Dispose();
                m_pThis = null;
            }
        }

        #region IDisposable Implement
        /// <summary>
        /// Deletes the native object only when called from Dispose; the null check and reset keep a
        /// second Dispose from deleting it again.
        /// </summary>
        unsafe protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_pPower)
                {
                    CLIhelper.delete(m_pPower);
                    m_pPower = null;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        //data member
        private static PowerManager m_pThis;
        private readonly System.Collections.Generic.List<IPowerObserverCLI> m_observers = new System.Collections.Generic.List<IPowerObserverCLI>();
        /// <summary>
        /// Static although the manager is an instance, so the pointer lives on independently of any
        /// one PowerManager until Dispose deletes it and sets it to null.
        /// </summary>
        unsafe private static IPowerSubject* m_pPower;
        unsafe private IPowerObserverProxyList* m_pProxyList;
    }

    public interface IPowerObserverCLI
    {
        bool Notify(uint wParam);
        string GetModelName();
        void SleepOn();
        void SleepRecover();
        void ShutDownOn();
    }

}
