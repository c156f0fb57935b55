/*
 * Carries the settings that an update of the disc preview window needs: playlist name and type,
 * whether there is data to export, whether the tree state is kept, whether the preview is showing,
 * whether a project file is involved, and whether the top menu is meant. It is a plain data holder
 * with get/set properties. The default constructor leaves the name null, every flag false and the
 * type at its default value.
 */
using Temujin.Model;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Class for Updating Information of Disc Pereview window.
    /// </summary>
    public class DiscPreviewUpdateInfo
    {
        private string playlistName;
        private FileType playlistType;
        private bool hasDataToExport;
        private bool isKeepTreeState;
        private bool isDiscPreviewShowing;
        private bool isProjectFile;
        private bool isTopMenu;

        // default constructor
        public DiscPreviewUpdateInfo() { }

        /// <summary>
        /// explicit constructor
        /// </summary>
        public DiscPreviewUpdateInfo(bool hasData, string pName, FileType pType, bool keepState, bool showing, bool projectFile, bool topMenu)
        {
            // The argument order differs from the property order: hasData comes first, then name,
            // type, keepState, showing, projectFile and topMenu. Check positions when adding
            // parameters.
            this.playlistName = pName;
            this.playlistType = pType;
            this.hasDataToExport = hasData;
            this.isKeepTreeState = keepState;
            this.isDiscPreviewShowing = showing;
            this.isProjectFile = projectFile;
            this.isTopMenu = topMenu;
        }

        public string PlaylistName { get { return this.playlistName; } set { this.playlistName = value; } }
        public FileType PlaylistType { get { return this.playlistType; } set { this.playlistType = value; } }
        public bool HasDataToExport { get { return this.hasDataToExport; } set { this.hasDataToExport = value; } }
        public bool IsKeepTreeState { get { return this.isKeepTreeState; } set { this.isKeepTreeState = value; } }
        public bool IsDiscPreviewShowing { get { return this.isDiscPreviewShowing; } set { this.isDiscPreviewShowing = value; } }
        public bool IsProjectFile { get { return this.isProjectFile; } set { this.isProjectFile = value; } }
        public bool IsTopMenu { get { return this.isTopMenu; } set { this.isTopMenu = value; } }
    }
}
