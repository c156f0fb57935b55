/*
 * Collects the map datum text of each contents entry. For every Dict in the given array, it
 * analyzes the node of that Dict's first value for map datum entries. Each entry's inner text goes
 * into the result, or an empty string when the entry has no value or no node, and a matching Id is
 * recorded for it. The method returns null when no contents entry yields any map datum entry.
 */
using System;
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// 測地系(MapDatum)を取得するClass
    /// </summary>
    internal sealed class MapDatum : ContentsBase
    {
        private DictArray m_DictArray;

        internal MapDatum(DictArray dictArray)
            : base()
        {
            this.m_DictArray = dictArray;
        }

        public override ArrayList GetContent()
        {
            // The array is reused as the key filter passed to DictArray; it is set to MAPDATUM
            // before each use, so its starting CONTENTS value is never used as a filter.
            string[] conContents = { KeyFormater.CONTENTS };
            ArrayList array = new ArrayList();
            bool found = false;

            if (0 < m_DictArray.Count)
            {
                for (int cntContents = 0; cntContents < m_DictArray.Count; cntContents++)
                {
                    Dict contentsDict = m_DictArray[cntContents];

                    // Assumes each contents Dict has at least one value; only the first value's
                    // node is searched for map datum entries.
                    DictValueEntry contentsEntry = (DictValueEntry)contentsDict.ValueList[0];
                    conContents[0] = KeyFormater.MAPDATUM;
                    DictArray mapDatumArray = new DictArray(contentsEntry.NODE, conContents);
                    mapDatumArray.Analyze();

                    if (0 < mapDatumArray.Count)
                    {
                        for (int cntMapDatum = 0; cntMapDatum < mapDatumArray.Count; cntMapDatum++)
                        {
                            Dict mapDatumDict = mapDatumArray[cntMapDatum];
                            // A missing datum adds an empty string so positions stay aligned.
                            if (0 == mapDatumDict.ValueList.Count)
                            {
                                array.Add("");
                                // The Id is the datum index times the contents position counted
                                // from 1: datum 2 of contents 1 gives 2 * (1 + 1) = 4.
                                this.Id.Add(cntMapDatum * (cntContents + 1));
                                continue;
                            }
                            contentsEntry = (DictValueEntry)mapDatumDict.ValueList[0];
                            if (!contentsEntry.IsEmpty && null != contentsEntry.NODE)
                            {
                                array.Add(contentsEntry.NODE.InnerText);
                            }
                            else
                            {
                                array.Add("");
                            }
                            this.Id.Add(cntMapDatum * (cntContents + 1));
                        }
                        // Set once any contents entry yields map datum entries, even if every text
                        // added for them is empty.
                        found = true;
                    }
                }
            }
            return found ? array : null;
        }
    }
}
