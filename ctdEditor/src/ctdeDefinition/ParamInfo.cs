using System.Runtime.InteropServices;

namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// What a second launch hands to the running editor through WM_COPYDATA: the file, the disc
    /// type, the start source and how many command-line arguments it had.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class ParamInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string m_FileName = string.Empty;
        public NewStartDiscType m_DisckType = NewStartDiscType.None_DFORMAT;
        public NewStartSource m_StartAppType = NewStartSource.NORMAL_START;
        public int iArgCount = 0;
    }
}
