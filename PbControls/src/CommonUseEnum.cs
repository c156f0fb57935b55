using System;

namespace PbControls
{
    /// <summary>
    /// The font settings that were edited or are to be applied to all. Each flag has the two
    /// names that the callers use.
    /// </summary>
    [Flags]
    public enum CommonUseEnum
    {
        NONE = 0,
        FONTFAMILY = 0x01,
        FONTWEIGHT = 0x02,
        FONTSTYLE = 0x04,
        FONTSIZE = 0x08,
        ISOVERFONTSIZE = 0x10,
        FONTCOLOR = 0x20,
        BORDERCOLOR = 0x40,
        SHADOWCOLOR = 0x80,

        FontName = FONTFAMILY,
        IsBlod = FONTWEIGHT,
        IsItalic = FONTSTYLE,
        FontSize = FONTSIZE,
        IsOverFontSize = ISOVERFONTSIZE,
        FontColor = FONTCOLOR,
        BorderColor = BORDERCOLOR,
        ShadowColor = SHADOWCOLOR,
    }
}
