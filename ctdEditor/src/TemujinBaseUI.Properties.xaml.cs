/*
 * Partial class members that show child windows over the main window and keep its enabled state,
 * cursor, focus and change flags consistent around them. Dialogs are shown modally: a child
 * counter and a wait handle are held while one is open, and the owner comes from
 * ModelWindowOwnerUtility. SetMainUIEnableState disables or re-enables the main window through
 * Win32 EnableWindow. When re-enabled after a launch from the PMB source, it starts the one-time
 * worker that posts AddPMBDataToProject back to the dispatcher. The file also parses template GUID
 * strings, copies external media metadata, and counts material tray contents to queue "cannot add"
 * messages per disc format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ASProxy;
using Microsoft.VisualBasic;
using Bravenia.Logic;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscExportor;
using Bravenia.Logic.TemujinApp;
using Temujin.Model;
using Bravenia.UI.Base;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.DiscDetailSetting;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.TemplateNavigator;
using Bravenia.Utility;
using Bravenia.Utility.StateManagerLogic;

using Bravenia.UI.Play;

using System.Globalization;
using Bravenia.Model;
using Bravenia.UI.ctdeControls;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// MainUI.xaml の相互作用ロジック
    /// </summary>
    public partial class TemujinBaseUI : System.Windows.Window, Bravenia.UI.ResourceLoad.ITemujinBaseUI, ASProxy.IInitializeCallbackRef, Bravenia.Logic.DiscExportor.IDeviceDetectCallbackRef, Bravenia.Model.MediaFileAddInfo, ASProxy.IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI, System.Windows.Markup.IComponentConnector
    {
        #region 子ウィンドウ表示操作のメソッド

        /// <summary>
        /// 子画面表示(非モーダル)
        /// </summary>
        /// <param name="targetDialog"></param>
        public void ShowChildDialog(Window targetDialog)
        {
            // A null dialog returns at once, before the main UI state, the child counter or the
            // wait handle are touched.
            if (targetDialog == null)
            {
                return;
            }

            // This is balanced by the call with false after the dialog closes; an exception from
            // ShowDialog would skip both that call and the counter decrement.
            SetMainUIStateWhenShowModel(true);

            // The owner comes from the utility, based on MainWindow, rather than from the caller,
            // so stacked dialogs attach to whichever window the utility picks.
            targetDialog.Owner = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            targetDialog.ShowInTaskbar = false;

            // These window types keep their own startup location; every other dialog is centered
            // on its owner.
            if ((!(targetDialog is TemplateSelect)) && (!(targetDialog is TemujinMainUI))
                && (!(targetDialog is PlayUI))
                && (!(targetDialog is IContentEditUI))
                && (!(targetDialog is BDJDiscPreviewEditUI))
                 && (!(targetDialog is DiscPreviewEditUI))
                 && (!(targetDialog is Bravenia.UI.Editor.EditorUI))
                )
            {
                targetDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }

            // The counter is raised only for the time the modal dialog is open, so other code can
            // see that a child is showing.
            ++m_CountOfChildShowing;
            // The handle is reset while the dialog is open and set again once ShowDialog returns,
            // so it is signaled only when no dialog from this method is showing.
            m_sourceErrorInfoProEvent.Reset();
            targetDialog.ShowDialog();
            m_sourceErrorInfoProEvent.Set();

            --m_CountOfChildShowing;

            SetMainUIStateWhenShowModel(false);

            // The count is read from MainWindow, but the loop walks this window's own
            // OwnedWindows; each gets keyboard focus in turn, so the last one enumerated keeps it.
            if ( MainWindow.OwnedWindows.Count >= 1 ) {
                // Focus of Child (Modal/Modless)
                foreach ( Window ch in OwnedWindows ) {
                    Keyboard.Focus(ch);
                }
            }
        }

        /// <summary>
        /// 子画面表示(モーダル)
        /// </summary>
        /// <param name="targetDialog"></param>
        /// <param name="owner">ターゲットウインドウのオーナーを指定</param>
        public bool ShowChildDialog(Window targetDialog, Window owner)
        {
            // Unlike the overload above, this one does not touch the main UI state, the child
            // counter or the wait handle; it only sets the owner and shows the dialog modally.
            targetDialog.Owner = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            // The bool? result is cast directly, so a null DialogResult would throw
            // InvalidOperationException here.
            return (bool)targetDialog.ShowDialog();
        }

        public void ShowSiliderShowDialog(Window targetDialog)
        {
            // The element focused before the dialog opens is remembered so focus can go back to it
            // after the modal loop ends.
            UIElement currentlyFocused = Keyboard.FocusedElement as UIElement;

            targetDialog.Owner = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
            targetDialog.ShowInTaskbar = false;
            targetDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            targetDialog.ShowDialog();
            Keyboard.Focus(currentlyFocused);
        }

        /// <summary>
        /// ファイル読み込みダイアログの表示
        /// </summary>
        /// <param name="targetDialog"></param>
        public VistaFileDialogResualt ShowChildDialog(IOpenFileDialog targetDialog)
        {
            // The OK default is always overwritten by the dialog's own result.
            var Result = VistaFileDialogResualt.OK;

            SetMainUIStateWhenShowModel(true);

            ++m_CountOfChildShowing;
            // The flag is true only for the time the system file dialog is showing.
            m_isSystemDialogOpend = true;
            Result = targetDialog.Show();
            m_isSystemDialogOpend = false;
            --m_CountOfChildShowing;
            SetMainUIStateWhenShowModel(false);

            return Result;
        }

        /// <summary>
        /// ファイル書き込みダイアログの表示
        /// </summary>
        /// <param name="targetDialog"></param>
        public VistaFileDialogResualt ShowChildDialog(ISaveFileDialog targetDialog)
        {
            // Same sequence as the open-file overload: UI state, counter and system-dialog flag
            // wrap the blocking Show call.
            var Result = VistaFileDialogResualt.OK;

            SetMainUIStateWhenShowModel(true);

            ++m_CountOfChildShowing;
            m_isSystemDialogOpend = true;
            Result = targetDialog.Show();
            m_isSystemDialogOpend = false;
            --m_CountOfChildShowing;
            SetMainUIStateWhenShowModel(false);

            return Result;
        }

        /// <summary>
        /// Runs on the worker thread started by SetMainUIEnableState, not on the UI thread.
        /// </summary>
        private void AddContentsFromPMBThreadPro()
        {
            // The event is created signaled and reset at once, so it starts non-signaled before
            // the dispatcher call is queued.
            m_addContentsFromPMBEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
            m_addContentsFromPMBEvent.Reset();

            // BeginInvoke only queues AddPMBDataToProject on the UI thread at Send priority and
            // returns; this thread does not wait for it to run.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DelAddPMBDataToProject(AddPMBDataToProject));

            // Called right after queuing, so it can run before or while the posted
            // AddPMBDataToProject executes.
            UpdateInitailEnd();
        }

        #endregion

        #region コード部

        /// <summary>
        /// 子画面のモーダル可否を切り替え
        /// </summary>
        /// <param name="newState">新しいモーダル状態</param>
        /// <remarks>
        /// 子画面を表示したときに親画面にモーダルを設定するとき、または解除するときに実行。
        /// モーダルが解除（新しい状態が true）のとき、直前のフォーカスをコントロールに戻す。
        /// </remarks>
        private void SetMainUIEnableState(bool newState)
        {
            // The true branch re-enables; a null MainWindow falls into the else branch, which uses
            // MainWindow.
            if (newState == true && MainWindow != null)
            {
                // With no owned windows, the main window is re-enabled at once. Otherwise a Closed
                // handler is attached to the current modal owner, and it enables that window once
                // it closes.
                if ( MainWindow.OwnedWindows.Count == 0 ) {
                    EnableWindow(new System.Windows.Interop.WindowInteropHelper(MainWindow).Handle, newState);
                }
                else
                {
                    // Each call adds another handler to the owner's Closed event.
                    ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow).Closed += new EventHandler(ModelDialogClosed);
                }

                //Last focus
                if (m_CurrentlyFocuseControl != null)
                {
                    Keyboard.Focus(m_CurrentlyFocuseControl);
                    m_CurrentlyFocuseControl = null;
                }
                // The PMB import worker is started at most once: the flag is set before the thread
                // starts, so later re-enables do not start it again.
                if (m_CallSource == StartSource.PMB && m_isStartFromPMB == true && m_hasStartedAddContentsFromPMBThread == false)
                {
                    m_hasStartedAddContentsFromPMBThread = true;
                    AddContentsFromPMBThrd = new Thread(AddContentsFromPMBThreadPro);
                    AddContentsFromPMBThrd.Start();
                }
            }
            else
            {
                // Only the first disable records the focused element, so nested disables keep the
                // focus that was in place before the outermost dialog.
                if (m_CurrentlyFocuseControl == null)
                {
                    m_CurrentlyFocuseControl = Keyboard.FocusedElement as UIElement;
                }
                // The main window is disabled directly only when it is the last popup; otherwise
                // disabling is deferred to the Closed handler of the modal owner.
                if (new System.Windows.Interop.WindowInteropHelper(MainWindow).Handle == ModelWindowOwnerUtility.GetLastPopupWindow(MainWindow))
                {
                    EnableWindow(new System.Windows.Interop.WindowInteropHelper(MainWindow).Handle, newState);
                }
                else
                {
                    ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow).Closed += new EventHandler(ModelDialogClosed);
                }
            }

            // Enabled shows the arrow cursor, disabled the wait cursor.
            if (newState )
            {
                MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            else
            {
                MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            }

            // Forces the new cursor to appear now instead of on the next mouse move.
            System.Windows.Input.Mouse.UpdateCursor();
        }

        /// <summary>
        /// Handler attached to a modal owner's Closed event; it re-enables the window that closed,
        /// taken from the sender.
        /// </summary>
        private void ModelDialogClosed(object sender, EventArgs e)
        {
            Window wnd = sender as Window;
            if (wnd != null)
                EnableWindow(new System.Windows.Interop.WindowInteropHelper(wnd).Handle, true);
        }

        /// <summary>
        /// Sets the disc title in the editor manager and the text box without changing the
        /// project's change flags.
        /// </summary>
        private void SetDiscTitleForLogicAndUI(string targetTitle)
        {
            // The three change flags are saved first so that whatever the title update does to
            // them is undone afterwards.
            Boolean projectDataBeforeSave = m_StateManager.GetProjectDataChange();
            Boolean projectBeforeSave = m_StateManager.GePreviewChange();
            // previewBeforeSave holds the value of GetProjectChange and projectBeforeSave holds
            // GePreviewChange; each is written back through the setter that matches its getter.
            Boolean previewBeforeSave = m_StateManager.GetProjectChange();
            // Both branches pass the same string to SetDiscTitle.
            if (targetTitle == m_defaultTitle)
            {
                m_DiscEditorManager.SetDiscTitle(m_defaultTitle);
            }
            else
            {
                m_DiscEditorManager.SetDiscTitle(targetTitle);
            }
            txtDiscTitle.Text = targetTitle;
            // Restoring after the text box update means a change flag set by the title assignment
            // does not survive this method.
            m_StateManager.SetProjectChange(previewBeforeSave);
            m_StateManager.SetPreviewChange(projectBeforeSave);
            m_StateManager.SetProjectDataChange(projectDataBeforeSave);
        }
        #endregion

        #region Masterpiece Starter関連
        /// <summary>
        /// Removes every hyphen, so a GUID string in 8-4-4-4-12 form becomes 32 contiguous hex
        /// digits for ConvertStringToGuid.
        /// </summary>
        private string deleteline(string wholestr)
        {
            string strCharSub1 = @"-";
            string strChar1 = @"";

            string newString = wholestr.Replace(strCharSub1, strChar1);
            return newString;
        }

        /// <summary>
        /// Parses a GUID string into an LGuid, filling Data1, Data2, Data3 and the 8-byte Data4
        /// from the hyphen-free hex digits in the order they appear.
        /// </summary>
        private LGuid ConvertStringToGuid(string str)
        {
            string stringTemp;
            string[] strTemp = new string[11];
            byte[] byteTemp = new byte[8];
            uint little;
            // Example: "00112233-4455-6677-8899-aabbccddeeff" becomes 32 hex digits, giving Data1
            // 0x00112233, Data2 0x4455, Data3 0x6677 and Data4 bytes 88 99 AA BB CC DD EE FF.
            stringTemp = deleteline(str);


            // Needs at least 32 characters after hyphen removal; a shorter string makes Substring
            // throw ArgumentOutOfRangeException, and a non-hex chunk makes Parse throw
            // FormatException.
            strTemp[0] = stringTemp.Substring(0, 8);
            strTemp[1] = stringTemp.Substring(8, 4);
            strTemp[2] = stringTemp.Substring(12, 4);
            strTemp[3] = stringTemp.Substring(16, 2);
            strTemp[4] = stringTemp.Substring(18, 2);
            strTemp[5] = stringTemp.Substring(20, 2);
            strTemp[6] = stringTemp.Substring(22, 2);
            strTemp[7] = stringTemp.Substring(24, 2);
            strTemp[8] = stringTemp.Substring(26, 2);
            strTemp[9] = stringTemp.Substring(28, 2);
            strTemp[10] = stringTemp.Substring(30, 2);

            // Hex characters 16 to 31 fill Data4 in string order, two digits per byte, with no
            // byte swapping.
            byteTemp[0] = Byte.Parse(strTemp[3], System.Globalization.NumberStyles.HexNumber);
            byteTemp[1] = Byte.Parse(strTemp[4], System.Globalization.NumberStyles.HexNumber);
            byteTemp[2] = Byte.Parse(strTemp[5], System.Globalization.NumberStyles.HexNumber);
            byteTemp[3] = Byte.Parse(strTemp[6], System.Globalization.NumberStyles.HexNumber);
            byteTemp[4] = Byte.Parse(strTemp[7], System.Globalization.NumberStyles.HexNumber);
            byteTemp[5] = Byte.Parse(strTemp[8], System.Globalization.NumberStyles.HexNumber);
            byteTemp[6] = Byte.Parse(strTemp[9], System.Globalization.NumberStyles.HexNumber);
            byteTemp[7] = Byte.Parse(strTemp[10], System.Globalization.NumberStyles.HexNumber);

            // The 8- and 4-digit chunks are parsed as Int64 and then narrowed; with at most 8 hex
            // digits the value always fits the uint and ushort targets.
            little = (uint)Int64.Parse(strTemp[0], System.Globalization.NumberStyles.HexNumber);
            ushort data2 = (ushort)Int64.Parse(strTemp[1], System.Globalization.NumberStyles.HexNumber);
            ushort data3 = (ushort)Int64.Parse(strTemp[2], System.Globalization.NumberStyles.HexNumber);

            LGuid Inst = new LGuid();
            Inst.SetData1(little);
            Inst.SetData2(data2);
            Inst.SetData3(data3);
            Inst.SetData4(byteTemp);

            return Inst;
        }
        /// <summary>テンプレート選択をしましょう</summary>
        /// <param name="filePath">インポードするfilePath</param>
        /// <returns>キャンセルした場合false</returns>
        bool SelectDiscTypeForProject(bool isFromStart, string filePath)
        {
            // When not starting fresh, no dialogs are shown: the template GUID and index come from
            // the loaded disc model, if there is one, and the method always succeeds.
            if (!isFromStart)
            {
                if (m_discModel != null)
                {
                    _vecProjectTemplateGuid = ConvertStringToGuid(m_discModel.GetDiscTemplate().GetCategoryID());
                    _vecTemplateIndex = new Nullable<uint>((uint)m_discModel.GetDiscTemplate().GetTemplateIndex());
                }
                return true;
            }

            // From here on the material tray and, for some quit modes, the template selection
            // dialog are shown modally before a disc format is fixed.
            EnableDialog(true);

            //素材トレイの初期表示開始

            MaterialTrayUI materialTrayUI = new MaterialTrayUI(new StartedData()
            {
                sdMenu = StartMenuCheck.GOMATERIALTRAY_STARTMENU,
                sdInputFileName = filePath,
                sdStartSource = NewStartSource.TEMUJIN_MENU
            });

            // The tray dialog is owned by m_MainWindow directly, not through
            // ModelWindowOwnerUtility as in ShowChildDialog.
            materialTrayUI.Owner = m_MainWindow;
            materialTrayUI.ShowDialog();

            TemplateSelect pTemplateSelect = null;

            // The tray's quit mode decides the path: two modes open template selection in
            // different app modes, END_MODE fixes a BDJ format without template selection, and
            // video-direct or any other mode counts as cancelled.
            switch (materialTrayUI.MTrayQuitInfo.Mode)
            {
                case MTrayQuitMode.TROUBLE_MATERIALTRAY_MODE:
                    pTemplateSelect = new TemplateSelect(m_TemujinApp, APPMODE.NEWPROJ);
                    break;
                case MTrayQuitMode.CREATE_DISC_MODE:
                    pTemplateSelect = new TemplateSelect(m_TemujinApp, APPMODE.CREATEDISC);
                    break;
                case MTrayQuitMode.END_MODE:
                    // END_MODE switches to normal work mode and returns success without setting
                    // the template GUID or index.
                    this.BaseUIStartupType = StartAppType.WORK_NORMAL_MODE;
                    DiscFormatSelect discFormatSelect = new DiscFormatSelect();
                    discFormatSelect.SetDiscFormat(DISC_FORMAT.DISC_BDJ);
                    // The BDJ format and template info are applied only when an editor manager
                    // exists; the method returns true either way.
                    if (m_DiscEditorManager != null)
                    {
                        m_DiscEditorManager.SetDiscFormat(discFormatSelect);
                        m_DiscEditorManager.LoadAndSaveTemplateInfo();
                    }
                    return true;
                case MTrayQuitMode.VIDEODIRECT_MODE:
                default:
                    return false;
            }

            if (pTemplateSelect != null)
            {
                pTemplateSelect.Owner = MainWindow;
                pTemplateSelect.ShowDialog();
            }

            // Closing the template dialog by the user is treated as a cancel and returns false.
            if (pTemplateSelect.TemplateSelectInfo.IsCloseByUser)
            {
                return false;
            }
            else
            {
                // On a confirmed selection, the chosen disc format, category GUID and template
                // index all come from TemplateSelectInfo.
                DISC_FORMAT specifiedDiscFormat = pTemplateSelect.TemplateSelectInfo.DiscFormat;
                DiscFormatSelect discFormatSelect = new DiscFormatSelect();
                discFormatSelect.SetDiscFormat(specifiedDiscFormat);
                m_DiscEditorManager.SetDiscFormat(discFormatSelect);
                _vecProjectTemplateGuid = pTemplateSelect.TemplateSelectInfo.CategoryGuid;
                _vecTemplateIndex = new Nullable<uint>((uint)pTemplateSelect.TemplateSelectInfo.TemplateIndex);

                // Dialog mode is turned back off only on this successful path.
                EnableDialog(false);

                return true;
            }
        }

        /// <summary>
        /// BDJユーザーが挿入したかどうか監視するかどうかの設定処理
        /// </summary>
        /// <param name="toWatch">監視するかしないか</param>
        private void SetBDJDiscWatcherState(bool toWatch)
        {
            // HDMVディスクにはこの機能は存在しないので、BDJディスクの場合のみ実行
            if (m_ExportFormat == DISC_FORMAT.DISC_BDJ && this.m_DiscExport != null)
            {
                // Starting watching only starts the timer, and only if it exists; stopping also
                // stops the timer and always tells the exporter to stop its disc watcher.
                if (toWatch)
                {
                    if (m_StartDeviceWatcherTimer != null)
                    {
                        // Off-Line
                        m_StartDeviceWatcherTimer.Start();
                    }

                }
                else
                {
                    if (m_StartDeviceWatcherTimer != null)
                    {
                        m_StartDeviceWatcherTimer.Stop();
                    }
                    // Online
                    m_DiscExport.StopDiscWatcher();
                }
            }
        }
        #endregion

        #region ファイル情報の登録

        /// <summary>
        /// 外部プロセスのメディアのmediaInfo設定
        /// </summary>
        /// <param name="destMediaFilePro">コピー先メディア情報</param>
        /// <param name="sourceMediaFilePro">コピー元メディア情報</param>
        private void UpdatePMBInformationToApp(MediaFileProperty destMediaFilePro, MediaFileProperty sourceMediaFilePro)
        {
            // Copies capture time, manual 3D type and orientation from the external media entry
            // onto the app's entry for the same file.
            destMediaFilePro.TakenTime = sourceMediaFilePro.TakenTime;
            // The 3D state is read before ManualSet3DType is copied, so it can be compared with
            // the state afterwards.
            bool orgIsSetTo3D = destMediaFilePro.IsSetTo3D;
            destMediaFilePro.ManualSet3DType = sourceMediaFilePro.ManualSet3DType;
            destMediaFilePro.Direction = sourceMediaFilePro.Direction;
            // True whenever the 3D state differs before and after the copy; only then is the
            // thumbnail requested again.
            if (((orgIsSetTo3D == false) && (destMediaFilePro.IsSetTo3D == true))
                    || ((orgIsSetTo3D == true) && (destMediaFilePro.IsSetTo3D == false)))
            {
                ThumbnailMgr.Instance.GetThumbnail(destMediaFilePro);
            }

            // GPS data is copied only when both latitude and longitude are below INVALIDATION;
            // otherwise the destination keeps its own position, map datum and IsPMB value.
            if (sourceMediaFilePro.Latitude < INVALIDATION && sourceMediaFilePro.Longitude < INVALIDATION)
            {
                // An empty map datum from the source is replaced by WGS_84, so a copied position
                // always has a datum.
                if (sourceMediaFilePro.MapDatum != "")
                {
                    destMediaFilePro.MapDatum = sourceMediaFilePro.MapDatum;
                }
                else
                {
                    // iViewerがMapDatumの設定をしていなかったときの処理
                    destMediaFilePro.MapDatum = WGS_84;
                }
                destMediaFilePro.Latitude = sourceMediaFilePro.Latitude;
                destMediaFilePro.Longitude = sourceMediaFilePro.Longitude;
                // IsPMB is set only when a position was copied.
                destMediaFilePro.IsPMB = true;
            }
        }
        #endregion

        #region インターフェースの実装
        /// <summary>
        /// ITemujinBaseUI
        /// </summary>
        public bool IsOnlineAvailable
        {
            get { return this.m_bIsOnlineAvaiable; }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Every set, even with the same value, asks the main window to refresh its menu state when
        /// it is a TemujinMainUI.
        /// </summary>
        public DISC_FORMAT ExportFormat
        {
            get { return m_ExportFormat; }
            set
            {
                m_ExportFormat = value;
                TemujinMainUI mainUi = this.MainWindow as TemujinMainUI;
                if (mainUi != null)
                {
                    mainUi.UpdateMenuState();
                }
            }
        }
        /// <summary>
        /// 立ち上げ元
        /// </summary>
        public StartSource CallSource
        {
            get { return m_CallSource; }
            set { m_CallSource = value; }
        }
        /// <summary>
        /// 立ち上げ状態
        /// </summary>
        public StartMode RunMode
        {
            get { return m_RunMode; }
            set { m_RunMode = value; }
        }
        /// <summary>
        /// プロジェクトファイル名
        /// </summary>
        public string ProjectFileName
        {
            get { return m_ProjectFileName; }
            set { m_ProjectFileName = value; }
        }

        public string ReturnProjectFileName
        {
            get { return m_ReturnProjectFileName; }
            set { m_ReturnProjectFileName = value; }
        }

        public string ReturnApplicationName
        {
            get { return m_ReturnApplicationName; }
            set { m_ReturnApplicationName = value; }
        }

        public string VciFileForImporter
        {
            get { return m_VciFileForImporter; }
            set { m_VciFileForImporter = value; }
        }

        /// <summary>
        /// 素材トレイ内に写真があるか
        /// </summary>
        public Boolean ExistPictureInTray
        {
            get { return m_ExistPictureToExport; }
            set { m_ExistPictureToExport = value; }
        }

        /// <summary>
        /// 追加ファイル选択模式
        /// </summary>
        public bool BurningASAddMode
        {
            get { return m_BurningASAddMode; }
        }

        /// <summary>
        /// DragInPictureAndVideoContentプロパティ
        /// </summary>
        public bool DragInPictureAndVideoContent
        {
            set { m_isDragInPictureAndVideoContent = value; }
        }

        public ListViewDisplayer ListDisplayer
        {
            get { return m_ListViewDisplayer; }
        }

        /// <summary>
        /// モードプロパティ
        /// </summary>
        public DisplayModel ImageMode
        {
            get { return m_ImageMode; }
            set { m_ImageMode = value; }
        }

        /// <summary>
        /// 初期化されたかどうかの判断
        /// </summary>
        public bool IsAddedModeInitialize
        {
            get { return this._IsAddedModeInitialize; }
        }

        /// <summary>
        /// 追加ファイル選択モード
        /// </summary>
        private bool m_BurningASAddMode
        {
            get { return this._m_BurningASAddMode; }
            set
            {
                // Side effects run only on an actual change: the main menu and application title
                // are refreshed, and any open content edit dialogs get a title built from the
                // project name and the new mode.
                if (value != this._m_BurningASAddMode)
                {
                    this._m_BurningASAddMode = value;
                    TemujinMainUI mainUi = this.MainWindow as TemujinMainUI;
                    if (mainUi != null)
                    {
                        // The application title is updated only when the main window is a
                        // TemujinMainUI.
                        mainUi.UpdateMenuState();
                        this.ChangeApplicationTitle();
                    }
                    if (this.m_BDJContentEditUI != null)
                    {
                        this.m_BDJContentEditUI.SetWindowTitle(this.CurrentProjectName, this._m_BurningASAddMode);
                    }
                    if (this.m_ContentEditUI != null)
                    {
                        this.m_ContentEditUI.SetWindowTitle(this.CurrentProjectName, this._m_BurningASAddMode);
                    }
                }
            }
        }

        /// <summary>
        /// 起動中のアプリケーション処理クラスを取得プロパティ
        /// </summary>
        public TemujinApp CurrentTemujinApp
        {
            get { return this.m_TemujinApp; }
        }
        /// <summary>
        /// エディターが開いた状態の判定プロパティ
        /// </summary>
        public bool IsEditorWin
        {
            get { return this.m_IsEditorWin; }
            set { this.m_IsEditorWin = value; }
        }
        /// <summary>
        /// ヘルパーの存在確認
        /// </summary>
        public bool HaveInstallOminushaEditor
        {
            get { return this.m_HaveInstallOminushaEditor; }
        }

        /// <summary>
        /// 保持しているプレイリストの名前
        /// </summary>
        public String CurPlaylistName
        {
            get { return this.m_CurPlayListName; }
        }

        /// <summary>
        /// 保持しているプレイリストの種類
        /// </summary>
        public FileType CurPlaylistType
        {
            get { return this.m_CurPlayListType; }
        }

        /// <summary>
        /// プロジェクトプロパティ
        /// </summary>
        public bool AddFileFromProject
        {
            get { return this.m_AddFileFromProject; }
        }

        /// <summary>
        /// ディスクにデータを生成する情報が用意できたか
        /// </summary>
        public bool m_DataIsExist
        {
            // Unlike BurningASAddMode, every assignment refreshes the main menu, even when the
            // value does not change.
            get { return this._m_DataIsExist; }
            set
            {
                this._m_DataIsExist = value;
                TemujinMainUI mainUi = this.MainWindow as TemujinMainUI;
                if (mainUi != null)
                {
                    mainUi.UpdateMenuState();
                }
            }
        }

        /// <summary>
        /// DiscTitleEdittedFlagプロパティ
        /// </summary>
        public bool DiscTitleEdittedFlag
        {
            get { return this.m_discTitleEdittedFlag; }
            set { this.m_discTitleEdittedFlag = value; }
        }

        /// <summary>
        /// IsDiscTitleChangedプロパティ
        /// </summary>
        public bool IsDiscTitleChanged
        {
            get { return this.m_DiscTitleChanged; }
        }

        /// <summary>
        /// デフォルトのディスクタイトル
        /// </summary>
        public string DefaultTitle
        {
            get { return this.m_defaultTitle; }
        }

        /// <summary>
        /// IsCanChangeMovieプロパティ
        /// </summary>
        public bool IsCanChangeMovie
        {
            get { return this._isCanChangeMovie; }
            // Like m_DataIsExist, each assignment refreshes the main menu, whether or not the
            // value changed.
            set
            {
                this._isCanChangeMovie = value;
                TemujinMainUI mainUi = this.MainWindow as TemujinMainUI;
                if (mainUi != null)
                {
                    mainUi.UpdateMenuState();
                }
            }
        }

        /// <summary>
        /// BDJのコンテンツ編集画面を設定
        /// </summary>
        public void SetBDJContentEditInstance(BDJContentEditDialog contentEditDlg)
        {
            this.m_BDJContentEditUI = contentEditDlg;
        }

        /// <summary>
        /// コンテンツ編集画面を設定
        /// </summary>
        /// <param name="contentEditDlg">コンテンツ編集画面</param>
        public void SetContContentEditInstance(ContentEditDialog contentEditDlg)
        {
            this.m_ContentEditUI = contentEditDlg;        
        }

        /// <summary>
        /// BDJディスクのプレビュー画面を設定
        /// </summary>
        /// <param name="bdjDiscPreviewPage"></param>
        public void SetBDJDiscPreviewInstance(ITemujinDiscPreview bdjDiscPreviewPage)
        {
            // This and SetBDJDiscPreviewEditInstance write the same field, so the last call
            // decides which BDJ preview object is used.
            m_BDJDiscPreviewUI = bdjDiscPreviewPage;
        }

        public void SetDiscPreiewInstance(ITemujinDiscPreview discPreviewPage)
        {
            // This and SetDiscPreviewEditInstance share one field; the later call replaces the
            // earlier instance.
            m_DiscPreviewUI = discPreviewPage;
        }

        /// <summary>
        /// BDJディスクのプレビュー画面を設定
        /// </summary>
        /// <param name="bdjDiscPreviewEdit"></param>
        public void SetBDJDiscPreviewEditInstance(ITemujinDiscPreview bdjDiscPreviewEdit)
        {
            m_BDJDiscPreviewUI = bdjDiscPreviewEdit;
        }

        /// <summary>
        /// HDMVディスクのプレビュー画面を設定
        /// </summary>
        /// <param name="discPreviewEdit"></param>
        public void SetDiscPreviewEditInstance(ITemujinDiscPreview discPreviewEdit)
        {
            m_DiscPreviewUI = discPreviewEdit;
        }

        /// <summary>
        /// DiscSpaceDisplay 取得/設定
        /// </summary>
        /// <param name="discSpace">DiscSpaceDisplayer</param>
        public void SetDiscSpaceDisplayer(DiscSpaceDisplayer discSpace)
        {
            // The field is always replaced, null included, but the display format string is
            // applied only to a non-null displayer.
            dsdDiscSpace = discSpace;
            if (dsdDiscSpace != null)
            {
                dsdDiscSpace.DiscSpaceDisplay = m_StringLoader.GetString(ID_DISCSPACE_DISPLAY_FORMAT);
            }
        }

        /// <summary>
        /// メインウィンドウをstartupで設定
        /// </summary>
        internal Window MainWindow
        {
            get { return m_MainWindow; }
            set
            {
                // Only a TemujinMainUI is accepted; any other value, null included, is ignored and
                // the previous main window stays.
                if (value is TemujinMainUI)
                {
                    this.m_MainWindow = (Window)value;
                }
            }
        }

        /// <summary>
        /// 元に戻すボタンの状態を設定
        /// </summary>
        internal bool IsUndoEnable
        {
            get
            {
                // The value lives in a dependency property, so it can be bound in XAML.
                return (bool)GetValue(IsUndoEnableProperty);
            }
            private set
            {
                // The dependency property is written, and the change event raised, only when the
                // value actually differs.
                if ((bool)GetValue(IsUndoEnableProperty) != value)
                {
                    SetValue(IsUndoEnableProperty, value);
                    if (IsUndoEnableChangedEvent != null)
                    {
                        IsUndoEnableChangedEvent(value);
                    }
                }
            }
        }

        #endregion

        #region イベント
        /// <summary>
        /// 画面がアクティブになったら最小化されたウィンドウを元に戻す
        /// </summary>
        private void OnActivatedTargetWindow(object sender, EventArgs e)
        {
            Window targetDialog = sender as Window;
            // Only when the activated window itself is minimized are it and its minimized owned
            // windows restored; a normal window leaves its children as they are.
            if ((targetDialog != null) && (targetDialog.WindowState == WindowState.Minimized))
            {
                targetDialog.WindowState = WindowState.Normal;
                foreach (Window dialog in targetDialog.OwnedWindows)
                {
                    if (dialog.WindowState == WindowState.Minimized)
                    {
                        dialog.WindowState = WindowState.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// ターゲットウインドウが最小化されたらオーナーも最小化する。
        /// </summary>
        private void OnStatedChangedTargetWindow(object sender, EventArgs e)
        {
            Window targetDialog = sender as Window;
            // Minimizing a dialog also minimizes its owner, so the two minimize together; windows
            // without an owner are ignored.
            if ((targetDialog != null) && (targetDialog.Owner != null) && (targetDialog.WindowState == WindowState.Minimized))
            {
                targetDialog.Owner.WindowState = WindowState.Minimized;
            }
        }
        #endregion

        #region 素材トレイ関連

        public PlaylistData MaterialTrayData
        {
            get { return this._materialTrayData; }
            set { this._materialTrayData = value; }
        }

        private void RemoveIllegalFile(ObservableCollection<MediaFileProperty> materialList)
        {
            // Missing files are collected first and removed afterwards, because removing inside
            // the indexed loop would shift the items that follow and skip some.
            List<MediaFileProperty> rmvList = new List<MediaFileProperty>();

            for (int count = 0; count < materialList.Count; count++)
            {
                // File.Exists also returns false for a null, empty or inaccessible path, so such
                // entries are removed as well.
                if (!System.IO.File.Exists(materialList[count].FileFullPath))
                {
                    rmvList.Add(materialList[count]);
                }
            }

            for (int count = 0; count < rmvList.Count; count++)
            {
                materialList.Remove(rmvList[count]);
            }
        }

        private void AnalysisMaterialTrayData(PlaylistData materialTrayData)
        {
            // The singleton manager is fetched again on each call; a null manager or null data
            // means nothing is counted.
            m_MediaFileManager = MediaFileManager.GetInstance();

            if (materialTrayData == null || m_MediaFileManager == null)
            {
                return;
            }

            // The five counters are only added to, never reset here, so calling this again adds to
            // the previous totals.
            int contentCountOfPMB = materialTrayData.ContentsData.Count;
            for (int ii = 0; ii < contentCountOfPMB; ii++)
            {
                var content = materialTrayData.ContentsData[ii];
                // VMP contents of type MTV are counted as VMP files before any picture or video
                // check; other entries are counted as picture or video by path, and entries that
                // are neither are not counted.
                if (content.IsVMPContents)
                {
                    if (content.FType == MediaFileType.MTV)
                    {
                        _vmpfileCount++;
                    }
                    else if (m_MediaFileManager.IsPicture(content.FileFullPath))
                    {
                        _vmpPictureCount++;
                    }
                    else if (m_MediaFileManager.IsVideo(content.FileFullPath))
                    {
                        _vmpVideoCount++;
                    }
                }
                else
                {
                    if (m_MediaFileManager.IsPicture(content.FileFullPath))
                    {
                        _mtrayPictureCount++;
                    }
                    else if (m_MediaFileManager.IsVideo(content.FileFullPath))
                    {
                        _mtrayVideoCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Totals the items in all playlists of the given type; on any exception the sum reached so
        /// far, possibly 0, is returned.
        /// </summary>
        private int GetContentCount(FileType filetype)
        {
            int contentCount = 0;
            try
            {
                ObservableCollection<PlaylistData> playlistDataList = m_ContentsEditor.GetUIBindingData(filetype);
                foreach (PlaylistData playListData in playlistDataList)
                {
                    contentCount += playListData.ContentsData.Count;
                }
            }
            catch (Exception)
            {
            }
            return contentCount;
        }

        private void ShowMTrayDataErrorEventCluster()
        {
            try
            {
                // Sum of every tray and VMP item counted by AnalysisMaterialTrayData, compared
                // below with what the playlists hold.
                int mtrayContentCount = (_mtrayPictureCount + _mtrayVideoCount + _vmpfileCount + _vmpPictureCount + _vmpVideoCount);
                int playlistCount;
                int contentCount;
                int playlistCount_2;
                int playlistCount_3;
                int contentCount_image;
                int totalCount;
                int contentCount_movie;

                MessageEventHander illegalPlaylistHander = null;
                MessageEventHander suchOrderFileHander = null;
                MessageEventHander differentAspectRatioHander = null;

                // Nothing is shown here; a delegate is appended to _messageList for display later,
                // and only when the playlists are at their limit and hold fewer items than the
                // tray.
                switch (this.m_ExportFormat)
                {
                    case DISC_FORMAT.DISC_BDJ:
                        playlistCount = m_ContentsEditor.GetPlaylistCount(FileType.PlaylistTypeMixed);
                        contentCount = GetContentCount(FileType.PlaylistTypeMixed);

                        // BDJ example: with 52 mixed playlists holding 100 items and 120 tray
                        // items, 100 < 120, so the message is queued; with 51 playlists nothing is
                        // queued, whatever the counts.
                        if (52 == playlistCount && contentCount < mtrayContentCount)
                        {
                            illegalPlaylistHander = new MessageEventHander(delegate()
                            {
                                ShowMessageBox(m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST),
                                    m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            });
                            _messageList.Add(illegalPlaylistHander);
                        }
                        break;
                    case DISC_FORMAT.DISC_HDMV:

                        playlistCount_2 = m_ContentsEditor.GetPlaylistCount(FileType.PlaylistTypeSlideshow);
                        playlistCount_3 = m_ContentsEditor.GetPlaylistCount(FileType.PlaylistTypeMovie);
                        contentCount_image = GetContentCount(FileType.PlaylistTypeSlideshow);
                        contentCount_movie = GetContentCount(FileType.PlaylistTypeMovie);
                        totalCount = contentCount_image + contentCount_movie;
                        // HDMV queues the message when the slideshow playlist count is exactly 5
                        // or the movie playlist count equals MAX_COUNT_HDMV_VIDEO, and the images
                        // plus movies in them are fewer than the tray items.
                        if (5 == playlistCount_2 || playlistCount_3 == MAX_COUNT_HDMV_VIDEO)
                        {
                            if (totalCount < mtrayContentCount)
                            {
                                suchOrderFileHander = new MessageEventHander(delegate()
                                {
                                    ShowMessageBox(m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST),
                                    m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                });
                                _messageList.Add(suchOrderFileHander);
                            }
                        }
                        break;
                    case DISC_FORMAT.DISC_DVDVIDEO:
                        playlistCount_2 = m_ContentsEditor.GetPlaylistCount(FileType.PlaylistTypeSlideshow);
                        playlistCount_3 = m_ContentsEditor.GetPlaylistCount(FileType.PlaylistTypeMovie);
                        contentCount_image = GetContentCount(FileType.PlaylistTypeSlideshow);
                        contentCount_movie = GetContentCount(FileType.PlaylistTypeMovie);
                        totalCount = contentCount_image + contentCount_movie;
                        // DVD-Video uses the same test as HDMV with MAX_COUNT_DVDVIDEO_VIDEO as
                        // the movie limit; each handler shows the same "cannot add content" text.
                        if (5 == playlistCount_2 || playlistCount_3 == MAX_COUNT_DVDVIDEO_VIDEO)
                        {
                            if (totalCount < mtrayContentCount)
                            {
                                differentAspectRatioHander = new MessageEventHander(delegate()
                                {
                                    ShowMessageBox(m_StringLoader.GetString(ID_CANT_ADD_CONTENT_TO_PLAYLIST),
                                    m_messageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                });
                                _messageList.Add(differentAspectRatioHander);
                            }
                        }
                        break;
                    // Other formats queue nothing; any exception in this method is swallowed, and
                    // nothing further is queued.
                    default:
                        return;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ShowMTrayDataError()
        {
            // Only playlists created from the material tray are checked; every other creation type
            // queues no message.
            switch (_createPlaylistType)
            {
                case CreatePlaylistType.MTRAY:
                    ShowMTrayDataErrorEventCluster();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
