using System.Reflection;

namespace PbCore
{
    /// <summary>
    /// The program's version, as its start assembly carries it.
    /// </summary>
    public static class VersonGetter
    {
        public static string GetVerson()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return program.GetName().Version.ToString();
        }
    }
}
