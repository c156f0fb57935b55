/*
 * Collects the main path of each files entry in every contents group, in group order. Each path
 * gets a position-based Id in the same scheme as the other readers, and ContentsGroupList uses the
 * result as its master list of media files.
 */
using System;
using System.Collections;


namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// pathの解析を専門としたクラス
    /// </summary>
    internal sealed class FilePath : ContentsBase
    {
        private DictArray m_DictArray;

        internal FilePath(DictArray dictArray)
            : base()
        {
            this.m_DictArray = dictArray;
        }

        /// <summary>
        /// filesの値を取得する
        /// </summary>
        /// <returns>filesの値一覧</returns>
        public override ArrayList GetContent()
        {
            string[] conContents = { KeyFormater.CONTENTS };
            ArrayList array = new ArrayList();
            bool found = false;

            if (0 < m_DictArray.Count)
            {
                for (int cntContents = 0; cntContents < m_DictArray.Count; cntContents++)
                {
                    Dict contentsDict = m_DictArray[cntContents];

                    DictValueEntry contentsEntry = (DictValueEntry)contentsDict.ValueList[0];
                    conContents[0] = KeyFormater.FILE;
                    // Within each group's contentslist node, only the files key of each entry dict
                    // is kept.
                    DictArray filesArray = new DictArray(contentsEntry.NODE, conContents);
                    filesArray.Analyze();

                    if (0 < filesArray.Count)
                    {
                        for (int cntFiles = 0; cntFiles < filesArray.Count; cntFiles++)
                        {
                            Dict filesDict = filesArray[cntFiles];
                            contentsEntry = (DictValueEntry)filesDict.ValueList[0];
                            if (!contentsEntry.IsEmpty && null != contentsEntry.NODE)
                            {
                                // FilesArray parses the files value and only its main item is
                                // kept; the temporary array is cleared after use.
                                FilesArray castArray = new FilesArray(contentsEntry.NODE);
                                castArray.Analyze();

                                array.Add(castArray.GetMainItem());

                                castArray.Clear();
                                castArray = null;

                                // Id example: entry 3 of group 0 gives 3*1 = 3.
                                this.Id.Add(cntFiles * (cntContents + 1));
                            }
                        }
                        // Later groups are read as well; items from every group are collected.
                        found = true;
                    }
                }
            }
            // Returns null only when no group had any entry dict.
            return found ? array : null;
        }
    }
}
