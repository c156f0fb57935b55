namespace PbCore
{
    /// <summary>
    /// The help topics the screens open.
    /// </summary>
    public enum HTMLHelpContextID
    {
        Tmp = 1,
        BgmView,
        CtxID_Timeline,
        CtxID_PreviewQuality,
        ExportOption,
    }
}
