/*
 * Code-behind for a header control. It exposes its main text, sub label and help button through
 * properties, so a hosting view can set the title, subtitle and help context.
 */
using System.Windows;
using System.Windows.Controls;
using PbCore;
using PbControls;

namespace Briradex.PoolBar.Area.TemplateView
{
	/// <summary>
	/// TopArea.xaml の相互作用ロジック
	/// </summary>
	public partial class TopArea : UserControl
	{

		#region Constracion
		public TopArea()
		{
			InitializeComponent();
		}

		#endregion



		#region Properties


		//Main Label's content string.
		public string MainLabelContent
		{
			get
			{
				string str = this.MainLabel.Text.ToString();
				return str;
			}
			set
			{
				this.MainLabel.Text = value;
			}
		}

		//Sub label's content string.
		public string SubLabelContent
		{
			get
			{
				// Content is an object, so the getter returns its ToString form rather than a
				// stored string.
				string str = this.SubLabel.Content.ToString();
				return str;
			}
			set
			{
				this.SubLabel.Content = value;
			}
		}

        public HTMLHelpContextID HTMLHelpContextID
        {
            get
            {
                return this.btnHelp.HTMLHelpContextID;
            }
            set
            {
                this.btnHelp.HTMLHelpContextID = value;
            }
        }

        private void topArea_Loaded(object sender, RoutedEventArgs e)
        {
            // Done on load because Window.GetWindow finds the hosting window only once the control
            // is in a window's tree.
            this.btnHelp.Caller = Window.GetWindow(this.btnHelp);
        }

        private void topArea_Unloaded(object sender, RoutedEventArgs e)
        {
        }

		#endregion

		#region MemberFunction

		/// <summary>
		/// The Caller reference must be cleared before btnHelp is set to null, because after that
		/// the button can no longer be reached.
		/// </summary>
		public void Dispose()
		{
            this.btnHelp.Caller = null;
            this.btnHelp = null;
            this.Content = null;
            this.TopGrid.Children.Clear();
		}

		#endregion



	}
}
