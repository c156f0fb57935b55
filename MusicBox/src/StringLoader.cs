/*
 * Gives static access to strings and help through one ResourceLoad.StringLoader instance. The
 * instance is created on the first call of either method and reused for all later calls.
 */
namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music box's static access to the editor's string table and help.
    /// </summary>
    internal static class StringLoader
    {
        private static Bravenia.UI.ResourceLoad.StringLoader s_stringLoader;

        private static Bravenia.UI.ResourceLoad.StringLoader Loader
        {
            get
            {
                if (s_stringLoader == null)
                {
                    s_stringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
                }
                return s_stringLoader;
            }
        }

        public static string GetString(string id)
        {
            return Loader.GetString(id);
        }

        public static void ShowHelpDocument(string helpID)
        {
            Loader.ShowHelpDocument(helpID);
        }
    }
}
