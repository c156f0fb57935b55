namespace PbCore
{
    /// <summary>
    /// Which font setting of a title or comment changed. The font area raises the first names,
    /// the title dialog reads the second ones: each pair is one value.
    /// </summary>
    public enum FontInfoType
    {
        Font,
        FontBlod,
        FontItalic,
        FontSize,
        FontColor,
        FontShadow,
        Background,

        FontName = Font,
        Blod = FontBlod,
        Italic = FontItalic,
        ShadowColor = FontShadow,
    }
}
