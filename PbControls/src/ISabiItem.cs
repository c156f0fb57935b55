namespace PbControls
{
    /// <summary>The fade points (in msec) that play a track's chorus.</summary>
    public interface ISabiItem
    {
        long BeginFadeInPoint { get; }
        long EndFadeInPoint { get; }
        long BeginFadeOutPoint { get; }
        long EndFadeOutPoint { get; }
    }
}
