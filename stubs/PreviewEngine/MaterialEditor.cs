// Stands in for the preview engine's scene editor, in which the user moves the part of a video
// that a scene shows. With no decoder here it shows a black area and a close button; the scene
// is never moved, so ScenceChanged is not raised and IsScenceMoved stays false.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PreviewControls
{
    public class MaterialEditor : Window
    {
        private readonly ulong m_FrameBegin;
        private readonly ulong m_TimeBegin;

        public event EventHandler ScenceChanged;

        public MaterialEditor(ulong frameBegin, ulong timeBegin, object owner)
        {
            m_FrameBegin = frameBegin;
            m_TimeBegin = timeBegin;
            Width = 640;
            Height = 520;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            DockPanel panel = new DockPanel();
            Button close = new Button { Content = "Close", IsCancel = true };
            close.Click += delegate { Close(); };
            DockPanel.SetDock(close, Dock.Bottom);
            panel.Children.Add(close);
            panel.Children.Add(new Border { Background = Brushes.Black });
            Content = panel;
        }

        public ulong FrameBegin
        {
            get { return m_FrameBegin; }
        }

        public ulong TimeBegin
        {
            get { return m_TimeBegin; }
        }

        /// <summary>True when the scene was moved to another part of its video.</summary>
        public bool IsScenceMoved { get; private set; }

        protected void OnScenceChanged()
        {
            IsScenceMoved = true;
            EventHandler handler = ScenceChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
