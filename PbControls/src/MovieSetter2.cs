using System.Windows;
using System.Windows.Controls;

namespace PbControls
{
    /// <summary>
    /// The movie setting dialog (detailed settings of the template choice). Its page reports
    /// each change through MovieConfigureBasePage.MovieConfigureValueChanged; OK closes it.
    /// The aspect can be changed only while a template is being chosen.
    /// </summary>
    public class MovieSetter2 : Window
    {
        private bool m_IsTemplateView = true;

        public MovieSetter2()
        {
            Title = "Movie settings";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Loaded += OnLoaded;
        }

        public bool IsTemplateView
        {
            get { return m_IsTemplateView; }
            set { m_IsTemplateView = value; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new MovieSettingPage(m_IsTemplateView));
            Button ok = new Button();
            ok.Content = "OK";
            ok.IsDefault = true;
            ok.HorizontalAlignment = HorizontalAlignment.Right;
            ok.Click += delegate { DialogResult = true; };
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
