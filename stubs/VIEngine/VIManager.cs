// Stand-in for the video import engine (the VI engine) that the editor drives through VIManager.
// The real engine is a native service; this one keeps the state the editor gives it (created,
// initialised, the disc type, the video format, the template folder) and does no media work.
using System.Collections.Generic;
using Temujin.Model;

namespace Bravenia.Model
{
    public class VIManager
    {
        private static readonly VIManager m_instance = new VIManager();
        private readonly List<VIFUNENUM> m_workItems = new List<VIFUNENUM>();

        public static VIManager GetInstance()
        {
            return m_instance;
        }

        public bool IsCreated { get; private set; }
        public bool IsInitialized { get; private set; }
        public QUIT_MODE DiscType { get; private set; }
        public DISC_FORMAT DiscFormat { get; private set; }
        public VIDEO_SYSTEM_MODEL VideoFormat { get; private set; }
        public string TemplateFolderName { get; set; }

        /// <summary>The work items done so far, in order.</summary>
        public IList<VIFUNENUM> WorkItems
        {
            get { return m_workItems.AsReadOnly(); }
        }

        public bool VIManagerWorkItem(VIFUNENUM item)
        {
            switch (item)
            {
                case VIFUNENUM.VIF_CREATE:
                    IsCreated = true;
                    break;
                case VIFUNENUM.VIF_INITIALIZE:
                case VIFUNENUM.FUNC_INITIALIZE:
                    if (!IsCreated)
                    {
                        return false;
                    }
                    IsInitialized = true;
                    break;
                case VIFUNENUM.VIF_RELEASE:
                    IsInitialized = false;
                    break;
                case VIFUNENUM.VIF_DELETE:
                    IsCreated = false;
                    break;
                case VIFUNENUM.VIF_DELLIST:
                    m_workItems.Clear();
                    return true;
            }
            m_workItems.Add(item);
            return true;
        }

        public void VIManagerSetDiscTypeFromMTrayQuitMode(QUIT_MODE quitMode)
        {
            DiscType = quitMode;
        }

        public void VIManagerSetDiscTypeFromDiscFormat(DISC_FORMAT discFormat)
        {
            DiscFormat = discFormat;
        }

        public void VIManagerSetVideoFormat(VIDEO_SYSTEM_MODEL videoFormat)
        {
            VideoFormat = videoFormat;
        }
    }
}
