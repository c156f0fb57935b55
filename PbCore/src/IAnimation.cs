namespace PbCore
{
    /// <summary>
    /// A movie in the tray, or one of its scenes when the movie is split.
    /// </summary>
    public interface IAnimation : IMaterialAdvanceBase
    {
        AnimationExtendType AnimationExtendType { get; }

        /// <summary>
        /// True while the movie is shown split into its scenes.
        /// </summary>
        bool IsExtend { get; }

        /// <summary>
        /// The movie a scene belongs to (the movie itself for the movie).
        /// </summary>
        IAnimation Header { get; }
    }
}
