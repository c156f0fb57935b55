using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.ctdeControl
{
    /// <summary>
    /// A command link: a flat button with a large caption. IsValid tells whether the command can be
    /// chosen now; an invalid link is shown dimmed.
    /// </summary>
    public class CommandLinkButton : Button
    {
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(CommandLinkButton),
            new PropertyMetadata(true, OnIsValidChanged));

        public CommandLinkButton()
        {
            HorizontalContentAlignment = HorizontalAlignment.Left;
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        private static void OnIsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CommandLinkButton)d).Opacity = (bool)e.NewValue ? 1.0 : 0.5;
        }
    }
}
