namespace Briradex.PoolBar.Area.BackgroundMusic
{
    /// <summary>The kind of a slot in the music list.</summary>
    public enum MusicType
    {
        /// <summary>The template's own music.</summary>
        DefaultMusic,
        /// <summary>A track recommended from the channel.</summary>
        RecommendedMusic,
        /// <summary>The slot for a track the user picks.</summary>
        SelectedMusic,
    }
}
