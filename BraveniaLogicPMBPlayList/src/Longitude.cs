/*
 * Collects the longitude text of every item in each content group of the analyzed playlist, with a
 * parallel Id list built by the same formula as the other readers. Each group's first entry is
 * searched for longitude entries, and each entry found yields exactly one value and one id, an
 * empty string when no value is present.
 */
using System;
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// Longitudeのメタデータを持つContentsクラス
    /// </summary>
    internal sealed class Longitude : ContentsBase
    {
        private DictArray m_DictArray;

        internal Longitude(DictArray dictArray)
            : base()
        {
            this.m_DictArray = dictArray;
        }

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

                    // The first entry is read without a check, so a group with no entries throws
                    // here.
                    DictValueEntry contentsEntry = (DictValueEntry)contentsDict.ValueList[0];
                    conContents[0] = KeyFormater.LONGITUDE;
                    DictArray longitudeArray = new DictArray(contentsEntry.NODE, conContents);
                    longitudeArray.Analyze();

                    if (0 < longitudeArray.Count)
                    {
                        for (int cntLongitude = 0; cntLongitude < longitudeArray.Count; cntLongitude++)
                        {
                            Dict longitudeDict = longitudeArray[cntLongitude];
                            // A missing longitude adds an empty string so positions stay aligned.
                            if (0 == longitudeDict.ValueList.Count)
                            {
                                array.Add("");
                                // Id = position × (group index + 1); for example, item 2 of the
                                // second group gives 2 × 2 = 4.
                                this.Id.Add(cntLongitude * (cntContents + 1));
                                continue;
                            }
                            contentsEntry = (DictValueEntry)longitudeDict.ValueList[0];
                            if (!contentsEntry.IsEmpty && null != contentsEntry.NODE)
                            {
                                System.Xml.XmlNode longitudeNode = contentsEntry.NODE;
                                array.Add(longitudeNode.InnerText);
                                this.Id.Add(cntLongitude * (cntContents + 1));
                            }
                            else
                            {
                                // An entry with no node also adds an empty string, which
                                // PrepareData stores as the 32767 no-position marker.
                                array.Add("");
                                this.Id.Add(cntLongitude * (cntContents + 1));
                            }
                        }
                        // Later groups are read as well; items from every group are collected.
                        found = true;
                    }
                }
            }
            // Null is returned when no group has a longitude entry, and PrepareData then reports a
            // general error.
            return found ? array : null;
        }
    }
}
