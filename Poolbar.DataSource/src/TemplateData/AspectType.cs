namespace Poolbar.DataSource.TemplateData
{
    /// <summary>
    /// The movie's frame shape: 4:3 (NTSC or PAL) or 16:9.
    /// </summary>
    public enum AspectType
    {
        V4x3,
        V16x9,
        V4x3PAL,
    }
}
