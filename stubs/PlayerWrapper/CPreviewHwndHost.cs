// Stand-in for the native preview window host of the video player engine (an HwndHost in which
// the engine draws). Here it is a plain black area that hands the engine its callback.
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bravenia.Logic.Player
{
    public class CPreviewHwndHost : Border, IDisposable
    {
        private PlayerWrapper m_player;

        public CPreviewHwndHost(int x, int y, int width, int height)
        {
            Background = Brushes.Black;
            if (width > 0 && height > 0)
            {
                Width = width;
                Height = height;
            }
        }

        /// <summary>The player that draws into this host.</summary>
        public void SetManagedClass(PlayerWrapper player)
        {
            m_player = player;
        }

        /// <summary>Makes this host the player's output window.</summary>
        public void SetWindowToHandler()
        {
            if (m_player != null)
            {
                m_player.OutputHost = this;
            }
        }

        /// <summary>The player reports its messages through callback.</summary>
        public void SetCallback(CallbackFunc callback)
        {
            if (m_player != null)
            {
                m_player.Callback = callback;
            }
        }

        public void Dispose()
        {
            if (m_player != null)
            {
                if (m_player.OutputHost == this)
                {
                    m_player.OutputHost = null;
                    m_player.Callback = null;
                }
                m_player = null;
            }
        }
    }
}
