/*
 * Holds a font name and bold and italic flags, each in a backing field behind a plain get/set
 * property with no checks.
 */
using System;

namespace Briradex.PoolBar.Area.Preview
{
    public class FontsInfo
    {
        private string fontName;
        private Boolean isBold;
        private Boolean isItalic;
        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }
        public bool IsBold
        {
            get { return isBold; }
            set { isBold = value; }
        }
        public bool IsItalic
        {
            get { return isItalic; }
            set { isItalic = value; }
        }
    }
}
