using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Collects the errors that the contents model reports while the material tray's files are put
    /// into the project at the main window's start, before the window can show them; the window
    /// shows them (InfoList) once it is ready.
    /// </summary>
    public class MaterialTrayDataErrorInfo : MediaFileAddInfo
    {
        private readonly List<Collection<ErrorInfo>> m_infoList = new List<Collection<ErrorInfo>>();

        public List<Collection<ErrorInfo>> InfoList
        {
            get { return m_infoList; }
        }

        public void SourceAddErrorInfo(Collection<ErrorInfo> info)
        {
            if (info != null && info.Count > 0)
            {
                m_infoList.Add(info);
            }
        }

        /// <summary>Nothing waits for the end of the tray's add: the window shows the errors once ready.</summary>
        public void FinishedAddingFile()
        {
        }
    }
}
