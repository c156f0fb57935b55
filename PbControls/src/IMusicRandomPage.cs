using System.Collections;

namespace PbControls
{
    /// <summary>One page of recommended tracks.</summary>
    public interface IMusicRandomPage : IEnumerable
    {
        int Count { get; }
    }
}
