namespace Bravenia.UI.Base
{
    /// <summary>
    /// What a movie story project (.vmp) records for one of its materials that the material tray
    /// keeps: the picture's orientation and, when the user set it by hand, its 3D type.
    /// </summary>
    public class VMPContentInfo
    {
        public int m_Orientation;
        public string m_ManualSet3DType;
    }
}
