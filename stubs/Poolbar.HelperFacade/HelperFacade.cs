// Stands in for the helper service. No helper service, photo manager or web service is
// reachable here: the system settings (sleep, screen saver, shut-down) are left as they are, the photo manager
// knows no file and no label, there is no upload service to list or to prepare, and an upload ends
// with an error. The vendor check refuses.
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
            return new List<IServicesInfo>();
        }

        public bool PrepareUpload(string serviceId, string title, string dialogName)
        {
            return false;
        }

        public void UploadFile(IUploadInfo info, IUploadTrack track)
        {
            track.UploadEvent.RaiseUploadError(this, new UploadEventArgs(0, 0, null));
        }

        public void CancelUploading()
        {
        }

        public void ReleaseUploadObject()
        {
        }

        private sealed class UploadEventArgs : IUploadEventArgs
        {
            public UploadEventArgs(long current, long total, string url)
            {
                Current = current;
                Total = total;
                Url = url;
            }

            public long Current { get; private set; }

            public long Total { get; private set; }

            public bool BNeedTrim { get { return false; } }

            public string Url { get; private set; }
        }
    }
}
