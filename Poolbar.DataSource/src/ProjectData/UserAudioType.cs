namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// Where the project's background music comes from.
    /// </summary>
    public enum UserAudioType
    {
        Template,
        DefaultMusic,
        MusicRecommended,
        SelectedMusic,
        Music,
        OutSide,
    }
}
