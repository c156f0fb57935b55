// Stands in for the Windows taskbar's progress states (TBPFLAG).
namespace PbCore
{
    public enum TaskbarButtonProgressState
    {
        None,
        NoProgress,
        Normal,
    }
}
