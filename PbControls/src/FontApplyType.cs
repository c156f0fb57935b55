namespace PbControls
{
    /// <summary>Which texts a font setting is applied to.</summary>
    public enum FontApplyType
    {
        TitleOnly,
        CommentOnly,
        TitleComment,
    }
}
