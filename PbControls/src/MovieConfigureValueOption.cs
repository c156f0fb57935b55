namespace PbControls
{
    /// <summary>The detailed movie settings edited in the movie setting dialog.</summary>
    public enum MovieConfigureValueOption
    {
        MovieAspect,
        MovieLength,
        MusicVoice,
        TacticOrder,
        MixRate,
    }
}
