// Stands in for the helper service's interface: the virtual file system service, the photo
// manager, web upload, power and screen saver control.
using System;
using System.Collections.Generic;
using Poolbar.DataSource.PMBData;
using Poolbar.DataSource.WebData;

namespace Poolbar.HelperFacade
{
    public interface IHelperFacade
    {
        void StartVOFS2(string appName, bool isVista);
        void ReleaseVOFS();
        void BuBuCalibration();
        void IncreaseAppLaunchCount();
        bool IsSonyPelvovan();
        void AttachHandle(IntPtr owner);

        void EnableSleep(bool enable);
        void EnableScreenProtect(bool enable);
        void EnableShutDown(bool enable, string reason);

        bool PmbCheckAvailable();
        IPMBInfo GetInfoFromPMB(string fileName);
        IPMBLabel GetLabelFromPMB();
        bool AddLabelToPMB(IPMBLabel parent, string labelName, ref IPMBLabel label);
        bool RegisterFileToPMB(string fileName, IList<IPMBLabel> labels);
        bool IsRegisteredPath(string path);

        void DownloadServiceInfo(object owner);
        IList<IServicesInfo> GetAllServiceInfo();
        bool PrepareUpload(string serviceId, string title, string dialogName);
        void UploadFile(IUploadInfo info, IUploadTrack track);
        void CancelUploading();
        void ReleaseUploadObject();
    }
}
