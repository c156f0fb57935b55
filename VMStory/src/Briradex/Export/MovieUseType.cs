namespace Briradex.Export
{
    /// <summary>
    /// What the exported movie is for, in the order of the movie use choices (PBEnvironment.UseFor).
    /// </summary>
    public enum MovieUseType
    {
        HD,
        WEB,
        SD,
    }
}
