namespace PbCore
{
    /// <summary>
    /// A player that stops while the computer saves power and may play again afterwards.
    /// </summary>
    public interface IPowerLimit
    {
        bool IsNeedResume { get; }

        bool HasPlayWindow { get; }

        void Play();

        void Stop();
    }
}
