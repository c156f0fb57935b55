using System.IO;
using System.Linq;
using ASProxy;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscExportor;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using PbCore;
using Poolbar.DataSource.WebData;
using Xunit;

namespace Tests.ShippedData
{
    /// <summary>
    /// The data files shipped beside the programs for the stand-ins (E1–E7, E18, M1–M9, M15), read
    /// through the programs' own code.
    /// </summary>
    public class ShippedCatalogueTests
    {
        private static DiscFormatSelect Format(DISC_FORMAT format)
        {
            DiscFormatSelect select = new DiscFormatSelect();
            select.SetDiscFormat(format);
            return select;
        }

        /// <summary>
        /// The disc editor of a project over the authoring server that the disc exporter starts, as
        /// TemujinApp joins them.
        /// </summary>
        private static DiscEditorManager StartedEditor(ProjectManager project, out DiscExport exporter)
        {
            exporter = new DiscExport(project);
            Assert.True(exporter.CreateAuthoringServer2(LangType.LANG_EN));
            DiscEditorManager editor = new DiscEditorManager();
            editor.SetDiscModel(project.GetDiscModel());
            Assert.True(editor.SetAuthoringServerInterface(exporter.GetAuthoringServerInterface()));
            // As TemujinApp.Initialize: its result is not relied on (no default template saved).
            editor.Initialize();
            return editor;
        }

        /// <summary>
        /// The editor: the authoring server that the disc exporter starts (as TemujinApp does)
        /// serves the disc editor a category with a template, and its picture, for every format,
        /// and the slideshow transitions with their files.
        /// </summary>
        [Fact]
        public void TheEditorsServerServesEachFormatsTemplatesAndTheTransitions()
        {
            DiscExport exporter;
            DiscEditorManager editor = StartedEditor(new ProjectManager(), out exporter);

            uint usable = 0;
            Assert.True(editor.GetUsableTemplates(ref usable));
            Assert.Equal(7u, usable);
            foreach (DISC_FORMAT format in new[] { DISC_FORMAT.DISC_FORMAT_DVD, DISC_FORMAT.DISC_FORMAT_HDMV, DISC_FORMAT.DISC_FORMAT_BDJ })
            {
                Assert.True(editor.SetASDiscType(Format(format)));
                Assert.True(editor.InitlializeTemplateCollection());
                Assert.Equal("Basic", Assert.Single(editor.GetCategoryCollection().GetCategoryCollection()).CategoryName);
                TemplateInfo template = Assert.Single(editor.GetTemplateCollection().GetTemplateCollection());
                Assert.Equal("Simple", template.TemplateName);
                Assert.True(File.Exists(template.ThumbnailPath));
            }

            Assert.True(editor.InitlizeSlideShowCollection());
            SlideShowData[] transitions = editor.GetSlideShowCollection().GetSlideShowCollection().ToArray();
            Assert.Equal(new[] { "Fade", "Wipe" }, transitions.Select(t => t.TransitionName));
            Assert.All(transitions, t => Assert.True(File.Exists(t.TransitionFilePath)));
        }

        /// <summary>
        /// The editor's BD start (E6): the category that TemplateSelect reads for the HDMV disc type
        /// that it lists, with its template, is kept by EntranceOnOK's SaveTemplate.
        /// </summary>
        [Fact]
        public void TheBDStartKeepsTheChosenTemplate()
        {
            ProjectManager project = new ProjectManager();
            DiscExport exporter;
            DiscEditorManager editor = StartedEditor(project, out exporter);

            Assert.True(editor.SetASDiscType(Format(DISC_FORMAT.DISC_FORMAT_BDMV)));
            Assert.True(editor.InitlializeTemplateCollection());
            ASProxyCategoryInfo info = new ASProxyCategoryInfo();
            exporter.GetAuthoringServerInterface().GetTemplateInterface().GetCategoryInfo(0, info, 1);

            Assert.True(editor.SetDiscFormat(Format(DISC_FORMAT.DISC_FORMAT_BDMV)));
            Assert.True(editor.SaveTemplate(info.GetCategoryID(), 0));
            Assert.Equal("E3708098-38AA-4C2B-B1CA-66DDD1F54DC7", project.GetDiscModel().GetDiscTemplate().GetTemplateID());
        }

        /// <summary>
        /// The story maker: the music channel of the shipped template (channel 1) holds a track long
        /// enough for the music screen (10 s), and the helper service offers a video upload service.
        /// (Its template manager's list holds a WPF list item, so it is not read here.)
        /// </summary>
        [Fact]
        public void TheStoryMakersMusicChannelHoldsATrackAndAnUploadServiceIsOffered()
        {
            Assert.Equal(1, PbChannelMgr.FindMusicCountOfChannel(1));
            MusicChannelEx channel = new MusicChannelEx("1");
            PbChannelMgr.FillChannelExMusic(channel);
            Assert.True(Assert.Single(channel.MusicCollection).Duration >= 10 * 1000);

            IServicesInfo service = Assert.Single(PbFacadeManager.CreateHelperFacde().GetAllServiceInfo());
            Assert.Contains("video", service.ContentType);
        }
    }
}
