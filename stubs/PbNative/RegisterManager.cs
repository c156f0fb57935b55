// Stands in for the registry helper library's entry point.
namespace PbCore
{
    public static class RegisterManager
    {
        private static RegisterEntry m_RegEntry = new RegisterEntry();

        public static RegisterEntry RegEntry
        {
            get { return m_RegEntry; }
        }
    }
}
