using System.Collections.Generic;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// The tracks of a PreviewTimeline (video or audio).
    /// </summary>
    public interface IPreviewGroup : IEnumerable<IPreviewTrack>
    {
        void Initialize(IPreviewTimeline timeline);
        void Add(IPreviewTrack item);
        void Remove(IPreviewTrack item);
        void Clear();
    }
}
