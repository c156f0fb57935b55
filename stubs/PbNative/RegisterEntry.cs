// Stands in for the registry helper library: reads and writes string values with
// Microsoft.Win32.Registry.
using Microsoft.Win32;

namespace PbCore
{
    public class RegisterEntry
    {
        public static RegistryKey LocalMachineKey
        {
            get { return Registry.LocalMachine; }
        }

        public static RegistryKey CurrentUserKey
        {
            get { return Registry.CurrentUser; }
        }

        /// <summary>
        /// The value as a string, or null when the key or the value is missing.
        /// </summary>
        public string GetKey(RegistryKey root, string subKey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subKey.TrimEnd('\\')))
            {
                object value = (key == null) ? null : key.GetValue(name);
                return (value == null) ? null : value.ToString();
            }
        }

        public void SetKey(RegistryKey root, string subKey, string value, string name)
        {
            using (RegistryKey key = root.CreateSubKey(subKey.TrimEnd('\\')))
            {
                key.SetValue(name, value);
            }
        }
    }
}
