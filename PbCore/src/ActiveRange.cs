namespace PbCore
{
    /// <summary>
    /// Where a scene starts in its material: in frames and in milliseconds.
    /// </summary>
    public class ActiveRange
    {
        public ActiveRange(ulong frameBegin, ulong timeBegin)
        {
            FrameBegin = frameBegin;
            TimeBegin = timeBegin;
        }

        public ulong FrameBegin { get; private set; }

        public ulong TimeBegin { get; private set; }
    }
}
