namespace Poolbar.DataSource.TemplateData
{
    /// <summary>
    /// A title or comment shown over the movie.
    /// </summary>
    public interface ITitle
    {
        /// <summary>
        /// 0 for the main title.
        /// </summary>
        long TitleType { get; }

        string Description { get; set; }

        string Font { get; set; }

        string DefaultFont { get; }

        ITitleEx TitleEx { get; }
    }

    /// <summary>
    /// A title's look and where it stands on the timeline. Colours are ABGR.
    /// </summary>
    public interface ITitleEx
    {
        ulong TextColor { get; set; }
        ulong EdgeColor { get; set; }
        ulong ShadowColor { get; set; }
        ulong TextSize { get; set; }
        bool IsBold { get; set; }
        bool IsItalic { get; set; }
        bool IsOver { get; set; }

        ulong DefaultTextColor { get; }
        ulong DefaultShadowColor { get; }
        ulong DefaultTextSize { get; }
        bool DefaultIsBold { get; }
        bool DefaultIsItalic { get; }
        bool DefaultIsOver { get; }

        IInOut InOut { get; }
    }

    /// <summary>
    /// In and out points, in frames.
    /// </summary>
    public interface IInOut
    {
        ulong InPoint { get; }

        ulong OutPoint { get; }
    }
}
