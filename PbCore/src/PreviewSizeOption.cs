namespace PbCore
{
    /// <summary>
    /// The size of the movie preview.
    /// </summary>
    public enum PreviewSizeOption
    {
        Fit,
        FitToWindow,
        Actual,
        ActualPixels,
    }
}
