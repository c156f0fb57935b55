/*
 * Collects the Latitude text of every entry in every contents group, in group order. Each value
 * gets a position-based Id in the scheme FilePath uses.
 */
using System;
using System.Collections;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// Latitudeのメタデータを持つContentsクラス
    /// </summary>
    internal sealed class Latitude : ContentsBase
    {
        private DictArray m_DictArray;

        internal Latitude(DictArray dictArray)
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

                    DictValueEntry contentsEntry = (DictValueEntry)contentsDict.ValueList[0];
                    conContents[0] = KeyFormater.LATITUDE;
                    DictArray latitudeArray = new DictArray(contentsEntry.NODE, conContents);
                    latitudeArray.Analyze();

                    // Every group that has entries is read, one after another.
                    if (0 < latitudeArray.Count)
                    {
                        for (int cntLatitude = 0; cntLatitude < latitudeArray.Count; cntLatitude++)
                        {
                            Dict latitudeDict = latitudeArray[cntLatitude];
                            // An entry dict with no Latitude value still adds an empty string and
                            // an Id, so every such entry keeps a slot. ContentsGroupList reads
                            // that empty string as no latitude.
                            if (0 == latitudeDict.ValueList.Count)
                            {
                                array.Add("");
                                this.Id.Add(cntLatitude * (cntContents + 1));
                                continue;
                            }
                            contentsEntry = (DictValueEntry)latitudeDict.ValueList[0];
                            // A first value that is empty or has no node adds nothing, unlike the
                            // case above.
                            if (!contentsEntry.IsEmpty && null != contentsEntry.NODE)
                            {
                                System.Xml.XmlNode latitudeNode = contentsEntry.NODE;
                                array.Add(latitudeNode.InnerText);
                                this.Id.Add(cntLatitude * (cntContents + 1));
                            }
                        }
                        found = true;
                    }
                }
            }
            // Returns null only when no group had an entry dict.
            return found ? array : null;
        }
    }
}
