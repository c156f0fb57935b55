// Stands in for the system information library's operating system versions.
namespace PbCore
{
    public enum OS_VERSION
    {
        XP,
        VISTA,
        WIN7,
        OTHER,
    }
}
