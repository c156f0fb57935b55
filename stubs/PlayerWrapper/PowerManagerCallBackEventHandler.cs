// Stand-in for the player engine's power notification handler.
namespace Bravenia.Utility
{
    public delegate void PowerManagerCallBackEventHandler(object sender, PowerManagerCallBackEventArgs e);
}
