/*
 * Reads and writes string values in the registry for the slide-show module of the CtdeProj
 * project, through one RegistryEditor shared by all callers.
 */
using Bravenia.Utility;

namespace Bravenia.UI.SliderShowSetting
{
    internal static class SliderShowRegistryManager
    {
        /// <summary>
        /// Created once for the type and shared by every call.
        /// </summary>
        static RegistryEditor m_registryEditor = new RegistryEditor();

        public static string ReadRegistryValue(string readKey)
        {
            string ReadVal = string.Empty;
            ReadVal = m_registryEditor.ReadValue(PelvovanProject.CtdeProj, TemujinModule.SliderShow, readKey);
            return ReadVal;
        }

        public static void WriteRegistryValue(string writeKey, string writeValue)
        {
            m_registryEditor.WriteValue(PelvovanProject.CtdeProj, TemujinModule.SliderShow, writeKey, writeValue);
        }
    }
}
