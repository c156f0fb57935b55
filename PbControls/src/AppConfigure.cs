/*
 * Builds a modal settings dialog whose check boxes are written back to PBEnvironment only by OK;
 * Cancel, marked IsCancel, closes it with nothing stored.
 */
using System.Windows;
using System.Windows.Controls;
using PbCore;

namespace PbControls
{
    /// <summary>
    /// The program's settings dialog: whether the messages hidden with "do not show again" are
    /// shown again, and whether disc templates are left out. OK stores them in the program's
    /// settings.
    /// </summary>
    public class AppConfigure : Window
    {
        /// <summary>
        /// Starts unchecked every time because it is an action, not a stored state: checking it
        /// resets the hidden messages, and leaving it unchecked changes nothing.
        /// </summary>
        private readonly CheckBox m_ShowHiddenMessages = new CheckBox { Content = "Show all hidden messages again" };
        private readonly CheckBox m_DisableDiscTemplate = new CheckBox { Content = "Do not use disc templates" };

        public AppConfigure()
        {
            Title = "Settings";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            // The setting is an integer: any non-zero value shows as checked, and OK writes back 1
            // or 0.
            m_DisableDiscTemplate.IsChecked = PBEnvironment.DisableDiscTemplate != 0;

            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(m_ShowHiddenMessages);
            panel.Children.Add(m_DisableDiscTemplate);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += OnOK;
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = "Cancel", IsCancel = true });
            panel.Children.Add(buttons);
            Content = panel;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            if (m_ShowHiddenMessages.IsChecked == true)
            {
                PBEnvironment.HiddenMessage = 0;
            }
            PBEnvironment.DisableDiscTemplate = m_DisableDiscTemplate.IsChecked == true ? 1 : 0;
            // Setting DialogResult closes a dialog opened with ShowDialog and returns true to the
            // caller.
            DialogResult = true;
        }
    }
}
