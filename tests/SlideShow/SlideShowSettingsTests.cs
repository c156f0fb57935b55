/*
 * Checks that slideshow settings saved through the disc editor interface come back unchanged after
 * the slideshow collection is released and opened again. A disc editor manager is wired to a new
 * disc model and to an authoring server proxy that reads a temporary catalog, then initialized and
 * set to the PMW_BD format before any slideshow call. The settings are saved inside one
 * InitlizeSlideShowCollection and ReleaseSlideShowCollection pair and read inside a second one, so
 * what is read has been through the save and not just kept in the open collection.
 */
using System;
using System.Collections;
using System.IO;
using ASProxy;
using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using Temujin.Model;
using Xunit;

namespace Tests.SlideShow
{
    // E20: what the slideshow settings window saves for a BD-J disc (its music, picture time,
    // automatic adjustment, random transition and captions) goes through
    // IDiscEditorManager.SaveSlideShow and comes back when the window opens again.
    public class SlideShowSettingsTests
    {
        [Fact]
        public void SlideShowSettingsAreSavedAndReadBack()
        {
            // The Guid in the file name keeps each run's catalog apart from any other run's.
            string catalog = Path.Combine(Path.GetTempPath(), "slideshow-" + Guid.NewGuid().ToString("N") + ".xml");
            // The catalog holds a single transition entry named Fade, and the proxy reads it from
            // this path.
            File.WriteAllText(catalog,
                "<AuthoringServer><Transition ID='8B000000-0000-0000-0000-0000000000C1' " +
                "PluginID='8B000000-0000-0000-0000-0000000000C1' Name='Fade' File='fade.wmv'/></AuthoringServer>");
            DiscModel model = new DiscModel();
            DiscEditorManager manager = new DiscEditorManager();
            // The model and the authoring server interface are handed over before Initialize is
            // called.
            manager.SetDiscModel(model);
            manager.SetAuthoringServerInterface(new AuthoringServerProxy(catalog));
            IDiscEditorManager editor = manager;
            Assert.True(editor.Initialize());
            DiscFormatSelect format = new DiscFormatSelect();
            format.SetDiscFormat(DISC_FORMAT.PMW_BD);
            Assert.True(editor.SetDiscFormat(format));

            // As SliderShowSettingUI.SetSlideShowInfo fills it for a BD-J disc.
            Assert.True(editor.InitlizeSlideShowCollection());
            SlideShowCollection settings = new SlideShowCollection();
            settings.PictureSpan = 12;
            settings.AutoAdjust = true;
            settings.RandomTransition = true;
            settings.UseCaption = true;
            ArrayList music = new ArrayList();
            music.Add(new MusicInfo { MusicPath = "/music/first.mp3", MusicTitle = "First" });
            music.Add(new MusicInfo { MusicPath = "/music/second.wav", MusicTitle = "Second" });
            settings.SetAudioFile(music);
            Assert.True(editor.SaveSlideShow(settings));
            Assert.True(editor.ReleaseSlideShowCollection());

            // As SliderShowSettingUI.GetSlideShowInfo reads it when the window opens again.
            Assert.True(editor.InitlizeSlideShowCollection());
            SlideShowCollection shown = editor.GetSlideShowCollection();
            Assert.Equal(DISC_FORMAT.PMW_BD, editor.GetDiscFormat().GetDiscFormat());
            // The u suffix makes the expected value unsigned, the same type as PictureSpan, so
            // Assert.Equal compares like with like.
            Assert.Equal(12u, shown.PictureSpan);
            Assert.True(shown.AutoAdjust);
            Assert.True(shown.RandomTransition);
            Assert.True(shown.UseCaption);
            ArrayList audio = shown.GetAudioFile();
            // Both tracks come back in the order they were added: the first is checked by its path
            // and the second by its title.
            Assert.Equal(2, audio.Count);
            Assert.Equal("/music/first.mp3", ((MusicInfo)audio[0]).MusicPath);
            Assert.Equal("Second", ((MusicInfo)audio[1]).MusicTitle);
            File.Delete(catalog);
        }
    }
}
