// Stands in for the Windows API constants the movie story maker uses by name (winuser.h).
namespace PbCore
{
    public static class Constants
    {
        /// <summary>
        /// The system menu's Close command.
        /// </summary>
        public const int SC_CLOSE = 0xF060;
    }
}
