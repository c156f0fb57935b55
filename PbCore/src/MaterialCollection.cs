namespace PbCore
{
    /// <summary>
    /// The tray's material as PbMaterialMgr hands it out; the same collection as
    /// MaterialAdvanceCollection.
    /// </summary>
    public class MaterialCollection : MaterialAdvanceCollection
    {
    }
}
