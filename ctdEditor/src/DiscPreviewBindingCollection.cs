/*
 * Groups the state that the disc preview window binds to: the top menu folder, the collection of
 * menu folders, whether the top menu can be selected, and the ID of the current folder. The
 * properties are plain get/set with no change notification, so a bound view sees a replaced value
 * only if it rebinds. Changes made inside the collection are reported by ObservableCollection
 * itself.
 */
using System.Collections.ObjectModel;
using Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Class for binding ObservableCollections of Disc Preview window.
    /// </summary>
    public class DiscPreviewBindingCollection
    {
        private DiscPreviewMenuFolder menuTreeHeader; // top folder of MenuTreeDataCollection
        private ObservableCollection<DiscPreviewMenuFolder> menuTreeDataCollections; // menu tree data
        private bool isTopMenuSelectabe = false;
        /// <summary>
        /// This is the ID of the folder currently selected in the menu tree. It starts at 0 until
        /// it is assigned.
        /// </summary>
        private int curMenuFolderID;

        public DiscPreviewMenuFolder MenuTreeHeader { get { return this.menuTreeHeader; } set { this.menuTreeHeader = value; } }
        public ObservableCollection<DiscPreviewMenuFolder> MenuTreeDataCollection { get { return this.menuTreeDataCollections; } set { this.menuTreeDataCollections = value; } }

        /// <summary>
        /// The backing field starts as false, so the top menu cannot be selected until this is set.
        /// </summary>
        public bool TopMenuSelectable { get { return this.isTopMenuSelectabe; } set { this.isTopMenuSelectabe = value; } }
        public int CurMenuFolderID { get { return this.curMenuFolderID; } set { this.curMenuFolderID = value; } }
    }
}
