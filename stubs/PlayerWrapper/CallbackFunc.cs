// Stand-in for the video player engine's notification callback (the native preview window hands
// the engine's messages to managed code through it).
namespace Bravenia.Logic.Player
{
    /// <summary>
    /// Receives a player message (msgid) with its two parameters; the return value is unused.
    /// </summary>
    public delegate ulong CallbackFunc(uint msgid, ulong param1, ulong param2);
}
