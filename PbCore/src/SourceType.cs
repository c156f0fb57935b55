namespace PbCore
{
    /// <summary>
    /// What a scene of the timeline shows and where its comment comes from.
    /// </summary>
    public enum SourceType
    {
        MOVIE,
        PICTURE,
        Scence,
        TimeLine,
        PMB,
        Outer,
        BTVSTUDIO,
    }
}
