/*
 * Holds the file path of one still-image source, empty until it is assigned.
 */
using System;

namespace Bravenia.Logic.ProjectManagement
{
    /*静止画素材の情報*/
    public class EstimatePictureData
    {
        public String sourcePath;               // ファイルパス

        public EstimatePictureData()
        {
            this.sourcePath = String.Empty;
        }
    }
}
