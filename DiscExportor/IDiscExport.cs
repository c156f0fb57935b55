using System.Collections;
using ASProxy;

namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// The disc exporter: it starts the authoring server in the program's language and for a disc
    /// type, watches the burner drives and reads the disc in the chosen drive, checks the local
    /// disk space an export needs, and exports the project or the BD-J update (the disc image made
    /// by the authoring server, written by the burner).
    /// </summary>
    public interface IDiscExport
    {
        bool CreateAuthoringServer2(LangType langType);

        AuthoringServerResult CheckAuthoringServerStatus();

        IAuthoringServerProxy GetAuthoringServerInterface();

        void Destroy();

        AuthoringServerResult Initialize(DiscType discType, ref string reserved, uint option, IInitializeCallbackRef callback);

        void CreateDetector();

        void DestroyDetector();

        void AttachDeviceDetectCallback(IDeviceDetectCallbackRef callback);

        void DetachDeviceDetectCallback(IDeviceDetectCallbackRef callback);

        void StartDiscWatcher();

        void StopDiscWatcher();

        AuthoringServerResult GetDriverList(ArrayList driverList);

        AuthoringServerResult SelectDrive(sbyte drive);

        bool DiscCheck(string rootPath);

        void Eject();

        void UpdateMediaInformationAsync(IMediaInfoCallbackRef callback);

        AuthoringServerResult GetMediaType(out MediaType mediaType);

        AuthoringServerResult GetMediaStatus(out MediaStatus mediaStatus, out uint mediaId);

        AuthoringServerResult GetMediaMaxCapacity(out ulong capacity);

        AuthoringServerResult GetMediaUsedSpace(out ulong usedSpace);

        DiscExportResult CheckDiskSpace(uint reserved);

        int GetErrorDriveCount();

        void GetErrorDriveInfo(int index, DiskSpaceCheckErrorInfo errorInfo);

        uint GetLastError();

        DiscExportResult ExportDisc(bool eraseDisc, IDiscExportCallbackRef callback);

        DiscExportResult UpdateBDJDisc(IDiscExportCallbackRef callback);

        void CancelExport();
    }
}
