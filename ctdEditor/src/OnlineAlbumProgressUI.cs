using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The progress window shown while the web albums of a project are read again from their
    /// services (closed with the main window's other progress windows when an update starts).
    /// It is built in code: the first album's name and a running bar.
    /// </summary>
    public class OnlineAlbumProgressUI : Window
    {
        private readonly TextBlock m_albumName = new TextBlock { Margin = new Thickness(0, 0, 0, 8) };

        public OnlineAlbumProgressUI()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(m_albumName);
            panel.Children.Add(new ProgressBar { Height = 16, IsIndeterminate = true });
            Content = panel;
        }

        /// <summary>The album being read (the first of the project's)</summary>
        public string AlbumName
        {
            get { return m_albumName.Text; }
            set { m_albumName.Text = value ?? string.Empty; Title = m_albumName.Text; }
        }
    }
}
