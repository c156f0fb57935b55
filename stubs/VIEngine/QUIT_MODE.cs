// Stand-in for the video import engine (the VI engine): the disc kinds the material tray can
// leave with, as the engine takes them.
namespace Bravenia.Model
{
    public enum QUIT_MODE
    {
        QUIT_NORMAL,
        QUIT_DVD,
        QUIT_BLURAY,
        QUIT_QUICK_BURN,
    }
}
