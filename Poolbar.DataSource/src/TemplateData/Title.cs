/*
 * Holds a title's text, font and look for editing, keeping the values it started from so they can
 * be restored. Title wraps a TitleEx, which stores each look setting twice: the editable value and
 * a Default copy with a private setter, both set from the same constructor argument. InOut holds
 * the frame points. Clone on Title gives a copy with its own TitleEx, so changes to the copy's
 * colours, size or style do not reach the original.
 */
namespace Poolbar.DataSource.TemplateData
{
    /// <summary>
    /// A title or comment with its look; a copy can be taken to undo changes.
    /// </summary>
    public class Title : ITitle
    {
        public Title(long titleType, string defaultFont, TitleEx titleEx)
        {
            TitleType = titleType;
            DefaultFont = defaultFont;
            Font = defaultFont;
            Description = string.Empty;
            TitleExValue = titleEx;
        }

        public long TitleType { get; private set; }

        public string Description { get; set; }

        public string Font { get; set; }

        public string DefaultFont { get; private set; }

        public ITitleEx TitleEx
        {
            get { return TitleExValue; }
        }

        /// <summary>
        /// Kept as the concrete TitleEx rather than the interface, so Clone can call TitleEx.Clone
        /// on it.
        /// </summary>
        private TitleEx TitleExValue { get; set; }

        public Title Clone()
        {
            Title copy = (Title)MemberwiseClone();
            copy.TitleExValue = (TitleEx)TitleExValue.Clone();
            return copy;
        }
    }

    /// <summary>
    /// A title's look, with the defaults it started from, and its place on the timeline.
    /// </summary>
    public class TitleEx : ITitleEx
    {
        public TitleEx(ulong textColor, ulong shadowColor, ulong textSize, bool isBold, bool isItalic, bool isOver, IInOut inOut)
        {
            TextColor = DefaultTextColor = textColor;
            ShadowColor = DefaultShadowColor = shadowColor;
            // The edge colour starts as the shadow colour and has no default of its own.
            EdgeColor = shadowColor;
            TextSize = DefaultTextSize = textSize;
            IsBold = DefaultIsBold = isBold;
            IsItalic = DefaultIsItalic = isItalic;
            IsOver = DefaultIsOver = isOver;
            InOut = inOut;
        }

        public ulong TextColor { get; set; }
        public ulong EdgeColor { get; set; }
        public ulong ShadowColor { get; set; }
        public ulong TextSize { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsOver { get; set; }

        public ulong DefaultTextColor { get; private set; }
        public ulong DefaultShadowColor { get; private set; }
        public ulong DefaultTextSize { get; private set; }
        public bool DefaultIsBold { get; private set; }
        public bool DefaultIsItalic { get; private set; }
        public bool DefaultIsOver { get; private set; }

        public IInOut InOut { get; private set; }

        public object Clone()
        {
            // A shallow copy: the copy shares the same InOut, whose points are set only in its
            // constructor.
            return MemberwiseClone();
        }
    }

    public class InOut : IInOut
    {
        public InOut(ulong inPoint, ulong outPoint)
        {
            InPoint = inPoint;
            OutPoint = outPoint;
        }

        public ulong InPoint { get; private set; }

        public ulong OutPoint { get; private set; }
    }
}
