namespace PbControls
{
    /// <summary>The font data that the font setting area shows and edits.</summary>
    public interface IFontSetData
    {
        string Font { get; set; }
        bool IsBlod { get; set; }
        bool IsItalic { get; set; }
        bool IsOverFontSize { get; set; }
        ulong FontColor { get; set; }
        ulong BorderColor { get; set; }
        ulong ShadowColor { get; set; }
        double UserFontSize { get; set; }
    }
}
