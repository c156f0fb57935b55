/*
 * Declares an Id list and GetContent, both as untyped ArrayList collections.
 */
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// プレイリストから読み出すContentsのメタデータ
    /// </summary>
    internal interface IContents
    {
        ArrayList Id { get; set; }

        ArrayList GetContent();
    }
}
