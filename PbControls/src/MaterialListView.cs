namespace PbControls
{
    /// <summary>The list of materials (still pictures and videos) of the material tray.</summary>
    public class MaterialListView : ActiveListView
    {
        protected override ActiveListItem CreateItem()
        {
            return new MaterialListViewItem();
        }
    }
}
