namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Where the start came from. The entrance and the second-launch handler name a project file
    /// passed from outside ssExternalProject and ProjectFile, the tray and the entrance name a VEC
    /// project OPEN_VEC_PROJECT and VECProject, and a plain start is NORMAL_START or Default: those
    /// pairs are one value each.
    /// </summary>
    public enum NewStartSource
    {
        NORMAL_START,
        Default = NORMAL_START,
        ssExternalProject,
        ProjectFile = ssExternalProject,
        OPEN_VEC_PROJECT,
        VECProject = OPEN_VEC_PROJECT,
        STARTUP_FROM_SMB,
        SYS_STARTUP,
        CONTROL,
        TEMUJIN_MENU,
        TrayListMaterialFile,
        TrayListATOMEditor,
        AssetsVEC,
        AssetsGalactico,
        OpenPMB,
        ColdBootPMB,
    }
}
