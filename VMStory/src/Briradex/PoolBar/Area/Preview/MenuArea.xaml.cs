/*
 * Implements the menu strip above the preview, with file, tools, help, size and quality menus.
 * Most click handlers re-raise the click through a matching public event, so the hosting view
 * decides what happens. The control itself only mirrors state: it reads the current preview size
 * when constructed, follows size and quality changes pushed by PbProjectMgr, and shows or enables
 * the PELVOVAN update items from the AppManager.CurrentApp settings. Subscriptions made in the
 * constructor and on Loaded are removed on Unloaded. Update-manager errors can arrive off the UI
 * thread and are passed back through the Dispatcher before the menu is touched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PbControls;
using PbResource;
using PbCore;
using System.Diagnostics;
using System.IO;
using PbApplication;
using PbServiceCore;
using System.Windows.Threading;

namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>
    /// 预览区域[菜单区域部分] UIType = 001
    /// </summary>
    public partial class MenuArea : UserControl
    {
        private const int VAIOUPDATE_UPDATE_ID = 2000;
        private const int VAIOUPDATE_HOMEPAGE_ID = 2001;

        /// <summary>
        /// Assigned to btnhelp.TabIndex in MenuTool_Loaded, so the help button's tab position is
        /// set again each time the control loads.
        /// </summary>
        private const int HELPBUTTON_TABINDEX = 107;

        /// <summary>
        /// 菜单区域操作事件的委托
        /// </summary>
        public delegate void MenuAreaHander(object sender, RoutedEventArgs e);

        /// <summary>
        /// 操作事件:文件→打开工程
        /// </summary>
        public event MenuAreaHander ProjectOpen;

        /// <summary>
        /// 操作事件:文件→保存工程
        /// </summary>
        public event MenuAreaHander ProjectSave;

        /// <summary>
        /// 操作事件:文件→名前を付けて保存
        /// </summary>
        public event MenuAreaHander ProjectSaveAs;

        /// <summary>
        /// 操作事件:文件→模板更改
        /// </summary>
        public event MenuAreaHander TemplateChange;

        /// <summary>
        /// 操作事件:文件→BGM选择
        /// </summary>
        public event MenuAreaHander BGMChange;

        /// <summary>
        /// 操作事件:文件→标题内容编辑
        /// </summary>
        public event MenuAreaHander TitleContentEdit;

        /// <summary>
        /// 操作事件:文件→材料选择
        /// </summary>
        public event MenuAreaHander MaterialChange;

        /// <summary>
        /// 操作事件:实用工具→简易导出
        /// </summary>
        public event MenuAreaHander EasyExport;

        /// <summary>
        /// 操作事件:实用工具→设置
        /// </summary>
        public event MenuAreaHander Setting;

        /// <summary>
        /// 操作事件: 实用工具→VAIO动作分析
        /// </summary>
        public event MenuAreaHander PELVOVANAnalysis;

        /// <summary>
        /// 操作事件:实用工具→VAIO动作监视器
        /// </summary>
        public event MenuAreaHander PELVOVANMonitor;

        /// <summary>
        /// 操作事件:帮助→帮助
        /// </summary>
        public event MenuAreaHander Help;

        /// <summary>
        /// 操作事件:帮助→关于XXX
        /// </summary>
        public event MenuAreaHander About;
        /// <summary>
        /// VAIO更新
        /// </summary>
        public event MenuAreaHander PELVOVANUpdate;

        /// <summary>
        /// VAIO更新主页
        /// </summary>
        public event MenuAreaHander PELVOVANUpdateHomePage;

        /// <summary>
        /// 菜单组件的释放被发生时的通知事件
        /// </summary>
        public event RoutedEventHandler ReleaseMenuItemFocuse;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MenuArea()
        {
            // Must run first, because InitSizeAndQulity below touches menuActualPixels and
            // menuFitWindow, which exist only after the XAML has been loaded.
            InitializeComponent();
            // Unloaded undoes the PbProjectMgr registrations made in InitSizeAndQulity and the
            // handlers attached in MenuTool_Loaded.
            this.Unloaded += new RoutedEventHandler(MenuArea_Unloaded);
            // Registers with PbProjectMgr at construction rather than on Loaded, so the size check
            // mark is right before the control first appears.
            InitSizeAndQulity();
        }

        #region VAIO更新菜单可用性

        /// <summary>
        /// VAIO更新菜单可用性设定
        /// </summary>
        /// <param name="enable">设置VAIO更新菜单的可用性</param>
        public void SetPelvovanUpdateMenuEnable(bool enable)
        {
            // Affects only the enabled state; whether the item is visible is decided in
            // SetPelvovanUpdateMenu.
            menuPELVOVANUpdate5.IsEnabled = enable;
        }
        #endregion

        #region BGM与模板菜单可用性
        /// <summary>
        /// Enables or disables the BGM and template items together; this control gives no way to
        /// set them separately.
        /// </summary>
        public void SetBGMandTemplateEnable(bool bFlag)
        {
            this.menuBGMChange.IsEnabled = bFlag;
            this.menuTemplateChange.IsEnabled = bFlag;
        }
        #endregion

        #region Add For Ticket #2463 QA #2280
        /// <summary>
        /// PBEnvironment 中的 SamuraiAnalysisManagerPath 是否可用
        /// </summary>
        public bool IsSamuraiAnalysisManagerExisted
        {
            get
            {
                // Only checks that a path is configured; the file itself is not looked up on disk.
                // A null or empty path disables the analysis item in MenuTool_Loaded.
                if (string.IsNullOrEmpty(PbCore.PBEnvironment.SamuraiAnalysisManagerPath))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// PBEnvironment 中的 SamuraiAnalysisFolderPath 是否可用
        /// </summary>
        public bool IsSamuraiAnalysisFolderExisted
        {
            get
            {
                // Same rule as above for the folder path, which decides whether the monitor item
                // is enabled on load.
                if (string.IsNullOrEmpty(PbCore.PBEnvironment.SamuraiAnalysisFolderPath))
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region add for tick #3021
        /// <summary>
        /// 画面品质(&Q)菜单的有效状态
        /// </summary>
        public bool IsEnabledQualityItem
        {
            // Setter only, so callers cannot read the enabled state back through this property.
            set
            {
                this.menuQualitySetting.IsEnabled = value;
            }
        }
        /// <summary>
        /// 停止简易输出(&B)菜单的有效状态
        /// </summary>
        public bool IsEnabledStopEasyExportItem
        {
            // Setter only; it decides whether OnMenuStopEasyExportClick can be reached from the
            // menu.
            set
            {
                this.menuStopEasyExport.IsEnabled = value;
            }
        }
        #endregion add for tick #3021

        #region 大小设置/画质设置
        /// <summary>
        /// 停止简易导出窗口事件
        /// </summary>
        public event MenuAreaHander StopEasyExport;

        /// <summary>
        /// 普通画质事件
        /// </summary>
        public event MenuAreaHander StandardQuality;

        /// <summary>
        /// 高画质事件
        /// </summary>
        public event MenuAreaHander HighQuality;

        /// <summary>
        /// 超高画质事件
        /// </summary>
        public event MenuAreaHander ExtraHighQuality;

        /// <summary>
        /// 实际像素事件
        /// </summary>
        public event MenuAreaHander ActualPixels;

        /// <summary>
        /// 配合窗口事件
        /// </summary>
        public event MenuAreaHander FitWindow;

        /// <summary>
        /// 品质帮助事件
        /// </summary>
        public event MenuAreaHander QulityHelp;

        /// <summary>
        /// 初始化大小和画质
        /// </summary>
        private void InitSizeAndQulity()
        {
            //添加预览视频大小选项改变事件
            PbProjectMgr.RegisteMoviePreviewSizeOptionChanged(OnPreviewSizeOptionChanged);
            //添加预览画质改变事件
            PbProjectMgr.RegisteTimelinePreviewQualityChanged(OnPreviewQualityChanged);

            //得到当前视频大小选项
            PreviewSizeOption cuttenOption = PbProjectMgr.GetPreviewSize();

            // Only ActualPixels and Fit are mirrored. Any other option leaves both items unchecked
            // at start, whereas OnPreviewSizeOptionChanged asserts on such a value.
            switch (cuttenOption)
            {
                case PreviewSizeOption.ActualPixels:
                    this.menuActualPixels.IsGroupChecked = true;
                    break;
                case PreviewSizeOption.Fit:
                    this.menuFitWindow.IsGroupChecked = true;
                    break;
            }
        }
        #endregion

        #region PELVOVAN Update & Homepage control

        /// <summary>
        /// 可用性判定
        /// </summary>
        /// <returns>可用状态</returns>
        private bool IsPELVOVANUpdateAvailable()
        {
            // Returns true unconditionally, so the update branch in GetPELVOVANUpdateSetting
            // always runs.
            return true;
        }

        /// <summary>
        /// 可用性判定
        /// </summary>
        /// <returns>可用状态</returns>
        private bool IsPELVOVANUpdateHomePageAvailable()
        {
            // Returns true unconditionally, so the home page branch in GetPELVOVANUpdateSetting
            // always runs.
            return true;
        }

        /// <summary>
        /// VAIO更新相关的设置
        /// </summary>
        private void GetPELVOVANUpdateSetting()
        {
            if (IsPELVOVANUpdateAvailable())
            {
                bool defineExecKey = false;
                string keys = string.Empty;

                // With defineExecKey set to false just above, the Header is left unchanged and
                // only the visibility lines below take effect.
                if (defineExecKey)
                {
                    menuPELVOVANUpdate5.Header = keys + "(_C)";
                }

                // Both branches set the shared separator, so it is visible whenever at least one
                // of the two items is shown.
                menuPELVOVANUpdate5Sep.Visibility = Visibility.Visible;
                menuPELVOVANUpdate5.Visibility = Visibility.Visible;
            }

            if (IsPELVOVANUpdateHomePageAvailable())
            {
                bool defineExecKey = false;
                string keys = string.Empty;

                if (defineExecKey)
                {
                    menuPELVOVANUpdateHomePage.Header = keys + "(_G)";
                }

                menuPELVOVANUpdate5Sep.Visibility = Visibility.Visible;
                menuPELVOVANUpdateHomePage.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region File & Tools & Help menu Event
        /// <summary>
        /// 操作事件:文件→打开工程
        /// </summary>
        private void OnMenuProjectOpenClick(object sender, RoutedEventArgs e)
        {
            // Raises the event only when it has a subscriber; with none, the click does nothing.
            // The sender and args are passed through unchanged, so handlers see the clicked menu
            // item as the sender.
            if (ProjectOpen != null)
            {
                ProjectOpen(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:文件→保存工程
        /// </summary>
        private void OnMenuProjectSaveClick(object sender, RoutedEventArgs e)
        {
            if (ProjectSave != null)
            {
                ProjectSave(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:文件→名前を付けて保存
        /// </summary>
        private void OnMenuProjectSaveAsClick(object sender, RoutedEventArgs e)
        {
            if (ProjectSaveAs != null)
            {
                ProjectSaveAs(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:文件→模板更改
        /// </summary>
        private void OnMenuTemplateChangeClick(object sender, RoutedEventArgs e)
        {
            // Reachable only while menuTemplateChange is enabled, and SetBGMandTemplateEnable
            // switches that together with the BGM item.
            if (TemplateChange != null)
            {
                TemplateChange(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:文件→BGM更改
        /// </summary>
        private void OnMenuBGMChangeClick(object sender, RoutedEventArgs e)
        {
            // Shares its enabled state with the template item through SetBGMandTemplateEnable.
            if (BGMChange != null)
            {
                BGMChange(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:文件→标题内容编辑
        /// </summary>
        private void OnMenuTitleContentEditClick(object sender, RoutedEventArgs e)
        {
            if (TitleContentEdit != null)
            {
                TitleContentEdit(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:文件→材料更改
        /// </summary>
        private void OnMenuMaterialChangeClick(object sender, RoutedEventArgs e)
        {
            if (MaterialChange != null)
            {
                MaterialChange(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:实用工具→简易导出
        /// </summary>
        private void OnMenuEasyExportClick(object sender, RoutedEventArgs e)
        {
            if (EasyExport != null)
            {
                EasyExport(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:实用工具→设置
        /// </summary>
        private void OnMenuOnSettingClick(object sender, RoutedEventArgs e)
        {
            if (Setting != null)
            {
                Setting(sender, e);
            }
        }

        /// <summary>
        /// 操作事件: 实用工具→VAIO动作分析
        /// </summary>
        private void OnMenuPELVOVANAnalysisClick(object sender, RoutedEventArgs e)
        {
            // The item is enabled on load only when SamuraiAnalysisManagerPath is non-empty, so
            // this fires only in that case.
            if (PELVOVANAnalysis != null)
            {
                PELVOVANAnalysis(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:实用工具→VAIO动作监视器
        /// </summary>
        private void OnMenuPELVOVANMonitorClick(object sender, RoutedEventArgs e)
        {
            // The item is enabled on load only when SamuraiAnalysisFolderPath is non-empty.
            if (PELVOVANMonitor != null)
            {
                PELVOVANMonitor(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:帮助→帮助
        /// </summary>
        private void OnMenuHelpClick(object sender, RoutedEventArgs e)
        {
            if (Help != null)
            {
                Help(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:帮助→当前程序Version相关
        /// </summary>
        private void OnMenuAboutClick(object sender, RoutedEventArgs e)
        {
            if (About != null)
            {
                About(sender, e);
            }
        }

        /// <summary>
        /// VAIO更新未从菜单发出的如何安嵌入 (PELVOVAN 更新/ PELVOVAN 主页)
        /// </summary>
        private void OnMenuPELVOVANUpdateClick(object sender, RoutedEventArgs e)
        {
            // Unlike the other forwarding handlers, this one also changes menu state after raising
            // the event.
            if (PELVOVANUpdate != null)
            {
                PELVOVANUpdate(sender, e);
                // The item is disabled only when a handler received the click. It stays disabled
                // until a retry error arrives or SetPelvovanUpdateMenuEnable is called.
                this.menuPELVOVANUpdate5.IsEnabled = false;
            }
        }

        /// <summary>
        /// Vaio主页的打开
        /// </summary>
        private void OnMenuPELVOVANUpdateHomePageClick(object sender, RoutedEventArgs e)
        {
            // This handler never disables its item, so the home page entry can be clicked again
            // and again.
            if (PELVOVANUpdateHomePage != null)
            {
                PELVOVANUpdateHomePage(sender, e);
            }
        }
        #endregion

        #region Setup & Destroy

        #region Event

        /// <summary>
        /// PelvovanUpdateMenu 载入事件
        /// </summary>
        private void MenuTool_Loaded(object sender, RoutedEventArgs e)
        {
            // Set on every load, after InitializeComponent has created btnhelp.
            btnhelp.TabIndex = HELPBUTTON_TABINDEX;
            //初始化VAIO动作分析菜单Enable状态
            menuPELVOVANAnalysis.IsEnabled = this.IsSamuraiAnalysisManagerExisted;
            //初始化VAIO动作监视器菜单Enable状态
            menuPELVOVANMonitor.IsEnabled = this.IsSamuraiAnalysisFolderExisted;
            // Shows the update items and subscribes to update errors on each load;
            // MenuArea_Unloaded removes that subscription.
            SetPelvovanUpdateMenu();
            // Assumes the File, Tools and help buttons each have a ContextMenu, since a null one
            // throws here. All three closings go to the same handler.
            this.mbFile.ContextMenu.Closed += new RoutedEventHandler(this.ContextMenu_Closed);
            this.mbTools.ContextMenu.Closed += new RoutedEventHandler(this.ContextMenu_Closed);
            this.btnhelp.ContextMenu.Closed += new RoutedEventHandler(this.ContextMenu_Closed);
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Forwards the close of any of the three menus. The sender is the ContextMenu that
            // closed, not a menu item.
            if (this.ReleaseMenuItemFocuse != null)
            {
                this.ReleaseMenuItemFocuse(sender, e);
            }
        }

        private void SetPelvovanUpdateMenu()
        {
            // 设置Header值
            if (AppManager.CurrentApp.IsMenuCheck)
            {
                // An item appears only when IsMenuCheck is set, its flag is on and its text is
                // non-empty. For example, PelvovanUpdateContent "Update" gives the header
                // "Update(_C)", and because WPF treats the underscore as the access-key marker, C
                // becomes the access key.
                if (AppManager.CurrentApp.UpdateEnable && !string.IsNullOrEmpty(AppManager.CurrentApp.PelvovanUpdateContent))
                {
                    menuPELVOVANUpdate5.Header = AppManager.CurrentApp.PelvovanUpdateContent + "(_C)";

                    menuPELVOVANUpdate5Sep.Visibility = Visibility.Visible;
                    menuPELVOVANUpdate5.Visibility = Visibility.Visible;
                }

                // Same rule for the home page item, with G as its access key. Either item being
                // shown also makes the shared separator visible.
                if (AppManager.CurrentApp.HomePageEnable && !string.IsNullOrEmpty(AppManager.CurrentApp.HomePageContent))
                {
                    menuPELVOVANUpdateHomePage.Header = AppManager.CurrentApp.HomePageContent + "(_G)";

                    menuPELVOVANUpdate5Sep.Visibility = Visibility.Visible;
                    menuPELVOVANUpdateHomePage.Visibility = Visibility.Visible;
                }
            }

            // While DownLoadState is Updateing, the item starts disabled. Only a retry error or
            // SetPelvovanUpdateMenuEnable turns it back on.
            if (DownloadType.Updateing == AppManager.CurrentApp.DownLoadState)
            {
                menuPELVOVANUpdate5.IsEnabled = false;
            }

            // 注册软件更新出错事件
            PbPelvovanUpdateManager.OccurErrored += PbPelvovanUpdateManager_OccurErrored;
        }

        // 软件更新出错事件的参数
        private void PbPelvovanUpdateManager_OccurErrored(object sender, PbCore.ErrorEventArgs e)
        {
            // 对GUI进行更新
            if (this.Dispatcher.CheckAccess())
            {
                // Only the three retry commands re-enable the update item. None, CheckUpdate and
                // Download leave it unchanged, and any other command value falls through the
                // switch with no change.
                switch (e.Command)
                {
                    case PelvovanUpdateCommand.RetryDownload:
                    case PelvovanUpdateCommand.RetryCheckUpdate:
                    case PelvovanUpdateCommand.RetryInstall:

                        this.menuPELVOVANUpdate5.IsEnabled = true;

                        break;
                    case PelvovanUpdateCommand.None:
                    case PelvovanUpdateCommand.CheckUpdate:
                    case PelvovanUpdateCommand.Download:
                        break;
                }
            }
            else
            {
                // Off the UI thread, the same method is invoked again synchronously on the
                // Dispatcher at Send, WPF's highest priority, so the raising thread waits until
                // the menu is updated. On that second pass CheckAccess returns true.
                this.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<PbCore.ErrorEventArgs>(this.PbPelvovanUpdateManager_OccurErrored), sender, new object[] { e });
            }
        }


        /// <summary>
        /// PelvovanUpdateMenu 释放事件
        /// </summary>
        private void MenuArea_Unloaded(object sender, RoutedEventArgs e)
        {
            // While attached, this handler keeps the control referenced by PbPelvovanUpdateManager,
            // and errors would still update an unloaded menu.
            PbPelvovanUpdateManager.OccurErrored -= PbPelvovanUpdateManager_OccurErrored;

            // Removing a freshly created delegate works because delegates compare equal by target
            // and method, so this detaches the instances added in MenuTool_Loaded. It relies on
            // the same three ContextMenus still being set.
            this.mbFile.ContextMenu.Closed -= new RoutedEventHandler(this.ContextMenu_Closed);
            this.mbTools.ContextMenu.Closed -= new RoutedEventHandler(this.ContextMenu_Closed);
            this.btnhelp.ContextMenu.Closed -= new RoutedEventHandler(this.ContextMenu_Closed);

            //释放注册的事件
            PbProjectMgr.UnRegisteMoviePreviewSizeOptionChanged(
                OnPreviewSizeOptionChanged);
            // Pairs with the two registrations made in InitSizeAndQulity from the constructor.
            PbProjectMgr.UnRegisteTimelinePreviewQualityChanged(
                OnPreviewQualityChanged);

        }
        #endregion

        #endregion

        #region 简易输出相关

        /// <summary>
        /// 事件:导出→停止简易导出
        /// </summary>
        private void OnMenuStopEasyExportClick(object sender, RoutedEventArgs e)
        {
            // Reachable only while menuStopEasyExport is enabled through
            // IsEnabledStopEasyExportItem.
            if (this.StopEasyExport != null)
            {
                this.StopEasyExport(sender, e);
            }
        }
        #endregion

        #region 大小与画质相关事件

        #region 大小相关事件

        /// <summary>
        /// 操作事件:表示→画质→标准画质
        /// </summary>
        private void OnStandardQuality_Click(object sender, RoutedEventArgs e)
        {
            // This handler does not set the check mark itself. OnPreviewQualityChanged sets it
            // when PbProjectMgr reports the quality change.
            if (StandardQuality != null)
            {
                StandardQuality(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:表示→画质→高画质
        /// </summary>
        private void OnHighQuality_Click(object sender, RoutedEventArgs e)
        {
            if (HighQuality != null)
            {
                HighQuality(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:表示→画质→超高画质
        /// </summary>
        private void OnExtraHighQuality_Click(object sender, RoutedEventArgs e)
        {
            if (ExtraHighQuality != null)
            {
                ExtraHighQuality(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:查看→大小→实际像素
        /// </summary>
        private void OnActualPixels_Click(object sender, RoutedEventArgs e)
        {
            // Like the quality items, the size check mark is set by OnPreviewSizeOptionChanged,
            // not by this click handler.
            if (ActualPixels != null)
            {
                ActualPixels(sender, e);
            }
        }

        /// <summary>
        /// 操作事件:表示→大小→配合窗口
        /// </summary>
        private void OnFitWindow_Click(object sender, RoutedEventArgs e)
        {
            if (FitWindow != null)
            {
                FitWindow(sender, e);
            }
        }
        #endregion

        #region 画质相关事件

        /// <summary>
        /// 操作事件:画质帮助
        /// </summary>
        private void OnQulityHelpClick(object sender, RoutedEventArgs e)
        {
            // Forwarded like the other items; no menu state changes here.
            if (QulityHelp != null)
            {
                QulityHelp(sender, e);
            }
        }


        /// <summary>
        /// 预览画质改变事件处理
        /// </summary>
        /// <param name="e"></param>
        private void OnPreviewQualityChanged(TimelinePreviewQualityChangedEventArgs e)
        {
            // A quality value outside the three cases leaves the current check marks untouched.
            switch (e.Quality)
            {
                case TimelinePreviewQuality.Standard:
                    this.menuStandardQuality.IsGroupChecked = true;
                    break;
                case TimelinePreviewQuality.High:
                    this.menuHighQuality.IsGroupChecked = true;
                    break;
                case TimelinePreviewQuality.ExtraHigh:
                    this.menuExtraHighQuality.IsGroupChecked = true;
                    break;
            }
        }

        /// <summary>
        /// 预览大小选项改变事件处理
        /// </summary>
        /// <param name="e"></param>
        private void OnPreviewSizeOptionChanged(PreviewSizeOptionChangedEventArgs e)
        {
            PreviewSizeOption previewSize = e.CurrentPreviewSizeOption;
            switch (previewSize)
            {
                case PreviewSizeOption.ActualPixels:

                    // The guard skips setting IsGroupChecked when the item already shows the
                    // reported option.
                    if (!this.menuActualPixels.IsGroupChecked)
                    {
                        this.menuActualPixels.IsGroupChecked = true;
                    }
                    break;
                case PreviewSizeOption.Fit:
                    if (!this.menuFitWindow.IsGroupChecked)
                    {
                        this.menuFitWindow.IsGroupChecked = true;
                    }
                    break;
                default:
                    // Debug.Assert fires only in debug builds. In release builds an unexpected
                    // option is ignored and the check marks stay as they were.
                    Debug.Assert(false, "不可能到这里是.应该只可能是加载时的自定义或者改变时的离开改变项目" + previewSize);
                    break;
            }
        }
        #endregion

        #endregion



    }
}
