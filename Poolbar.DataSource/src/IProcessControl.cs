namespace Poolbar.DataSource
{
    /// <summary>
    /// Steers a running engine job (timeline making, rendering).
    /// </summary>
    public interface IProcessControl
    {
        void Suspend();

        void Resume();

        void Cancel();
    }
}
