namespace PbControls
{
    /// <summary>Where the item being dragged over the story board comes from.</summary>
    public enum StoryBoardDragTypeEnum
    {
        None,
        InnerDrop,
    }
}
