using System.Collections.ObjectModel;
using ASProxy;
using Bravenia.Utility;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// The disc menu preview: hands the project to the authoring server, then gives the menu tree
    /// and, for each menu folder, its play menu, menu picture and button layout.
    /// errCode receives the authoring server's result where a call fails.
    /// </summary>
    public interface IDiscPreview
    {
        /// <summary>
        /// Hands the project's contents to the authoring server (again after they changed).
        /// </summary>
        void SetContentsList(ref uint errCode, ref DiscPreviewErrorType errType, XMLFILETYPE fileType);

        /// <summary>
        /// Makes the menu tree ready for GetDiscPreviewTreeData; false when it could not.
        /// </summary>
        bool StartPreviewReady(ref uint errCode, ref DiscPreviewErrorType errType);

        DiscPreviewTreeData GetDiscPreviewTreeData();

        /// <summary>
        /// The play menu of a menu folder, with its menu picture and button layout; null on an
        /// error.
        /// </summary>
        ObservableCollection<DiscPreviewSubOption> GetCurrentNodeInfo(uint menuFolderID, ref string imagePath, ref uint errCode,
            ref DiscPreviewErrorType errType, ref Parts parts, DISCTYPE discType);

        /// <summary>
        /// Asks for a menu folder's details in the background; the callback is told the details
        /// file, which GetCurrentNodeInfoAsync(string, ...) then reads.
        /// </summary>
        void GetCurrentNodeInfoAsync(uint menuFolderID, ref uint errCode, ref DiscPreviewErrorType errType, IPreviewCallbackRef callback);

        ObservableCollection<DiscPreviewSubOption> GetCurrentNodeInfoAsync(string detailFile, ref string imagePath, ref Parts parts);

        void CancelGetDetailsFileAsyc(ref uint errCode, ref DiscPreviewErrorType errType);
    }
}
