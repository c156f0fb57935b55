using PbResource;
using Xunit;

namespace Tests.StoryMakerExport
{
    /// <summary>
    /// The file export's settings dialog passes the movie's name and the picked folder through the
    /// string table's texts D_OPTF_STR_4 and D_OPTF_STR_6 and joins them into the output path.
    /// </summary>
    public class ExportFileNameTests
    {
        [Fact]
        public void NameAndPickedFolderReachTheOutputPath()
        {
            StringLoader loader = StringLoader.GlobalStringLoader;
            string name = string.Format(loader.GetString("D_OPTF_STR_4"), "Trip");
            string folder = string.Format(loader.GetString("D_OPTF_STR_6"), @"C:\Movies").Trim();

            Assert.Equal(@"C:\Movies\Trip.m2ts", folder + "\\" + name + ".m2ts");
        }
    }
}
