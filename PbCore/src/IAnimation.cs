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

        /// <summary>
        /// The frame of the movie a scene starts at (0 for the movie itself).
        /// </summary>
        ulong StartFrame { get; }

        /// <summary>
        /// Where the preview of a scene starts, in milliseconds (0 for the movie itself).
        /// </summary>
        long StartPoint { get; }

        /// <summary>
        /// How the tray draws the item: a movie not split is Simple, a split movie and its scenes
        /// carry marks, and the last scene the tail mark.
        /// </summary>
        AnimationStyleEnum StyleEnum { get; }
    }
}
