using System.Collections;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The helpers of the add-file flow's duplicate prompts (TemujinBaseUI.DuplicatePrompts.xaml.cs).
    /// </summary>
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// The movies to add that the material tray already holds: their paths go to sameFileList
        /// and exsitFileList, the tray's entries for them to replaceList, and the paths are set
        /// aside from fileList (the prompt's caller puts exsitFileList back at its end).
        /// </summary>
        private void ShowMessageForAddMovieToTray(ArrayList fileList, ArrayList movieFileList, FileType fileType,
                                                  ArrayList sameFileList, ArrayList replaceList, ArrayList exsitFileList)
        {
            if (m_ContentsEditor == null || movieFileList == null)
            {
                return;
            }
            int count = JudgeSameFileInPlayList(movieFileList, m_ContentsEditor.GetTrayBindingData(), ref sameFileList, ref replaceList);
            for (int i = 0; i < count; i++)
            {
                exsitFileList.Add(sameFileList[i]);
                fileList.Remove(sameFileList[i]);
            }
        }

        private void RemoveContentFromArrayList(ref ArrayList contents, ArrayList removed)
        {
            ContentEditBase.GetEditBase().RemoveContentFromArrayList(ref contents, removed);
        }

        /// <summary>
        /// A cancelled prompt takes its files out of the add: the pictures (FileType.PICTURE), or
        /// every file (FileType.VIDEO_AND_PICTURE).
        /// </summary>
        private void ClearFileList(ArrayList fileList, FileType fileType)
        {
            if (fileList == null)
            {
                return;
            }
            if (fileType != FileType.PICTURE)
            {
                fileList.Clear();
                return;
            }
            for (int i = fileList.Count - 1; i >= 0; i--)
            {
                if (MediaFileManager.GetInstance().IsPicture(fileList[i] as string))
                {
                    fileList.RemoveAt(i);
                }
            }
        }
    }
}
