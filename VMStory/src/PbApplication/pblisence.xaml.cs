/*
 * Dialog window that closes when its OK button is clicked or Escape is pressed, and exposes the
 * program name from the global string resources.
 */
using System.Windows;
using System.Windows.Input;

namespace PbApplication
{
    public partial class PbLisence : Window
    {
        public PbLisence()
        {
            InitializeComponent();
        }
        void OnBtnOkClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        public string ProgramName
        {
            get
            {
                // Looked up on every access; no value is cached.
                return PbResource.StringLoader.GlobalStringLoader.GetString("PB_CMMN_PROGRAM_NAME");
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

    }
}
