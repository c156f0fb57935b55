/*
 * Converts between AspectType values and the names shown in the dialog. Each direction falls back
 * to 16:9 for anything it does not recognise.
 */
using Poolbar.DataSource.TemplateData;

namespace PbControls
{
    /// <summary>The picture aspect of a project and its name in the movie setting dialog.</summary>
    public static class MovieAspectConverter
    {
        private const string ASPECT_4X3 = "4:3";
        private const string ASPECT_16X9 = "16:9";
        private const string ASPECT_4X3_PAL = "4:3 PAL";

        public static string AspectTypeConvertString(AspectType aspect)
        {
            switch (aspect)
            {
                case AspectType.V4x3:
                    return ASPECT_4X3;
                case AspectType.V4x3PAL:
                    return ASPECT_4X3_PAL;
                // Any value other than the two 4:3 kinds, including V16x9, gives "16:9".
                default:
                    return ASPECT_16X9;
            }
        }

        /// <summary>The aspect of the name; 16:9 for any other text.</summary>
        public static AspectType ConvertAspectType(string aspect)
        {
            switch (aspect)
            {
                case ASPECT_4X3:
                    return AspectType.V4x3;
                case ASPECT_4X3_PAL:
                    return AspectType.V4x3PAL;
                default:
                    return AspectType.V16x9;
            }
        }

        /// <summary>
        /// Names are the items of the aspect combo box, 16:9 first. The PAL name is not offered
        /// there, though both methods convert it.
        /// </summary>
        internal static string[] Names
        {
            get { return new string[] { ASPECT_16X9, ASPECT_4X3 }; }
        }
    }
}
