/*
 * Shows a page with a link that opens the uploaded file's URL in the system's default handler. The
 * link's color follows the mouse: one color while hovered, another once it leaves, and a third
 * after a click. A click also sets IsMouseClicked, which stops the hover handlers from changing
 * the color again. UploadFileUrl raises PropertyChanged when set, so bindings see a new value.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;

namespace Briradex.Export
{
	/// <summary>
	/// Page displaying that the upload has finished,
	/// with a link that opens the uploaded file's URL.
	/// </summary>
	public partial class FileUploadFinishedPage : Page, INotifyPropertyChanged
	{
		#region Constructors

		public FileUploadFinishedPage(string url)
        {
			// The URL is stored before InitializeComponent, so the value is already in place when
			// the markup's elements are created.
			UploadFileUrl = url;            
			InitializeComponent();
		}

		#endregion // Constructors

		#region Event Handling Functions

        private void OnClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            SolidColorBrush solidColor = new SolidColorBrush();
            // This color marks the link as visited; setting IsMouseClicked next keeps the hover
            // handlers from overwriting it.
            solidColor.Color = Color.FromRgb(102, 0, 102);
            urllink.Foreground = solidColor;
            IsMouseClicked = true;
            // Process.Start hands the URL string to the shell, which opens it with the registered
            // handler.
            Process.Start(UploadFileUrl);
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // After a click the hover color is skipped, so the visited color stays.
            if (!IsMouseClicked)
            {
                SolidColorBrush solidColor = new SolidColorBrush();
                solidColor.Color = Color.FromRgb(51, 153, 255);
                urllink.Foreground = solidColor;
            }
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsMouseClicked)
            {
                SolidColorBrush solidColor = new SolidColorBrush();
                // Restores the link's resting color when the pointer leaves.
                solidColor.Color = Color.FromRgb(0, 102, 204);
                urllink.Foreground = solidColor;
            }
        }
        
		#endregion // Event Handling Functions

		#region Public Properties

		/// <summary>
		/// Upload Completed File URL
		/// </summary>
		public string UploadFileUrl
		{
			get
			{
				return m_UploadFileUrl;
			}
			set
			{
				m_UploadFileUrl = value;
				this.OnPropertyChanged("UploadFileUrl");
			}
		}
		#endregion // Public Properties

		#region Public Events

		/// <summary>
		/// Event to indicate property changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion // Public Event

		#region Private Methods

		/// <summary>
		/// raise on property changed event
		/// </summary>
		/// <param name="propertyName"></param>
		private void OnPropertyChanged(string propertyName)
		{
			// With no subscribers the event is null, so invoking it without this check would
			// throw.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}


		#endregion // Private Methods

		#region Private Fields
		/// <summary>
		/// Upload Completed File URL
		/// </summary>
		private string m_UploadFileUrl = string.Empty;

        /// <summary>
        /// Set only in OnClicked and never cleared, so the visited color lasts for the page's
        /// lifetime.
        /// </summary>
        private bool IsMouseClicked;

		#endregion // Private Fields
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Puts keyboard focus on the link as soon as the page loads.
            this.urllink.Focus();
        }
    }
}
