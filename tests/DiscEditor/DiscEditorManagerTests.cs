/*
 * Tests the disc editor manager against an authoring server proxy built from a small catalog
 * written to a temp file. The catalog holds two categories (Nature with Forest and Ocean, Family
 * with Party) and two transitions (Fade and Wipe). The registry gives Family and Party as the DVD
 * defaults. Most tests first call Initialize and SetDiscFormat, then build or query a collection,
 * and check what lands in the shared DiscModel. Settings saved for one format come back when that
 * format is chosen again, and settings never saved fall back to the region defaults. A
 * StopRecorder callback checks when ShutDownOn asks the program to stop.
 */
using System;
using System.IO;
using System.Linq;
using ASProxy;
using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using Bravenia.Utility;
using Temujin.Model;
using Xunit;

namespace Tests.DiscEditor
{
    // E21: disc template, category, slideshow, opening movie and region defaults (part 007).
    public class DiscEditorManagerTests
    {
        /// <summary>
        /// IDs written into the catalog below; the tests match categories, templates and
        /// transitions by these strings.
        /// </summary>
        private const string Nature = "6F1A2B3C-0001-4D5E-8F90-0A1B2C3D4E01";
        private const string Family = "6F1A2B3C-0002-4D5E-8F90-0A1B2C3D4E02";
        private const string Forest = "7A000000-0000-0000-0000-0000000000A1";
        private const string Ocean = "7A000000-0000-0000-0000-0000000000A2";
        private const string Party = "7A000000-0000-0000-0000-0000000000B1";
        private const string Fade = "8B000000-0000-0000-0000-0000000000C1";
        private const string Wipe = "8B000000-0000-0000-0000-0000000000C2";

        private readonly DiscModel m_model = new DiscModel();
        private readonly AuthoringServerProxy m_server;
        private readonly DiscEditorManager m_editor = new DiscEditorManager();

        /// <summary>
        /// Each test gets a fresh catalog file, model and editor, but the registry values written
        /// here are shared with the real program.
        /// </summary>
        public DiscEditorManagerTests()
        {
            string catalog = Path.Combine(Path.GetTempPath(), "disc-editor-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(catalog,
                "<AuthoringServer>" +
                "<Category DiscType='0' ID='" + Nature + "' Name='Nature'>" +
                "<Template ID='" + Forest + "' Name='Forest'/><Template ID='" + Ocean + "' Name='Ocean'/></Category>" +
                "<Category DiscType='0' ID='" + Family + "' Name='Family'><Template ID='" + Party + "' Name='Party'/></Category>" +
                "<Transition ID='" + Fade + "' PluginID='" + Fade + "' Name='Fade' File='fade.wmv'/>" +
                "<Transition ID='" + Wipe + "' PluginID='" + Wipe + "' Name='Wipe' File='wipe.wmv'/>" +
                "</AuthoringServer>");
            m_server = new AuthoringServerProxy(catalog);

            // The defaults of the DVD format, as the editor's registry key keeps them.
            RegistryEditor registry = new RegistryEditor();
            // With Family and Party as the DVD defaults, the collections open at category index 1
            // and template index 0.
            registry.WriteValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.DvdTheme, "CategoryID", Family);
            registry.WriteValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.DvdTheme, "TemplateID", Party);

