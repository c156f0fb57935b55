// Stands in for the system information library's interface.
namespace PbCore
{
    public interface ISystemInfo
    {
        OS_VERSION Version { get; }

        /// <summary>
        /// The screen's logical DPI.
        /// </summary>
        int DPIValue { get; }

        /// <summary>
        /// The DPI at which one pixel is one device independent unit (96).
        /// </summary>
        int DefaultDPIValue { get; }
    }
}
