/*
 * Modal window where the user chooses the export method (file, web upload or disc) with radio
 * buttons; the option page for that method is hosted in a frame. The page comes from
 * ExportOptionPageFactory for m_enExportOptionType and is replaced whenever the selection changes.
 * On load the window registers with WndWaitHook and becomes PbExportManager.Parent, which the
 * pages use as their message box owner; on close it unregisters. OK calls the page's PrepareExport
 * and closes with IsOK true only on success. Cancel and Escape close without setting it. Methods
 * whose exporter is unavailable are collapsed, and arrow-key navigation skips them.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using PbAreas;
using PbCore;
using PbControls;
using PbResource;
using PbServiceCore;
using Poolbar.DataSource.RenderData;
using Microsoft.Win32;

namespace Briradex.Export
{
	/// <summary>
	/// MovieExportOptionDlg.xaml 的交互逻辑
	/// </summary>
    public partial class MovieExportOptionDlg : Window, IMessageBoxParent, System.Windows.Forms.IWin32Window
    {
        #region 定义局部变量
        /// <summary>
        /// The same key is passed to RegisteWindow and UnRegisteWindow, so both calls must use this
        /// constant.
        /// </summary>
        private const String MOVIE_EXPORT_OPTION_KEY = "movie export option key";

        /// <summary>
        /// Page for the current method; InitPage and RadioBtn_Checked replace it.
        /// </summary>
        private IExportOptionPage m_ExportOptionPage;
        private ExportOptionType m_enExportOptionType;

        /// <summary>
        /// Stays false unless OK runs and PrepareExport returns true.
        /// </summary>
        private Boolean m_bIsOK;
        #endregion

        #region 初始化
        public MovieExportOptionDlg()
        {
            // Availability is queried first; the buttons can be collapsed only after
            // InitializeComponent has created them.
            Boolean bWebExporter = PbExportManager.ExporterAvailable(ExportOptionType.EotWebUpload);
            Boolean bDiskExporter = PbExportManager.ExporterAvailable(ExportOptionType.EotExportToDisc);

            InitializeComponent();

            if (!bWebExporter)
            {
                this.rdobtnWeb.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (!bDiskExporter)
            {
                this.rdobtnDisk.Visibility = System.Windows.Visibility.Collapsed;
            }
   
            InitPage();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitPage()
        {
            // Always starts with file export, whatever the field held before.
            if (ExportOptionType.EotExportFile != m_enExportOptionType)
            {
                m_enExportOptionType = ExportOptionType.EotExportFile;
            }
            m_ExportOptionPage = ExportOptionPageFactory.GetExportOptionPage(m_enExportOptionType);

            this.fraMethod.Navigate(m_ExportOptionPage);
        }

        #endregion

        #region  Select Export Type 点击事件

        private void  On_Loaded(Object sender, RoutedEventArgs e)
        {
            // Registration here pairs with UnRegisteWindow in OnClosed.
            WndWaitHook.RegisteWindow(this, MOVIE_EXPORT_OPTION_KEY);
            // Pages use Parent as the owner of their message boxes, so it is set before the user
            // can press OK.
            PbExportManager.Parent = this;
            this.btnHelp.HTMLHelpContextID = HTMLHelpContextID.ExportOption;
        }

        /// <summary>
        /// 进行Export操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_Click(object sender, RoutedEventArgs e)
        {
            // Any other button routed here, such as Cancel, just closes without touching m_bIsOK.
            if (sender == btnOK)
            {
                // CurrentExportType is set before PrepareExport and stays set even if preparation
                // fails.
                PbExportManager.CurrentExportType = m_enExportOptionType;

                Boolean bIsToExport = m_ExportOptionPage.PrepareExport();

                if (!bIsToExport)
                {
                    // Returning keeps the window open so the user can correct the settings after a
                    // declined or failed check.
                    return;
                }

                m_bIsOK = true;
            }

            this.Close();
        }


        #region onKeyDown 事件
        /// <summary>
        /// Arrow keys on OK or Cancel move focus to the other button. Handled stops WPF's own
        /// directional navigation.
        /// </summary>
        private void OnButtonKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Button btnSender = sender as Button;

            if (null != btnSender)
            {
                if (System.Windows.Input.Key.Left == e.Key
                    || System.Windows.Input.Key.Up == e.Key
                    || System.Windows.Input.Key.Right == e.Key
                    || System.Windows.Input.Key.Down == e.Key)
                {
                    if (btnSender == btnOK)
                    {
                        btnCancel.Focus();
                    }

                    if (btnSender == btnCancel)
                    {
                        btnOK.Focus();
                    }

                    e.Handled = true;
                }
            }
        }
        #endregion

        #region 处理Export方式的选择
        /// <summary>
        /// 设置当前Export类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Only the checked button is a tab stop, so Tab enters the group at the current
            // selection. Hidden buttons are left as they are.
            RadioButton rdobtnSender = sender as RadioButton;
            if (null != rdobtnSender)
            {
                ExportOptionType enExportOptionType = ExportOptionType.EotUnknown;


                if (rdobtnSender == rdobtnFile)
                {
                    enExportOptionType = ExportOptionType.EotExportFile;

                    this.rdobtnFile.IsTabStop = true;
                    if (null != this.rdobtnWeb && this.rdobtnWeb.IsVisible)
                    {
                        this.rdobtnWeb.IsTabStop = false;
                    }
                    if (null != this.rdobtnDisk && this.rdobtnDisk.IsVisible)
                    {
                        this.rdobtnDisk.IsTabStop = false;
                    }
                }
                else if (rdobtnSender == rdobtnWeb)
                {
                    enExportOptionType = ExportOptionType.EotWebUpload;

                    this.rdobtnFile.IsTabStop = false;
                    this.rdobtnWeb.IsTabStop = true;
                    if (null != this.rdobtnDisk && this.rdobtnDisk.IsVisible)
                    {
                        this.rdobtnDisk.IsTabStop = false;
                    }
                }
                else
                {
                    // Any radio button other than File or Web is treated as Disk.
                    enExportOptionType = ExportOptionType.EotExportToDisc;
                    this.rdobtnFile.IsTabStop = false;
                    if (null != this.rdobtnWeb && this.rdobtnWeb.IsVisible)
                    {
                        this.rdobtnWeb.IsTabStop = false;
                    }
                    this.rdobtnDisk.IsTabStop = true;
                }

                // The page is rebuilt only on a real change, so checking the current method again
                // keeps its page and edits.
                if (enExportOptionType != m_enExportOptionType)
                {
                    m_enExportOptionType = enExportOptionType;
                    m_ExportOptionPage = ExportOptionPageFactory.GetExportOptionPage(m_enExportOptionType);
                    fraMethod.Navigate(m_ExportOptionPage);
                }

            }
        }

        /// <summary>
        /// 单选钮的按键反映
        /// </summary>
        private void OnRadioButtonKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Arrows cycle File → Web → Disk → File (Right/Down) or the reverse (Left/Up),
            // skipping collapsed buttons. For example, with Web hidden, Right on File selects Disk
            // and Right on Disk selects File. Setting IsChecked fires RadioBtn_Checked, which
            // swaps the page.
            RadioButton keyRadioButton = sender as RadioButton;
            if (null != keyRadioButton)
            {
                if (System.Windows.Input.Key.Left == e.Key || System.Windows.Input.Key.Up == e.Key)
                {
                    if (keyRadioButton == rdobtnFile)
                    {
                        if (null != this.rdobtnDisk && this.rdobtnDisk.IsVisible)
                        {
                            this.rdobtnDisk.IsChecked = true;
                            this.rdobtnDisk.Focus();
                        }
                        else if (null != this.rdobtnWeb && this.rdobtnWeb.IsVisible)
                        {
                            this.rdobtnWeb.IsChecked = true;
                            this.rdobtnWeb.Focus();
                        }
                    }
                    if (keyRadioButton == rdobtnWeb)
                    {
                        this.rdobtnFile.IsChecked = true;
                        this.rdobtnFile.Focus();
                    }
                    if (keyRadioButton == rdobtnDisk)
                    {
                        if (null != this.rdobtnWeb && this.rdobtnWeb.IsVisible)
                        {
                            this.rdobtnWeb.IsChecked = true;
                            this.rdobtnWeb.Focus();
                        }
                        else
                        {
                            this.rdobtnFile.IsChecked = true;
                            this.rdobtnFile.Focus();
                        }
                    }
                    // The key is marked handled even when no other button is visible and nothing
                    // moved.
                    e.Handled = true;
                }
                else if (System.Windows.Input.Key.Right == e.Key || System.Windows.Input.Key.Down == e.Key)
                {
                    if (keyRadioButton == rdobtnFile)
                    {
                        if (null != this.rdobtnWeb && this.rdobtnWeb.IsVisible)
                        {
                            this.rdobtnWeb.IsChecked = true;
                            this.rdobtnWeb.Focus();
                        }
                        else if (null != this.rdobtnDisk && this.rdobtnDisk.IsVisible)
                        {
                            this.rdobtnDisk.IsChecked = true;
                            this.rdobtnDisk.Focus();
                        }
                    }
                    if (keyRadioButton == rdobtnWeb)
                    {
                        if (null != this.rdobtnDisk && this.rdobtnDisk.IsVisible)
                        {
                            this.rdobtnDisk.IsChecked = true;
                            this.rdobtnDisk.Focus();
                        }
                        else
                        {
                            this.rdobtnFile.IsChecked = true;
                            this.rdobtnFile.Focus();
                        }
                    }
                    if (keyRadioButton == rdobtnDisk)
                    {
                        this.rdobtnFile.IsChecked = true;
                        this.rdobtnFile.Focus();
                    }
                    e.Handled = true;
                }
            }
        }
        #endregion
        #endregion

        #region 处理属性信息的更改
        /// <summary>
        /// True only if OK was pressed and PrepareExport returned true.
        /// </summary>
        public bool IsOK
        {
            set { m_bIsOK = value; }
            get { return m_bIsOK; }
        }
        #endregion

        #region protected函数重载
        /// <summary>
        /// Escape closes the dialog without setting IsOK.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }

        protected override void OnClosed( EventArgs e)
        {
            WndWaitHook.UnRegisteWindow(MOVIE_EXPORT_OPTION_KEY);
        }
        #endregion

        #region IMessageBoxParent 成员

        /// <summary>
        /// Native handle of this WPF window, taken from WindowHandleGetter.
        /// </summary>
        public IntPtr Handle
        {
            get { return WindowHandleGetter.GetWindowHandle(this); }
        }

        /// <summary>
        /// Returns this window through the WinForms IWin32Window interface that the class
        /// implements.
        /// </summary>
        public System.Windows.Forms.IWin32Window WinForm
        {
            get { return this; }
        }

        public Window WPFWindow
        {
            get { return this; }
        }

        #endregion

    }
}
