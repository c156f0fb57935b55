using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// The disc space line at the foot of the main window: a bar of the disc's capacity filled
    /// by the space already used on the disc and the space the project needs (red when they do
    /// not fit), and the text of DiscSpaceDisplay, a format given the space taken ({0}) and the
    /// capacity ({1}) in GB.
    /// </summary>
    public class DiscSpaceDisplayer : UserControl
    {
        private const double BYTES_PER_GB = 1000.0 * 1000.0 * 1000.0;

        private readonly TextBlock m_text = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 0, 0) };
        private readonly ProgressBar m_bar = new ProgressBar { Width = 160, Height = 12, Minimum = 0, Maximum = 1, VerticalAlignment = VerticalAlignment.Center };
        private readonly Brush m_normalBrush;
        private string m_format = string.Empty;

        public DiscSpaceDisplayer()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(m_bar);
            panel.Children.Add(m_text);
            Content = panel;
            m_normalBrush = m_bar.Foreground;
        }

        /// <summary>The format of the text (from the string table)</summary>
        public string DiscSpaceDisplay
        {
            get { return m_format; }
            set
            {
                m_format = value ?? string.Empty;
                Refresh();
            }
        }

        /// <summary>The disc's capacity, in bytes</summary>
        public ulong Capacity { get; private set; }
        /// <summary>The space already used on the disc, in bytes</summary>
        public ulong UsedSpace { get; private set; }
        /// <summary>The space the project needs, in bytes</summary>
        public ulong RequireSpace { get; private set; }

        /// <summary>True when the used and the needed space together pass the capacity</summary>
        public bool IsOverCapacity
        {
            get { return UsedSpace + RequireSpace > Capacity; }
        }

        /// <summary>Shows the space of the disc (bytes).</summary>
        public void SetSpace(ulong capacity, ulong usedSpace, ulong requireSpace)
        {
            Capacity = capacity;
            UsedSpace = usedSpace;
            RequireSpace = requireSpace;
            Refresh();
        }

        private void Refresh()
        {
            ulong taken = UsedSpace + RequireSpace;
            m_bar.Maximum = Capacity > 0 ? Capacity : 1;
            m_bar.Value = Math.Min(taken, m_bar.Maximum);
            m_bar.Foreground = IsOverCapacity ? Brushes.Red : m_normalBrush;
            try
            {
                m_text.Text = string.Format(CultureInfo.CurrentCulture, m_format, taken / BYTES_PER_GB, Capacity / BYTES_PER_GB);
            }
            catch (FormatException)
            {
                m_text.Text = m_format;
            }
        }
    }
}
