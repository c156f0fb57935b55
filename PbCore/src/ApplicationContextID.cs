namespace PbCore
{
    /// <summary>
    /// Help topics that several programs share; they are numbered after HTMLHelpContextID's.
    /// </summary>
    public enum ApplicationContextID
    {
        EditingPhotoMovie = 100,
    }
}
