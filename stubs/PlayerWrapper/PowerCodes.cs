// Stand-in for the player engine's power notification codes (sleep, resume, shutdown).
namespace Bravenia.Utility
{
    public enum PowerCodes
    {
        SleepOn,
        SleepRecover,
        ShutDownOn,
    }
}
