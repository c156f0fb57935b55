namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>The dialog a preview area is shown in.</summary>
    public enum PreviewUIEnum
    {
        /// <summary>The title and comment dialog.</summary>
        CommentEditUI,
        /// <summary>The scene change (timeline) dialog.</summary>
        ChangeContentUI,
    }
}
