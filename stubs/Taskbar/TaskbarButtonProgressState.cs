// Stands in for the Windows taskbar's progress states (TBPFLAG).
namespace Bravenia.UI.ctdeControls
{
    public enum TaskbarButtonProgressState
    {
        NoProgress,
        Normal,
        Paused
    }
}
