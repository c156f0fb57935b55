// Stands in for a player of the preview engine: its command object, its events and the window
// (a WPF element) that shows the picture.
namespace Poolbar.DataSource.PreviewData
{
    public interface IPreviewOperator
    {
        PreviewCommand Operate { get; }
        PreviewHandler PlayHandler { get; }
        object Window { get; }
    }
}
