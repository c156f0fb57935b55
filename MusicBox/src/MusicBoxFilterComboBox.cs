/*
 * A combo box that offers two file filters, one from the shared filer singleton and one catch-all,
 * and shows the selection trimmed with an ellipsis. On load it searches its template for the text
 * block showing the selection, or creates one. After that, each selection change measures the text
 * and adds a tooltip when the text would not fit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;

namespace Bravenia.UI.MusicBox
{
	public class MusicBoxFilterComboBox : ComboBox
	{
		private const string ALL_FILE_FILTER = "{0}|*.*";

		private const string FILE_FILTER_SPLITTOR = "|";

		private const double TOGGLEBUTTON_WIDTH = 28.7;

		private const double TOOLTIP_GIPS = 16.0;

		private TextBlock m_tblock;

		public MusicBoxFilterComboBox()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(this.MusicBoxFilterComboBox_Loaded);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			MusicBoxFilterComboBoxItem musicBoxFilterComboBoxItem = this.SelectedItem as MusicBoxFilterComboBoxItem;
			this.CheckToolTip(musicBoxFilterComboBoxItem != null ? (string)musicBoxFilterComboBoxItem.Content : null);
			base.OnSelectionChanged(e);
		}

		private void MusicBoxFilterComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			// The template root is either a Grid or a Border around a Grid. The content presenter
			// sits at grid child 2, or inside the Border that is the second child of the DockPanel
			// at grid child 1.
			Grid grid = VisualTreeHelper.GetChild(this, 0) as Grid;
			if (grid == null)
			{
				Border border = VisualTreeHelper.GetChild(this, 0) as Border;
				grid = (border.Child as Grid);
			}
			ContentPresenter contentPresenter = grid.Children[2] as ContentPresenter;
			if (contentPresenter == null)
			{
				DockPanel dockPanel = grid.Children[1] as DockPanel;
				Border border2 = dockPanel.Children[1] as Border;
				contentPresenter = (VisualTreeHelper.GetChild(border2, 0) as ContentPresenter);
			}
			if (contentPresenter != null)
			{
				// An empty presenter gets a new trimming text block bound to this combo box's
				// Text; otherwise an existing text block child is reused and given trimming.
				if (VisualTreeHelper.GetChildrenCount(contentPresenter) == 0)
				{
					this.m_tblock = new TextBlock();
					this.m_tblock.TextTrimming = TextTrimming.CharacterEllipsis;
					Binding binding = new Binding("Text");
					binding.Source = this;
					this.m_tblock.SetBinding(TextBlock.TextProperty, binding);
					contentPresenter.Content = this.m_tblock;
					this.CheckToolTip(base.Text);
					return;
				}
				TextBlock textBlock = VisualTreeHelper.GetChild(contentPresenter, 0) as TextBlock;
				if (textBlock != null)
				{
					this.m_tblock = textBlock;
					this.m_tblock.TextTrimming = TextTrimming.CharacterEllipsis;
					this.CheckToolTip(base.Text);
				}
			}
		}

		private void CheckToolTip(string content)
		{
			if (this.m_tblock == null)
			{
				return;
			}
			// Null or empty content leaves any existing tooltip as it is.
			if (!string.IsNullOrEmpty(content))
			{
				double textBlockWidth = MusicBoxHelper.GetTextBlockWidth(this.m_tblock, content);
				// Room for text once the toggle button is taken off. At ActualWidth 200 that is
				// 171.3, so text measured at 180 gets a tooltip whose offset is 180 + 16 = 196.
				double num = base.ActualWidth - TOGGLEBUTTON_WIDTH;
				if (textBlockWidth > num)
				{
					ToolTip toolTip = new ToolTip();
					toolTip.Content = content;
					toolTip.Placement = PlacementMode.Left;
					toolTip.HorizontalOffset = textBlockWidth + TOOLTIP_GIPS;
					base.ToolTip = toolTip;
					return;
				}
				base.ToolTip = null;
			}
		}

		private void InitializeComponent()
		{
			string empty = string.Empty;
			string str = global::ResourceLoad.SelectAtracFiler.SelectAtracFilerSingleton.SetFileOpenDialogFileType(ref empty);
			string str2 = string.Format(MusicBoxFilterComboBox.ALL_FILE_FILTER, StringLoader.GetString("DLG-File-Open-Save_STR_O0-2-1"));
			MusicBoxFilterComboBoxItem newItem = new MusicBoxFilterComboBoxItem(str);
			MusicBoxFilterComboBoxItem newItem2 = new MusicBoxFilterComboBoxItem(str2);
			base.Items.Add(newItem);
			base.Items.Add(newItem2);
		}
	}
}
