// Stands in for the helper service. No helper service or photo manager is reachable here: the
// system settings (sleep, screen saver, shut-down) are left as they are, and the photo manager
// knows no file and no label. The web services are those of UploadServices. The vendor check
// refuses.
using System;
using System.Collections.Generic;
using Poolbar.DataSource.PMBData;
using Poolbar.DataSource.WebData;

namespace Poolbar.HelperFacade
{
    public class HelperFacade : IHelperFacade
    {
        private static HelperFacade m_Instance;

        public static IHelperFacade CreateInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new HelperFacade();
            }
            return m_Instance;
        }

        public void StartVOFS2(string appName, bool isVista)
        {
        }

        public void ReleaseVOFS()
        {
        }

        public void BuBuCalibration()
        {
        }

        public void IncreaseAppLaunchCount()
        {
        }

        public bool IsSonyPelvovan()
        {
            return false;
        }

        public void AttachHandle(IntPtr owner)
        {
        }

        public void EnableSleep(bool enable)
        {
        }

        public void EnableScreenProtect(bool enable)
        {
        }

        public void EnableShutDown(bool enable, string reason)
        {
        }

        public bool PmbCheckAvailable()
        {
            return false;
        }

        public IPMBInfo GetInfoFromPMB(string fileName)
        {
            return null;
        }

        public IPMBLabel GetLabelFromPMB()
        {
            return null;
        }

        public bool AddLabelToPMB(IPMBLabel parent, string labelName, ref IPMBLabel label)
        {
            return false;
        }

        public bool RegisterFileToPMB(string fileName, IList<IPMBLabel> labels)
        {
            return false;
        }

        public bool IsRegisteredPath(string path)
        {
            return false;
        }

        public void DownloadServiceInfo(object owner)
        {
        }

        public IList<IServicesInfo> GetAllServiceInfo()
        {
            return UploadServices.Read();
        }

        /// <summary>
        /// No sign-in is asked for: a listed service is ready.
        /// </summary>
        public bool PrepareUpload(string serviceId, string title, string dialogName)
        {
            return null != UploadServices.Find(serviceId);
        }

        public void UploadFile(IUploadInfo info, IUploadTrack track)
        {
            UploadServices.Upload(info, track, this);
        }

        public void CancelUploading()
        {
            UploadServices.Cancel();
        }

        public void ReleaseUploadObject()
        {
        }
    }
}
