namespace PbAreas
{
    /// <summary>The story board a scene menu belongs to.</summary>
    public enum StoryBoardUIEnum
    {
        /// <summary>The story board of the title and comment dialog.</summary>
        TextDefaultView,
        /// <summary>The story board of the timeline (scene change) dialog.</summary>
        TimeLineDefaultView,
    }
}
