namespace PbCore
{
    /// <summary>
    /// The size of the movie preview.
    /// </summary>
    public enum PreviewSizeOption
    {
        FitToWindow,
        Actual,
        Fit = FitToWindow,
        ActualPixels = Actual,
    }
}
