/*
 * Collects the DateTimeOriginal text of every entry in every contents group, in group order. Each
 * value gets a position-based Id so that PrepareData can line it up with the other readers'
 * results.
 */
using System;
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// DateTimeOriginalのメタデータを持つContentsクラス
    /// </summary>
    internal sealed class DateTimeOriginal : ContentsBase
    {
        private DictArray m_DictArray;

        internal DateTimeOriginal(DictArray dictArray)
            : base()
        {
            this.m_DictArray = dictArray;
        }

        /// <summary>
        /// DateTimeOriginalの値を取得する
        /// </summary>
        /// <returns>DateTimeOriginalの値一覧s</returns>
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
                    // Within each group's contentslist node, only the DateTimeOriginal key of each
                    // entry dict is kept.
                    conContents[0] = KeyFormater.DATE_TIME_ORIGINAL;
                    DictArray dateTimeOriginalArray = new DictArray(contentsEntry.NODE, conContents);
                    dateTimeOriginalArray.Analyze();

                    if (0 < dateTimeOriginalArray.Count)
                    {
                        for (int cntDateTimeOriginal = 0; cntDateTimeOriginal < dateTimeOriginalArray.Count; cntDateTimeOriginal++)
                        {
                            Dict dateTimeOriginalDict = dateTimeOriginalArray[cntDateTimeOriginal];

                            contentsEntry = (DictValueEntry)dateTimeOriginalDict.ValueList[0];
                            // An entry whose first value is empty or has no node adds neither a
                            // value nor an Id, so the list can be shorter than the number of
                            // entries.
                            if (!contentsEntry.IsEmpty && null != contentsEntry.NODE)
                            {
                                System.Xml.XmlNode dateTimeOriginalNode = contentsEntry.NODE;
                                array.Add(dateTimeOriginalNode.InnerText);
                                // The Id is the entry index times the group number counted from
                                // one. For example, entry 2 of group 1 gives 2*2 = 4, the same Id
                                // the other readers compute for that position.
                                this.Id.Add(cntDateTimeOriginal * (cntContents + 1));
                            }
                        }

                        found = true;
                    }
                }
            }
            // Returns null only when no group had any entry dict. Groups with dicts but no values
            // give an empty, non-null list.
            return found ? array : null;
        }
    }
}
