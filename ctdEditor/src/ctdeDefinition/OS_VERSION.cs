/*
 * Names the Windows versions the editor tells apart; OSV_UNKNOWN is the default value.
 */
namespace Bravenia.UI.ctdeDefinition
{
    public enum OS_VERSION
    {
        OSV_UNKNOWN,
        OSV_WINDOWS_98,
        OSV_WINDOWS_XP,
        OSV_WINDOWS_VISTA,
        OSV_WINDOWS_7,
    }
}
