namespace Bravenia.Logic.CtdeProject
{
    /// <summary>
    /// Constants shared by the editor's windows.
    /// </summary>
    public static class CommonDefine
    {
        public const int INDEX_ZERO = 0;

        public const int SUCCESS = 0;
    }
}
