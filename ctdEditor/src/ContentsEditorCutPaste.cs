/*
 * Turns an untyped ArrayList of cut items into a Collection<MediaFileProperty> and passes it to
 * the editor's CutPasteContents. That call's int is returned unchanged.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Bravenia.Logic;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>The content edit windows keep their cut contents in an ArrayList.</summary>
    internal static class ContentsEditorCutPaste
    {
        public static int CutPasteContents(this IContentsEditor editor, ArrayList fileList, PlaylistData from, PlaylistData to)
        {
            Collection<MediaFileProperty> files = new Collection<MediaFileProperty>();
            // A null list leaves the collection empty, and the editor is still called.
            if (fileList != null)
            {
                foreach (object file in fileList)
                {
                    // Items of other types come back null from as and are dropped, so fewer files
                    // than fileList.Count can be passed on.
                    MediaFileProperty property = file as MediaFileProperty;
                    if (property != null)
                    {
                        files.Add(property);
                    }
                }
            }
            return editor.CutPasteContents(files, from, to);
        }
    }
}
