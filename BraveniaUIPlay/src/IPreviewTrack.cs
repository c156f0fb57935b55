using System.Collections.Generic;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// A track of a PreviewTimeline: its sources in order.
    /// </summary>
    public interface IPreviewTrack : IEnumerable<IPreviewSource>
    {
        void Initialize(IPreviewTimeline timeline);
        void Dispose();
        IPreviewSource this[int index] { get; }
        int Count { get; }
    }
}
