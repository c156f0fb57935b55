using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace PbCore
{
    /// <summary>
    /// The wait cursors of the program's windows, registered under a key so that the areas of a
    /// window can turn its wait cursor on and off without holding the window.
    /// </summary>
    public class WndWaitHook : IWndWaitHook
    {
        private static readonly Dictionary<string, WndWaitHook> s_Hooks = new Dictionary<string, WndWaitHook>();

        private readonly Window m_Window;
        private bool m_IsAwaysWait;
        private bool m_IsWaitCursor;

        private WndWaitHook(Window window)
        {
            m_Window = window;
        }

        public static IWndWaitHook RegisteWindow(Window window, string key)
        {
            WndWaitHook hook = new WndWaitHook(window);
            lock (s_Hooks)
            {
                s_Hooks[key] = hook;
            }
            return hook;
        }

        public static void UnRegisteWindow(string key)
        {
            lock (s_Hooks)
            {
                s_Hooks.Remove(key);
            }
        }

        /// <summary>The hook registered under the key; a hook bound to no window when there is none.</summary>
        public static IWndWaitHook GetWaitHook(string key)
        {
            WndWaitHook hook;
            lock (s_Hooks)
            {
                if (key == null || !s_Hooks.TryGetValue(key, out hook))
                {
                    hook = new WndWaitHook(null);
                }
            }
            return hook;
        }

        public bool IsAwaysWait
        {
            get { return m_IsAwaysWait; }
            set { m_IsAwaysWait = value; }
        }

        public bool IsWaitCursor
        {
            get { return m_IsWaitCursor; }
        }

        public void ChangeWaitCursor(bool isWait)
        {
            if (!isWait && m_IsAwaysWait)
            {
                return;
            }
            m_IsWaitCursor = isWait;
            if (m_Window != null)
            {
                if (m_Window.Dispatcher.CheckAccess())
                {
                    m_Window.Cursor = isWait ? Cursors.Wait : null;
                }
                else
                {
                    m_Window.Dispatcher.Invoke(new System.Action(delegate { m_Window.Cursor = isWait ? Cursors.Wait : null; }));
                }
            }
        }
    }
}
