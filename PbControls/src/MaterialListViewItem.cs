namespace PbControls
{
    /// <summary>The container of one material in the material list.</summary>
    public class MaterialListViewItem : ActiveListItem
    {
    }
}
