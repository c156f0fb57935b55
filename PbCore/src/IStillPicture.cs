namespace PbCore
{
    /// <summary>
    /// A photo in the tray.
    /// </summary>
    public interface IStillPicture : IMaterialAdvanceBase
    {
    }
}
