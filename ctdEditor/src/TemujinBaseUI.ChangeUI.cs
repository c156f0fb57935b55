using System.Collections;
using System.Windows;
using Bravenia.Model;
using Bravenia.UI.DiscDetailSetting;
using Bravenia.UI.MusicBox;
using Bravenia.UI.Play;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.SliderShowSetting;
using Bravenia.UI.TemplateNavigator;
using OnlineAlbumSetting;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {
        /// <summary>The modes of the disc detail settings window (014).</summary>
        private const string DETAIL_SETTING_DISC_EDIT_MODE = "DiscEditMode";
        private const string DETAIL_SETTING_COMMON_MODE = "CommonMode";

        /// <summary>
        /// Opens the child window of the given type with its argument (ITemujinBaseUI).
        /// The previews take a list of the files to play: either the index to start at followed by
        /// the files, or the files alone (played from the start), or the disc preview's play info.
        /// PlayUI begins the writing of the disc once its checks have passed (OnClickStartExport);
        /// UpdateBDJ writes the BD-J update to it; FILE_NOTEXIST_DISPLAY converts the files without
        /// intermediate files (StartMidFileConvert) in MidFileConvertProgressUI.
        /// The online album viewers, the slideshow players, the recorded date editor and the opening
        /// movie change have no window in this program; those types
        /// open nothing.
        /// </summary>
        public void ChangeUI(TemujinChildrenUIType uiType, object param)
        {
            switch (uiType)
            {
                case TemujinChildrenUIType.PlayUI:
                    StartDiscExport();
                    break;

                case TemujinChildrenUIType.UpdateBDJ:
                    StartBDJUpdate();
                    break;

                case TemujinChildrenUIType.Play:
                case TemujinChildrenUIType.PlayUIType:
                case TemujinChildrenUIType.ContentPreview:
                case TemujinChildrenUIType.ChooseBDJUIType:
                case TemujinChildrenUIType.SimpleFrameEdit:
                    ShowPlayUIFromIndexedList(param as ArrayList);
                    break;

                case TemujinChildrenUIType.Player:
                case TemujinChildrenUIType.PlayListContentPreview:
                case TemujinChildrenUIType.ChooseMvUIType:
                case TemujinChildrenUIType.ListPlayer:
                    ShowPlayUI(param as ArrayList, -1);
                    break;

                case TemujinChildrenUIType.HDMVMOVIE:
                case TemujinChildrenUIType.PlayMovieUI:
                    if (param is DiscPreviewListPlayInfo)
                    {
                        DiscPreviewListPlayInfo playInfo = (DiscPreviewListPlayInfo)param;
                        ShowPlayUI(playInfo.mediaProList, playInfo.startContentIndex);
                    }
                    break;

                case TemujinChildrenUIType.SliderShowSettingType:
                case TemujinChildrenUIType.SlideShowSoundSelectEditUI:
                    ShowSliderShowSettingUIByEdit();
                    break;

                case TemujinChildrenUIType.MusicBoxUI:
                    ShowMusicBox(param as MusicBoxInitializeParam);
                    break;

                case TemujinChildrenUIType.DiscSettingType:
                    ShowDiscDetailSetting(DETAIL_SETTING_DISC_EDIT_MODE);
                    break;

                case TemujinChildrenUIType.ComSettingType:
                    ShowDiscDetailSetting(DETAIL_SETTING_COMMON_MODE);
                    break;

                case TemujinChildrenUIType.OnlineAlbum:
                case TemujinChildrenUIType.OnlineAlbumAddUIType:
                    ShowServiceSelectUI();
                    break;

                case TemujinChildrenUIType.ThumbnailType:
                case TemujinChildrenUIType.ThumbnailEditor:
                    if (param is ChapterThumbnailEditorInfo)
                    {
                        ShowChapterThumbnailEditor((ChapterThumbnailEditorInfo)param);
                    }
                    break;

                case TemujinChildrenUIType.TemplateSelectType:
                case TemujinChildrenUIType.TemplateSelectEditUI:
                    ShowTemplateSelect();
                    break;

                case TemujinChildrenUIType.FILE_NOTEXIST_DISPLAY:
                    ShowMidFileConvertProgress(param as ArrayList);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Converts the files StartMidFileConvert found without intermediate files, showing the
        /// progress window over the main window until it ends (StartMidFileConvert then hands back
        /// each file's intermediate file, which the window put in the list).
        /// </summary>
        private void ShowMidFileConvertProgress(ArrayList convertFiles)
        {
            if (convertFiles == null)
            {
                return;
            }
            m_MidFileConvertProgressUI = new MidFileConvertProgressUI();
            m_MidFileConvertProgressUI.StartConvert(convertFiles);
            if (!m_MidFileConvertProgressUI.IsComplete)
            {
                m_MidFileConvertProgressUI.Owner = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
                m_MidFileConvertProgressUI.ShowDialog();
            }
        }

        /// <summary>
        /// The slideshow settings window (006), opened from the disc preview's edit window and the
        /// content lists.
        /// </summary>
        public void ShowSliderShowSettingUIByEdit()
        {
            if (m_TemujinApp == null)
            {
                return;
            }
            SliderShowSettingUI sliderShowSettingUI = new SliderShowSettingUI();
            sliderShowSettingUI.SetLogicInterface(m_DiscEditorManager, m_TemujinApp.GetPlayerInterface());
            ShowSiliderShowDialog(sliderShowSettingUI);
            if (sliderShowSettingUI.IsChanged && !m_IsEditorWin)
            {
                RushDiscPreviewUI(true, false, false);
            }
        }

        /// <summary>The list starts with the index to play first, then the files.</summary>
        private void ShowPlayUIFromIndexedList(ArrayList indexAndFiles)
        {
            if (indexAndFiles == null || indexAndFiles.Count < 2 || !(indexAndFiles[0] is int))
            {
                return;
            }
            ShowPlayUI(indexAndFiles.GetRange(1, indexAndFiles.Count - 1), (int)indexAndFiles[0]);
        }

        /// <summary>
        /// The preview player (002) over the files, starting at orderNum (below zero: from the
        /// first, the whole list then being the one rotated), as the material tray opens it.
        /// </summary>
        private void ShowPlayUI(ArrayList mediaFiles, int orderNum)
        {
            if (mediaFiles == null || mediaFiles.Count == 0 || m_TemujinApp == null)
            {
                return;
            }
            PlayUI playUI = new PlayUI(mediaFiles, orderNum);
            playUI.SetLogicInterface(m_ContentsEditor, m_TemujinApp.GetPlayerInterface(), m_TemujinApp.GetUndoRedoInterface());
            playUI.SetTemujinInterface(this);
            playUI.PlayUITemujinApp = m_TemujinApp;
            playUI.StartFlag = true;
            playUI.AllPlaylistMaxDivisonNumber = 0;
            playUI.OnePlaylistMaxDivisonNumber = 2000;
            ShowChildDialog(playUI);
        }

        /// <summary>The music picker (009); the picker fills param with the choice.</summary>
        private void ShowMusicBox(MusicBoxInitializeParam param)
        {
            if (param == null)
            {
                return;
            }
            MusicBoxUI musicBox = MusicBoxDispatcher.GetMusicBox(param);
            if (musicBox != null)
            {
                musicBox.Owner = ModelWindowOwnerUtility.GetModelWindowOwner(MainWindow);
                musicBox.ShowInTaskbar = false;
                musicBox.ShowDialog();
            }
        }

        /// <summary>
        /// The disc detail settings (014) of the disc being edited, or the common settings; the
        /// window applies what changed through ApplyDetailSetting.
        /// </summary>
        private void ShowDiscDetailSetting(string mode)
        {
            if (m_DiscEditorManager == null)
            {
                return;
            }
            uint usableTemplates = 0;
            m_DiscEditorManager.GetUsableTemplates(ref usableTemplates);
            DiscDetailSettingUI detailSettingUI = new DiscDetailSettingUI();
            detailSettingUI.SetModeType(mode, (int)usableTemplates);
            detailSettingUI.SetLogicInterface(m_DiscEditorManager);
            detailSettingUI.SetBraveniaBaseUIInterface(this);
            ShowChildDialog(detailSettingUI);
        }

        private void OnClickDetailSetting(object sender, RoutedEventArgs e)
        {
            ChangeUI(TemujinChildrenUIType.DiscSettingType, null);
        }

        /// <summary>
        /// The choice of the online album service (001). Once a service is chosen, the window asks
        /// for the information dialog (001), shown until its check box turns it off; the window
        /// keeps that setting. The chosen service (SelectService, when IsSelectedService) goes on
        /// to its web album window, a screen of the larger program that is not held here.
        /// </summary>
        private void ShowServiceSelectUI()
        {
            ServiceSelectUI serviceSelectUI = new ServiceSelectUI();
            serviceSelectUI.ShowInfomationDialogEvent += OnShowOnlineAlbumInformation;
            ShowChildDialog(serviceSelectUI);
        }

        private void OnShowOnlineAlbumInformation(object sender, System.EventArgs e)
        {
            ServiceSelectUI serviceSelectUI = (ServiceSelectUI)sender;
            if (serviceSelectUI.IsShowInfoDialog)
            {
                InformationDialog informationDialog = new InformationDialog(serviceSelectUI.IsShowInfoDialog, true);
                ShowChildDialog(informationDialog);
                serviceSelectUI.IsShowInfoDialog = !informationDialog.IsChecked;
            }
        }

        /// <summary>
        /// The thumbnail of a chapter of the disc preview, chosen in the chapter editor (002); a
        /// changed thumbnail is shown in the preview.
        /// </summary>
        private void ShowChapterThumbnailEditor(ChapterThumbnailEditorInfo info)
        {
            if (m_ContentsEditor == null || m_TemujinApp == null)
            {
                return;
            }
            Chapter chapter;
            MediaFileProperty mediaFile = m_ContentsEditor.GetChapterByID(info.PlayListID, info.ChapterID, out chapter);
            if (mediaFile == null || chapter == null)
            {
                return;
            }
            MovieChapterEditorUI chapterEditorUI = new MovieChapterEditorUI(mediaFile, chapter, info.ChapterID);
            chapterEditorUI.SetLogicInterface(m_TemujinApp.GetPlayerInterface(), m_ExportFormat);
            ShowChildDialog(chapterEditorUI);
            if (chapterEditorUI.ChapterThumbnailHasChanged && !m_IsEditorWin)
            {
                RushDiscPreviewUI(true, false, false);
            }
        }

        /// <summary>
        /// Another template for the disc being edited: the window moves the disc editor through the
        /// categories, and the chosen template is taken on OK.
        /// </summary>
        private void ShowTemplateSelect()
        {
            if (m_DiscEditorManager == null)
            {
                return;
            }
            APPMODE mode = (m_ExportFormat == DISC_FORMAT.DVD) ? APPMODE.STARTUP_DVD : APPMODE.STARTUP_BDMV;
            TemplateSelect templateSelect = new TemplateSelect(m_TemujinApp, mode);
            ShowChildDialog(templateSelect);
            if (!templateSelect.TemplateSelectInfo.IsCloseByUser)
            {
                m_DiscEditorManager.ChangeTemplate((uint)templateSelect.TemplateSelectInfo.TemplateIndex);
                if (!m_IsEditorWin)
                {
                    RushDiscPreviewUI(true, false, false);
                }
            }
        }
    }
}
