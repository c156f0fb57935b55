using System.Collections.ObjectModel;
using PbCore;

namespace PbAreas
{
    /// <summary>
    /// An area that takes notices from MessagerManager: the kinds it takes.
    /// </summary>
    public interface IMessager
    {
        Collection<MessagerType> Messagers { get; }
    }
}
