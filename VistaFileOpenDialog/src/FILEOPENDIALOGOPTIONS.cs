#pragma warning disable 1591

namespace VistaFileOpenDialog
{
    /// <summary>
    /// The highest bit used is 0x40000000, so every value, and any OR of them, stays positive in
    /// the int base type.
    /// </summary>
    public enum FILEOPENDIALOGOPTIONS : int
    {
// These flag values are set up to be equal to their FOS_ equivalents
// in shobjidl.idl so that they don't need to be translated.
        FOS_FORCEPREVIEWPANEON               =  0x40000000,
        FOS_DEFAULTNOMINIMODE                =  0x20000000,
        FOS_FORCESHOWHIDDEN                  =  0x10000000,
        FOS_DONTADDTORECENT                  =  0x02000000,

        FOS_NODEREFERENCELINKS               =  0x00100000,
        FOS_HIDEPINNEDPLACES                 =  0x00040000,
        FOS_HIDEMRUPLACES                    =  0x00020000,
        FOS_NOTESTFILECREATE                 =  0x00010000,
        FOS_NOREADONLYRETURN                 =  0x00008000,
        FOS_SHAREAWARE                       =  0x00004000,
        FOS_CREATEPROMPT                     =  0x00002000,
        FOS_FILEMUSTEXIST                    =  0x00001000,
        FOS_PATHMUSTEXIST                    =  0x00000800,
        /// <summary>
        /// VistaDialog.SetOptions stores the whole combined value, so this bit travels together
        /// with any other bits that are set.
        /// </summary>
        FOS_ALLOWMULTISELECT                 =  0x00000200,
        FOS_NOVALIDATE                       =  0x00000100,
        FOS_ALLNONSTORAGEITEMS               =  0x00000080,
        FOS_FORCEFILESYSTEM                  =  0x00000040,
        FOS_PICKFOLDERS                      =  0x00000020,
        FOS_NOCHANGEDIR                      =  0x00000008, 
        FOS_STRICTFILETYPES                  =  0x00000004, 
        FOS_OVERWRITEPROMPT                  =  0x00000002, 
    }
}
