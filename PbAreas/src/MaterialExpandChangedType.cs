namespace PbAreas
{
    /// <summary>What changed in the material list's expanded videos.</summary>
    public enum MaterialExpandChangedType
    {
        INIT,
        EXPAND,
        CLOSE,
        ONE_ITEM_EXPAND,
        DELETE,
    }
}
