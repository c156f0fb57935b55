namespace Bravenia.UI.SliderShowSetting
{
    using Bravenia.Utility;

    /// <summary>
    /// Static wrapper. Every read and write goes to PelvovanProject.PCV through one shared
    /// RegistryEditor.
    /// </summary>
    internal static class Registry
    {
        /// <summary>
        /// To read the registry value
        /// </summary>
        public static string ReadRegistryValue(TemujinModule module, string readKey)
        {
            string readValue = string.Empty;
            readValue = m_registryEditor.ReadValue(PelvovanProject.PCV, module, readKey);
            
            return readValue;
        }

        /// <summary>
        /// To write the registry value
        /// </summary>
        public static void WriteRegistryValue(TemujinModule module, string writeKey, string writeValue)
        {
            m_registryEditor.WriteValue(PelvovanProject.PCV, module, writeKey, writeValue);
        }

		/// <summary>
		/// A static initializer, so it exists before either method first runs.
		/// </summary>
		private static RegistryEditor m_registryEditor = new RegistryEditor();
    }
}
