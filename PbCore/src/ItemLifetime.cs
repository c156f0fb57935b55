namespace PbCore
{
    /// <summary>
    /// How long a window position kept by PositonItemContainer lasts.
    /// </summary>
    public enum ItemLifetime
    {
        Temp,
        Session,
        LIFETIME_SUBWIN,
        Life,
        Persistence,
        Url,
    }
}
