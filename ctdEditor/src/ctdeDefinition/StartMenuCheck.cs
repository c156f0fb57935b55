namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// Which start menus the installed templates allow. The entrance stores its answer in
    /// StartedData.sdMenu under the StartMenuCheck_* names and the material tray reads it under
    /// the Blu_Ray_* / DVD_Only names: each pair is one value.
    /// </summary>
    public enum StartMenuCheck
    {
        IMO_StartMenuCheck_NotRunning,
        StartMenuCheck_DVDOnly,
        DVD_Only = StartMenuCheck_DVDOnly,
        StartMenuCheck_BDOnly,
        Blu_Ray_Only = StartMenuCheck_BDOnly,
        StartMenuCheck_SelectAnyMenu_BDAV,
        Blu_Ray_QuickBURN_DVD = StartMenuCheck_SelectAnyMenu_BDAV,
        GOMATERIALTRAY_STARTMENU,
    }
}
