using System.Collections.ObjectModel;

namespace PbCore
{
    /// <summary>
    /// The material in the tray, in its order.
    /// </summary>
    public class MaterialAdvanceCollection : ObservableCollection<IMaterialAdvanceBase>
    {
    }
}
