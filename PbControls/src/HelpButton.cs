/*
 * Shows the help at the screen's topic when the button is clicked or when F1 is pressed in its
 * window. On Loaded it attaches a PreviewKeyDown handler to the window that contains it, and on
 * Unloaded it removes it. m_KeyWindow remembers which window was hooked, so the handler is removed
 * from that same window even if the button has moved since. Both the click and the key call
 * ShowHelp. ShowHelp passes the help object the caller window's handle and the context ID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using PbCore;

namespace PbControls
{
    /// <summary>
    /// The "?" button of a screen: it opens the help file at the screen's topic. While
    /// IsShortKeyabled is set, F1 in its window does the same.
    /// </summary>
    public class HelpButton : Button
    {
        private Window m_Caller;
        private HTMLHelpContextID m_ContextID;
        private bool m_IsShortKeyabled;
        private Window m_KeyWindow;

        public HelpButton()
        {
            Content = "?";
            // Loaded can fire again when the button is put back into a tree. HookWindow unhooks
            // first, so the window never holds the handler twice.
            Loaded += delegate { HookWindow(); };
            Unloaded += delegate { UnhookWindow(); };
        }

        /// <summary>The window the help is opened over.</summary>
        public Window Caller
        {
            get { return m_Caller; }
            set { m_Caller = value; }
        }

        public HTMLHelpContextID HTMLHelpContextID
        {
            get { return m_ContextID; }
            set { m_ContextID = value; }
        }

        public bool IsShortKeyabled
        {
            get { return m_IsShortKeyabled; }
            set { m_IsShortKeyabled = value; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            ShowHelp();
        }

        private void ShowHelp()
        {
            ICHMHelp help = CHMHelpManager.GetVMStoryHelpCHM();
            // With no help object, a click or F1 silently does nothing.
            if (help == null)
            {
                return;
            }
            // Caller wins when set; otherwise the button's own window is used. With neither, the
            // help gets IntPtr.Zero as its owner handle.
            Window caller = m_Caller ?? Window.GetWindow(this);
            help.CallerHwnd = caller == null ? IntPtr.Zero : new WindowInteropHelper(caller).Handle;
            help.ContextID = m_ContextID;
            help.Show();
        }

        private void HookWindow()
        {
            UnhookWindow();
            m_KeyWindow = Window.GetWindow(this);
            if (m_KeyWindow != null)
            {
                // The tunnelling preview event reaches this handler before the focused control
                // sees F1.
                m_KeyWindow.PreviewKeyDown += OnWindowKeyDown;
            }
        }

        private void UnhookWindow()
        {
            if (m_KeyWindow != null)
            {
                m_KeyWindow.PreviewKeyDown -= OnWindowKeyDown;
                m_KeyWindow = null;
            }
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            // F1 counts only while the shortcut flag is set and the button is enabled. Marking it
            // handled keeps the key from going on to the focused control.
            if (m_IsShortKeyabled && e.Key == Key.F1 && IsEnabled)
            {
                e.Handled = true;
                ShowHelp();
            }
        }
    }
}
