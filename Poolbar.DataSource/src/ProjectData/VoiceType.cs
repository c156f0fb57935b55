namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// How the material's own sound is mixed with the music.
    /// </summary>
    public enum VoiceType
    {
        Beginner,
    }
}
