namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// How the timeline maker orders the material.
    /// </summary>
    public enum TacticOrderOfMaterials
    {
        Champion,
    }
}
