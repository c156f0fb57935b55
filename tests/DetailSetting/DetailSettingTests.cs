using Bravenia.Logic.DiscEditor;
using Temujin.Model;
using Xunit;

namespace Tests.DetailSetting
{
    // E19: disc detail settings (part 014), saved through 007's DiscEditorManager.
    public class DetailSettingTests
    {
        [Fact]
        public void SettingsBuiltOnOkAreSavedAndReadBack()
        {
            DiscEditorManager editor = new DiscEditorManager();
            editor.SetDiscModel(new DiscModel());
            DetailSettingInfo stored = editor.LoadDefaultDetailSettingInfo();
            stored.SetDragType(DRAG_TYPE.MOVE_DRAG);
            stored.SetHaveRepairedAudio(true);
            stored.SetBDJDateFormat(DATE_FORMAT.DD_DOT_MM_DOT_YYYY);
            stored.ASPathWorkFolder = "/tmp/disc-work";

            // As DiscDetailSettingUI.OnOK builds it: a copy of the stored settings, overwritten by
            // the pages that were shown, with the drag type read when the window loaded.
            DetailSettingInfo built = new DetailSettingInfo();
            built.CloneDetailSetting(editor.LoadDefaultDetailSettingInfo());
            built.SetVideoSystemModel(VIDEO_SYSTEM_MODEL.PAL);
            built.SetFirstPlay(FIRST_PLAY.MOVIE);
            built.SetUseCaseOfCut(true);
            built.SetChapterTime(10);
            built.DiscType = 4;
            built.SetDragType(editor.LoadDefaultDetailSettingInfo().GetDragType());

            // Nothing reaches the stored settings before they are saved.
            Assert.Equal(VIDEO_SYSTEM_MODEL.NTSC, stored.GetVideoSystemModel());
            Assert.Equal(FIRST_PLAY.MENU, stored.GetFirstPlay());

            Assert.True(editor.SaveDetailSettingInfo(built));

            DetailSettingInfo read = editor.LoadDefaultDetailSettingInfo();
            Assert.Equal(VIDEO_SYSTEM_MODEL.PAL, read.GetVideoSystemModel());
            Assert.Equal(FIRST_PLAY.MOVIE, read.GetFirstPlay());
            Assert.True(read.GetUseCaseOfCut());
            Assert.Equal(10u, read.GetChapterTime());
            Assert.Equal((ushort)4, read.DiscType);
            // Settings of pages never shown keep their stored values.
            Assert.Equal(DRAG_TYPE.MOVE_DRAG, read.GetDragType());
            Assert.True(read.GetHaveRepairedAudio());
            Assert.Equal(DATE_FORMAT.DD_DOT_MM_DOT_YYYY, read.GetBDJDateFormat());
            Assert.Equal("/tmp/disc-work", read.ASPathWorkFolder);
        }
    }
}
