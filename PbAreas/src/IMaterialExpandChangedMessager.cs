namespace PbAreas
{
    /// <summary>
    /// Is told when movies in the material tray are split or joined.
    /// </summary>
    public interface IMaterialExpandChangedMessager : IMessager
    {
        void OnMaterialExpandChanged(object sender, MessageEventArgs e);
    }
}
