/*
 * Reads and writes string settings for a given module through one shared RegistryEditor instance.
 * Both methods pass PelvovanProject.Server, so every value they handle lives under that project.
 */
using Bravenia.Utility;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// PlayRegistry
    /// </summary>
    internal static class PlayRegistry
    {
        #region Variable
        /// <summary>
        /// RegistryEditor。
        /// </summary>
        private static RegistryEditor m_registryEditor = new RegistryEditor();
        #endregion

        #region Method
        /// <summary>
        /// レジストリ読取り。
        /// </summary>
        /// <param name="module">Temujinモジュール</param>
        /// <param name="readKey">読取りキー</param>
        /// <returns>読取りした値</returns>
        public static string ReadRegistryValue(TemujinModule module, string readKey)
        {
            // Whatever ReadValue returns is passed back unchanged; the empty-string initial value
            // is always overwritten.
            string sResult = string.Empty;
            sResult = m_registryEditor.ReadValue(PelvovanProject.Server, module, readKey);
            return sResult;
        }


        /// <summary>
        /// レジストリへ書込み。
        /// </summary>
        /// <param name="module">Temujinモジュール</param>
        /// <param name="writeKey">書込みキー</param>
        /// <param name="writeValue">書込む値</param>
        public static void WriteRegistryValue(TemujinModule module, string writeKey, string writeValue)
        {
            // The value is written as text; callers convert numbers and flags themselves.
            m_registryEditor.WriteValue(PelvovanProject.Server, module, writeKey, writeValue);
        }
        #endregion
    }
}
