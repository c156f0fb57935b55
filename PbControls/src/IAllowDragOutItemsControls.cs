namespace PbControls
{
    /// <summary>
    /// A list whose items can be dragged out to another list. The list that receives the drop
    /// releases the source's drag picture through it.
    /// </summary>
    public interface IAllowDragOutItemsControls
    {
        bool AllowDragOut { get; set; }
        bool PrepareDragItem { get; set; }
        void ReleaseDragItem();
    }
}
