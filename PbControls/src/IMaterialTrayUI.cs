namespace PbControls
{
    /// <summary>The material tray that files are added to through AddMaterialProgress.</summary>
    public interface IMaterialTrayUI
    {
    }
}
