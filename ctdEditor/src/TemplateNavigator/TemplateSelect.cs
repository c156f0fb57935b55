/*
 * Builds the template choice window in code and fills it from the disc editor. The constructor
 * sets the disc type derived from the mode, loads the template collection and shows its
 * categories. Selecting a category makes the disc editor switch to it and lists its templates. OK
 * asks the authoring server for the chosen category's ID and writes the choice into the
 * SelectOptions, which stays marked as closed by the user on Cancel or any other close.
 */
using System.Windows;
using System.Windows.Controls;
using ASProxy;
using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using TemujinApplication = Bravenia.Logic.TemujinApp.TemujinApp;

namespace Bravenia.UI.TemplateNavigator
{
    /// <summary>
    /// The template choice: the categories of the authoring server for the disc kind of the mode
    /// (DVD at a DVD start, the HDMV disc otherwise; the entrance opens the main window for
    /// these two), the templates of the chosen category, and OK / Cancel.
    /// TemplateSelectInfo holds the choice when the window has closed.
    /// </summary>
    public class TemplateSelect : Window
    {
        /// <summary>
        /// Disc type codes that the authoring server's GetCategoryInfo takes. OnOK picks them by
        /// the same mode test as DiscFormatOfMode, so the two must agree.
        /// </summary>
        private const uint AS_DISC_DVD = 0;
        private const uint AS_DISC_HDMV = 1;

        private readonly TemujinApplication m_temujinApp;
        private readonly APPMODE m_mode;
        private readonly IDiscEditorManager m_discEditor;
        private readonly ListBox m_categoryList = new ListBox();
        private readonly ListBox m_templateList = new ListBox();
        private readonly CheckBox m_changeBackground = new CheckBox();
        private readonly SelectOptions m_selectOptions = new SelectOptions();

        public TemplateSelect(TemujinApplication temujinApp, APPMODE mode)
        {
            m_temujinApp = temujinApp;
            m_mode = mode;
            m_discEditor = temujinApp != null ? temujinApp.GetDiscEditorInterface() : null;

            Title = "TemplateSelect";
            Width = 640;
            Height = 480;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Categories fill the left column and templates the right, and the button row below
            // spans both.
            Grid.SetColumn(m_templateList, 1);
            grid.Children.Add(m_categoryList);
            grid.Children.Add(m_templateList);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button { Content = "OK", MinWidth = 75, IsDefault = true };
            Button cancel = new Button { Content = "Cancel", MinWidth = 75, IsCancel = true };
            m_changeBackground.Content = "Background";
            buttons.Children.Add(m_changeBackground);
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            Grid.SetRow(buttons, 1);
            Grid.SetColumnSpan(buttons, 2);
            grid.Children.Add(buttons);
            Content = grid;

            m_categoryList.DisplayMemberPath = "CategoryName";
            m_templateList.DisplayMemberPath = "TemplateName";
            // The handler is attached before the categories are loaded, so setting SelectedIndex
            // below already fills the template list for the current category.
            m_categoryList.SelectionChanged += OnCategoryChanged;
            ok.Click += OnOK;
            cancel.Click += (s, e) => Close();

            // Without a disc editor both lists stay empty, and OK returns at once because no
            // category is selected.
            if (m_discEditor != null)
            {
                m_discEditor.SetASDiscType(FormatSelect(DiscFormatOfMode()));
                m_discEditor.InitlializeTemplateCollection();
                CategoryCollection categories = m_discEditor.GetCategoryCollection();
                if (categories != null)
                {
                    m_categoryList.ItemsSource = categories.GetCategoryCollection();
                    m_categoryList.SelectedIndex = (int)categories.GetCurrentCategoryIndex();
                }
            }
        }

        /// <summary>
        /// Read after the window closes; the fields keep their defaults unless OK completed.
        /// </summary>
        public SelectOptions TemplateSelectInfo
        {
            get { return m_selectOptions; }
        }

        /// <summary>
        /// Only STARTUP_DVD gives the DVD format; STARTUP_BDMV, NEWPROJ and CREATEDISC all give
        /// BDMV.
        /// </summary>
        private DISC_FORMAT DiscFormatOfMode()
        {
            return (m_mode == APPMODE.STARTUP_DVD) ? DISC_FORMAT.DISC_FORMAT_DVD_R_AVCHDLIMIT : DISC_FORMAT.DISC_FORMAT_BDMV;
        }

        private static DiscFormatSelect FormatSelect(DISC_FORMAT format)
        {
            DiscFormatSelect select = new DiscFormatSelect();
            select.SetDiscFormat(format);
            return select;
        }

        private void OnCategoryChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_discEditor == null || m_categoryList.SelectedIndex < 0)
            {
                return;
            }
            m_discEditor.ChangeCategory((uint)m_categoryList.SelectedIndex);
            TemplateCollection templates = m_discEditor.GetTemplateCollection();
            m_templateList.ItemsSource = templates != null ? templates.GetTemplateCollection() : null;
            // The first template of each newly chosen category is preselected.
            m_templateList.SelectedIndex = 0;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            if (m_categoryList.SelectedIndex < 0 || m_templateList.SelectedIndex < 0)
            {
                return;
            }
            // When the server is unavailable, the info stays as constructed and its category ID is
            // stored unchanged.
            ASProxyCategoryInfo info = new ASProxyCategoryInfo();
            IAuthoringServerProxy server = m_temujinApp.GetDiscExporterInterface().GetAuthoringServerInterface();
            uint asDiscType = (m_mode == APPMODE.STARTUP_DVD) ? AS_DISC_DVD : AS_DISC_HDMV;
            if (server != null)
            {
                server.GetTemplateInterface().GetCategoryInfo((uint)m_categoryList.SelectedIndex, info, asDiscType);
            }
            m_selectOptions.CategoryGuid = info.GetCategoryID();
            m_selectOptions.TemplateIndex = m_templateList.SelectedIndex;
            m_selectOptions.DiscFormat = DiscFormatOfMode();
            // IsChecked is nullable, so only a checked box counts; an unset or indeterminate one
            // gives false.
            m_selectOptions.isCanChangeBackground = m_changeBackground.IsChecked == true;
            // Cleared last, just before Close, so any return above or a Cancel leaves the choice
            // marked as closed by the user.
            m_selectOptions.IsCloseByUser = false;
            Close();
        }
    }
}
