using System.Windows.Media;
using Poolbar.DataSource.ProjectData;

namespace PbCore
{
    /// <summary>
    /// A piece of material as the tray shows it: the engine's material with its thumbnail.
    /// </summary>
    public interface IMaterialAdvanceBase : IMaterial
    {
        IMaterial Material { get; }

        MaterialType Type { get; }

        ImageSource ImageSource { get; }
    }
}
