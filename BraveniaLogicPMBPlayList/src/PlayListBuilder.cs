/*
 * Loads a playlist XML file, passes its contentsgrouplist part to a new ContentsGroupList and
 * counts the file entries it holds. Build reads the file set by the constructor or by Reset.
 * GetContentCount reports the count from the last Build that reached the analysis step.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

using Bravenia.Logic.ProjectManagement;

namespace Bravenia.Logic.PMBPlayList
{

    /// <summary>
    /// PMBのプレイリストのXMLを走査しParameterを取得するClass
    /// </summary>
    public sealed class PlayListBuilder
    {
        /// <summary>
        /// XMLファイルのパス
        /// </summary>
        private string m_xmlFile = string.Empty;

        /// <summary>
        /// Sum of entry dicts over all contents groups. It is reset to 0 at the start of each
        /// analysis.
        /// </summary>
        private int m_ContentCount = 0;

        /// <summary>
        /// PlayListBuilderを生成するコンストラクタ
        /// </summary>
        /// <param name="xmlFile">XMLファイルのパス</param>
        public PlayListBuilder(string xmlFile)
        {
            m_xmlFile = xmlFile;
        }

        /// <summary>
        /// プレイリストを解析する。
        /// </summary>
        /// <returns>解析したプレイリスト</returns>
        public IPlayList Build()
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external references in the document, such as a DTD, are not
            // fetched.
            document.XmlResolver = null;
            // A missing file returns null and leaves the previous count in place. A malformed file
            // makes Load throw to the caller.
            if (File.Exists(this.m_xmlFile))
            {
                document.Load(m_xmlFile);
                return Analyze(document.DocumentElement);
            }
            return null;
        }

        /// <summary>
        ///　プレイリストのコンテンツ数を取得する。
        /// </summary>
        /// <returns>コンテンツ数</returns>
        public int GetContentCount()
        {
            return m_ContentCount;
        }


        /// <summary>
        /// プレイリストの解析対象を再設定する。
        /// </summary>
        /// <param name="xmlFile">XMLファイルのパス</param>
        public void Reset(string xmlFile)
        {
            // Only the path changes; the count from the last Build stays until Build runs again.
            this.m_xmlFile = xmlFile;
        }

        /// <summary>
        /// Xmlのデータを取得し格納する。
        /// </summary>
        /// <param name="element">XML走査用ルートエレメント</param>
        private IPlayList Analyze(XmlElement element)
        {
            IPlayList core = null;
            m_ContentCount = 0;

            // The first child of the root element is taken as the root dict. If there is no child,
            // or it is not a dict element, the Dict stays empty and null is returned.
            Dict rootDict = new Dict(element.ChildNodes[0]);
            rootDict.Analyze();

            if (0 < rootDict.ValueList.Count)
            {
                DictValueEntry statusEntry = (DictValueEntry)rootDict.ValueList[0];
                // Only a root whose first accepted key is contentsgrouplist is handled; any other
                // root gives null.
                if (!statusEntry.IsEmpty && KeyFormater.IsContentsGroupList(statusEntry.KEY))
                {
                    core = new ContentsGroupList(rootDict);

                    DictValueEntry contentGroupEntry = (DictValueEntry)rootDict.ValueList[0];
                    string[] conContents = { KeyFormater.CONTENTS };
                    DictArray contentsArray = new DictArray(contentGroupEntry.NODE, conContents);
                    ArrayList contentsList = new ArrayList();
                    contentsArray.Analyze();

                    if (0 < contentsArray.Count)
                    {
                        for (int contentsIndex = 0; contentsIndex < contentsArray.Count; contentsIndex++)
                        {
                            Dict contentsDict = contentsArray[contentsIndex];
                            DictValueEntry filesEntry = (DictValueEntry)contentsDict.ValueList[0];
                            // contentsArray has already been analyzed, so rewriting the shared
                            // filter array to files affects only the per-group DictArray.
                            conContents[0] = KeyFormater.FILE;
                            DictArray filesArray = new DictArray(filesEntry.NODE, conContents);
                            filesArray.Analyze();

                            // Every entry dict is counted, even one without a files key. For
                            // example, groups with 3 and 4 entry dicts give 7.
                            m_ContentCount += filesArray.Count;
                        }
                    }
                }
            }

            return core;
        }
    }
}
