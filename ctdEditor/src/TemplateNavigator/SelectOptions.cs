using ASProxy;
using Bravenia.Model;

namespace Bravenia.UI.TemplateNavigator
{
    /// <summary>
    /// The template choice: the disc format, the category and the template in it, whether the
    /// menu background may be changed; IsCloseByUser when the window was closed without a choice.
    /// </summary>
    public class SelectOptions
    {
        public bool IsCloseByUser = true;
        public DISC_FORMAT DiscFormat = DISC_FORMAT.OTHERS;
        public LGuid CategoryGuid = new LGuid();
        public int TemplateIndex = 0;
        public bool isCanChangeBackground = false;
    }
}
