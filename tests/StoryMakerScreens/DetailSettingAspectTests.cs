using System;
using PbControls;
using Poolbar.DataSource.TemplateData;
using Xunit;

namespace Tests.StoryMakerScreens
{
    /// <summary>
    /// The template screen's detail settings keep the project's aspect as its name while the
    /// movie setting dialog is open, and Cancel writes the name back as the aspect; so every
    /// aspect must come back as itself.
    /// </summary>
    public class DetailSettingAspectTests
    {
        [Fact]
        public void EveryAspect_SurvivesTheTripThroughItsName()
        {
            foreach (AspectType aspect in Enum.GetValues(typeof(AspectType)))
            {
                Assert.Equal(aspect, MovieAspectConverter.ConvertAspectType(MovieAspectConverter.AspectTypeConvertString(aspect)));
            }
        }
    }
}
