using System.Windows.Controls;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// The operation of the disc title's text box on a preview page; it carries nothing beyond
    /// what every operation does (the disc title is the disc's own).
    /// </summary>
    internal class DiscTitleEditOptInformation : OperationInformation
    {
        public DiscTitleEditOptInformation(OperationType type, uint menuFolderID, PreviewType pType, Page page)
            : base(type, menuFolderID, pType, page)
        {
        }
    }
}
