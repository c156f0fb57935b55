using System.Collections;
using System.Collections.ObjectModel;
using Bravenia.Utility;

namespace Bravenia.UI.Base
{
    public partial class DiscPreviewPage
    {
        /// <summary>
        /// The contents a play command names, as the files of the project that the players play.
        /// </summary>
        private ArrayList HDMVSettingDiscPreviewContenDef(ObservableCollection<PartsContenDef> contentDefs)
        {
            return DiscPreviewData.DiscPreviewContents.ToMediaFiles(contentDefs);
        }
    }
}