            // Both the model and the server have to be set before Initialize, which reads the
            // catalog through the server.
            m_editor.SetDiscModel(m_model);
            m_editor.SetAuthoringServerInterface(m_server);
        }

        private static DiscFormatSelect Format(DISC_FORMAT format)
        {
            DiscFormatSelect select = new DiscFormatSelect();
            select.SetDiscFormat(format);
            return select;
        }

        [Fact]
        public void CategoriesAndTemplatesComeFromTheServerAndFollowTheChosenCategory()
        {
            Assert.True(m_editor.Initialize());
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_DVD)));
            // The template collection is built only after a format is chosen, because the default
            // category is kept per format.
            Assert.True(m_editor.InitlializeTemplateCollection());

            // The collections open on the default category of the format (Family, index 1).
            Assert.Equal(new[] { "Nature", "Family" }, m_editor.GetCategoryCollection().GetCategoryCollection().Select(c => c.CategoryName));
            // Family is second in catalog order, hence index 1.
            Assert.Equal(1u, m_editor.GetCategoryCollection().GetCurrentCategoryIndex());
            Assert.Equal(new[] { "Party" }, m_editor.GetTemplateCollection().GetTemplateCollection().Select(t => t.TemplateName));

            // Changing the category rebuilds the template collection, here with Nature's two
            // templates.
            Assert.True(m_editor.ChangeCategory(0));
            Assert.Equal(new[] { "Forest", "Ocean" }, m_editor.GetTemplateCollection().GetTemplateCollection().Select(t => t.TemplateName));
            Assert.Equal(0u, m_editor.GetCategoryCollection().GetCurrentCategoryIndex());
        }

        [Fact]
        public void SavedDetailSettingsAreReadBackAndMoveTheServersWorkFolder()
        {
            DetailSettingInfo detail = new DetailSettingInfo();
            detail.ASPathWorkFolder = "/tmp/disc-work";
            detail.SetVideoSystemModel(VIDEO_SYSTEM_MODEL.PAL);

            Assert.True(m_editor.SaveDetailSettingInfo(detail));

            // Loading hands back the very object that was saved, not a copy.
            Assert.Same(detail, m_editor.LoadDefaultDetailSettingInfo());
            Assert.Equal(VIDEO_SYSTEM_MODEL.PAL, m_editor.LoadDefaultDetailSettingInfo().GetVideoSystemModel());
            // Saving also pushes the work folder to the server.
            Assert.Equal("/tmp/disc-work", m_server.GetWorkFolder());
        }

        [Fact]
        public void SettingsNeverSavedForAFormatTakeTheRegionDefaults()
        {
            // Of the BD-J settings only the date format has been saved.
            RegistryEditor registry = new RegistryEditor();
            string key = string.Empty;
            // Fills key by ref with the BD-J registry path; the whole subtree is then removed, and
            // the false argument means a missing key does not throw.
            registry.CreateRegistryPath(PelvovanProject.Click_to_Disc_Editor, TemujinModule.BD_J, ref key);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            registry.WriteValue(PelvovanProject.Click_to_Disc_Editor, TemujinModule.BD_J, "DateFormat", (int)DATE_FORMAT.DD_DOT_MM_DOT_YYYY);
            // PAL and Monday are set first, so the asserts can show that SetDiscFormat overwrites
            // them with the region defaults.
            m_model.GetDetailSetting().SetVideoSystemModel(VIDEO_SYSTEM_MODEL.PAL);
            m_model.GetDetailSetting().SetFirstDayForOneweek(FIRSTDAY_FOR_ONEWEEK.MONDAY);

            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_BDJ)));

            // The others come from the shipped vmpRegionConf.xml.
            DetailSettingInfo detail = m_model.GetDetailSetting();
            Assert.Equal(VIDEO_SYSTEM_MODEL.NTSC, detail.GetVideoSystemModel());
            Assert.Equal(FIRSTDAY_FOR_ONEWEEK.SUNDAY, detail.GetFirstDayForOneweek());
            Assert.Equal(DATE_FORMAT.DD_DOT_MM_DOT_YYYY, detail.GetBDJDateFormat());

            // and are saved for the format.
            DiscModel later = new DiscModel();
            later.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_BDJ));
            // A new model for the same format loads what SetDiscFormat saved; the call must return
            // 0.
            Assert.Equal(0, later.LoadDefaultDetailSettingInfo());
            Assert.Equal(FIRSTDAY_FOR_ONEWEEK.SUNDAY, later.GetDetailSetting().GetFirstDayForOneweek());
        }

        [Fact]
        public void ASlideshowsTransitionIsSavedAndLoadedBack()
        {
            Assert.True(m_editor.Initialize());
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_DVD)));
            Assert.True(m_editor.InitlizeSlideShowCollection());
            SlideShowCollection shown = m_editor.GetSlideShowCollection();
            Assert.Equal(new[] { "Fade", "Wipe" }, shown.GetSlideShowCollection().Select(t => t.TransitionName));

            SlideShowCollection chosen = new SlideShowCollection();
            // A span of 8 and index 1, which is Wipe in catalog order.
            chosen.PictureSpan = 8;
            chosen.SetCurrentTransitionIndex(1);
            Assert.True(m_editor.SaveSlideShow(chosen));
            Assert.Equal(Wipe, m_model.GetSlideShow().GetTransitionID());
            // The catalog's File value, wipe.wmv, joined to the temp folder, which is also where
            // the catalog is.
            Assert.Equal(Path.Combine(Path.GetTempPath(), "wipe.wmv"), m_model.GetSlideShow().GetTransitionFilePath());
            // After the collection is released, a new one is built from the model and must restore
            // index 1 and span 8.
            Assert.True(m_editor.ReleaseSlideShowCollection());

            Assert.True(m_editor.InitlizeSlideShowCollection());
            Assert.Equal(1u, m_editor.GetSlideShowCollection().GetCurrentTransitionIndex());
            Assert.Equal(8u, m_editor.GetSlideShowCollection().PictureSpan);
        }
        /// <summary>
        /// Guid.ToByteArray stores the first three groups little-endian, and BitConverter reads
        /// them back from bytes 0–3, 4–5 and 6–7. On a little-endian machine Data1 to Data3
        /// therefore equal the first three groups of the text, and Data4 takes the last 8 bytes
        /// unchanged.
        /// </summary>
        private static LGuid ToLGuid(string text)
        {
            byte[] bytes = new Guid(text).ToByteArray();
            LGuid lGuid = new LGuid();
            lGuid.SetData1(BitConverter.ToUInt32(bytes, 0));
            lGuid.SetData2(BitConverter.ToUInt16(bytes, 4));
            lGuid.SetData3(BitConverter.ToUInt16(bytes, 6));
            lGuid.SetData4(bytes.Skip(8).ToArray());
            return lGuid;
        }

        [Fact]
        public void TemplateIndicesAreFoundThroughTheirGuids()
        {
            Assert.True(m_editor.Initialize());
            // Started at 9, so the asserts show the call overwrote both values.
            uint cateID = 9, temID = 9;
            // Disc type 0 matches the catalog's DiscType, and Ocean is second in Nature, giving 0
            // and 1.
            Assert.True(m_editor.JudgeTemplateIndexThroughGuid(0, Nature, Ocean, ref cateID, ref temID));
            Assert.Equal(0u, cateID);
            Assert.Equal(1u, temID);

            // The form the main window uses hands back the template's GUID as well.
            LGuid templateGuid = new LGuid();
            uint index = 9;
            // This overload also fills templateGuid; Party is first in Family, so the index is 0.
            Assert.True(m_editor.JudgeTemplateIndexThroughGuid(0, Family, Party, templateGuid, ref index));
            Assert.Equal(0u, index);
            Assert.Equal(Party, m_editor.ConvertGuidToString(templateGuid));

            // A template of another category, or a disc type without it, is not found.
            Assert.False(m_editor.JudgeTemplateIndexThroughGuid(0, Family, Ocean, ref cateID, ref temID));
            // No category in the catalog has disc type 2.
            Assert.False(m_editor.JudgeTemplateIndexThroughGuid(2, Nature, Ocean, ref cateID, ref temID));
        }

        [Fact]
        public void ASavedTemplateGoesIntoTheModelAndIsRememberedForItsFormat()
        {
            Assert.True(m_editor.Initialize());
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_DVD)));

            // The Nature GUID with index 1 selects Ocean, the second of Nature's templates.
            Assert.True(m_editor.SaveTemplate(ToLGuid(Nature), 1));
            Assert.Equal(Nature, m_model.GetDiscTemplate().GetCategoryID());
            Assert.Equal(Ocean, m_model.GetDiscTemplate().GetTemplateID());

            // Another format and back: the choice of the DVD format comes back.
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_BDJ)));
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_DVD)));
            Assert.True(m_editor.InitlializeTemplateCollection());
            Assert.Equal(0u, m_editor.GetCategoryCollection().GetCurrentCategoryIndex());
            Assert.Equal(1u, m_editor.GetTemplateCollection().GetCurrentTemplateIndex());
        }

        [Fact]
        public void ATemplateTheServerLacksReportsTheServersError()
        {
            Assert.True(m_editor.Initialize());
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_DVD)));
            Assert.True(m_editor.InitlializeTemplateCollection());

            // There are only two categories, so index 5 fails. The template load that follows also
            // fails and leaves the server's error behind.
            Assert.False(m_editor.ChangeCategory(5));
            Assert.False(m_editor.LoadAndSaveTemplateInfo());
            int source = 0, type = 0;
            m_editor.GetLastError(ref source, ref type);
            // GetLastError splits the error into a source and a type; the test expects source 1001
            // with the server's template-not-found result as the type.
            Assert.Equal(1001, source);
            Assert.Equal((int)AuthoringServerResult.ASR_ERR_TEMPLATE_FILE_NOT_FOUND, type);
        }

        [Fact]
        public void OnlyABdjDiscKeepsItsAppendState()
        {
            // DT_Add survives the switch to BD-J; switching to DVD resets the state to a new disc.
            m_model.SetDiscState(DISC_STATE.DT_Add);
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_BDJ)));
            Assert.Equal(DISC_STATE.DT_Add, m_editor.GetDiscState());

            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_DVD)));
            Assert.Equal(DISC_STATE.DISC_STATE_NEW_DISC, m_editor.GetDiscState());
        }

        [Fact]
        public void TheDefaultSlideshowTakesTheFirstTransition()
        {
            Assert.True(m_editor.Initialize());
            // With no saved choice, the default slideshow takes the first transition in catalog
            // order, and PlugGuid gets the same ID.
            Assert.True(m_editor.LoadDefaultSlideShowInfo());
            Assert.Equal("Fade", m_model.GetSlideShow().GetName());
            Assert.Equal(Fade, m_model.GetSlideShow().GetTransitionID());
            Assert.Equal(Fade, m_model.PlugGuid);
        }

        [Fact]
        public void OnlyANonDvdSlideshowIsSavedWithoutTransition()
        {
            Assert.True(m_editor.Initialize());
            Assert.True(m_editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_BDJ)));
            SlideShowCollection chosen = new SlideShowCollection();
            chosen.SetCurrentTransitionIndex(1);
            // A BD-J slideshow is saved with an empty transition ID even though index 1 was
            // chosen.
            Assert.True(m_editor.SaveSlideShow(chosen));
            Assert.Equal(string.Empty, m_model.GetSlideShow().GetTransitionID());
        }

        /// <summary>
        /// Counts stop requests and fails the test if any request asks for a method other than
        /// STOP_PROGRAM.
        /// </summary>
        private class StopRecorder : IDiscEditorCallBackImpl
        {
            public int Count;
            public void NotifyStopProgram(StopProgram method) { Assert.Equal(StopProgram.STOP_PROGRAM, method); Count++; }
        }

        [Fact]
        public void ShutDownStopsTheProgramOnlyWhileAWindowUsesTheEditor()
        {
            StopRecorder recorder = new StopRecorder();
            m_editor.SetCallBackImplInterface(recorder);
            // No UI type has been set yet, so ShutDownOn sends nothing; once the slideshow type is
            // set, it sends exactly one request.
            m_editor.ShutDownOn();
            Assert.Equal(0, recorder.Count);

            m_editor.SetUItype(UIType.TYPE_SLIDESHOW);
            m_editor.ShutDownOn();
            Assert.Equal(1, recorder.Count);
        }
    }
}
