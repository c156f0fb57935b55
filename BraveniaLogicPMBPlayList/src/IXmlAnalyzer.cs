/*
 * Contract of a type that analyzes the XmlNode it exposes through AnalyzeNode.
 */
using System.Xml;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// XmlNodeを解析するClass
    /// </summary>
    internal interface IXmlAnalyzer
    {
        XmlNode AnalyzeNode { get; }

        void Analyze();
    }
}
