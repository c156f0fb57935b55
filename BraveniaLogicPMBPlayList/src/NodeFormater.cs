/*
 * Tests an XML node's element name against the four names the playlist format uses, without regard
 * to case; a null node is never a match. XmlAnalyzerBase uses it to find key elements and
 * DictArray uses it to find dict elements.
 */
using System;
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// XmlのNodeを文字列で評価する
    /// </summary>
    internal static class NodeFormater
    {
        /// <summary>
        /// Xmlのpmbtの記述文字
        /// </summary>
        private static string[] m_keyList = { 
            "key",
            "array",
            "dict",
            "string"
        };

        /// <summary>
        /// xmlのkeyノードか模索する
        /// </summary>
        /// <param name="node">対象のノード</param>
        /// <returns>模索結果</returns>
        internal static bool IsKeyNode(XmlNode node)
        {
            if (null != node)
            {
                // Each test compares the lowered name with one slot of m_keyList, so the order
                // key, array, dict, string must stay as it is.
                if (m_keyList[0] == node.Name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// xmlのarrayノードか模索する
        /// </summary>
        /// <param name="node">対象のノード名</param>
        /// <returns>模索結果</returns>
        internal static bool IsArrayNode(XmlNode node)
        {
            if (null != node)
            {
                if (m_keyList[1] == node.Name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// xmlのdictノードか模索する
        /// </summary>
        /// <param name="node">対象のノード名</param>
        /// <returns>模索結果</returns>
        internal static bool IsDictNode(XmlNode node)
        {
            if (null != node)
            {
                // For example, an element named Dict matches. A text or comment node does not,
                // because its Name starts with #.
                if (m_keyList[2] == node.Name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// xmlのstringノードか模索する
        /// </summary>
        /// <param name="node">対象のノード名</param>
        /// <returns>模索結果</returns>
        internal static bool IsStringNode(XmlNode node)
        {
            if (null != node)
            {
                if (m_keyList[3] == node.Name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

    }

}
