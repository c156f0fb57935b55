// Stand-in for the video player engine's item description (a file and its cuts).
using System.Collections;

namespace Bravenia.Logic.Player
{
    public struct tagPlayVideoInfo
    {
        /// <summary>Full path of the movie file.</summary>
        public string filePath;
        /// <summary>The file's ranges, each a tagPlayCutInfo.</summary>
        public ArrayList cutInfo;
    }
}
