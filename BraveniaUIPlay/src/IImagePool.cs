using System.Collections.Generic;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// A bounded list of loaded images (ImagePool); the oldest is dropped when it is full.
    /// </summary>
    public interface IImagePool : IEnumerable<IImageSourceItem>
    {
        IImageSourceItem this[int Index] { get; }
        IImageSourceItem this[string url] { get; }
        void Add(IImageSourceItem item);
        void Add(string imageURL);
        void Remove(string imageURL);
        void Remove(IImageSourceItem item);
        void RemoveAt(int index);
        void Clear();
        int Count { get; }
        int Capacity { get; }
        int Find(string str);
    }
}
