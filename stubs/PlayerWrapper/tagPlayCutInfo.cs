// Stand-in for the video player engine's cut description (one range of a file to preview).
namespace Bravenia.Logic.Player
{
    public struct tagPlayCutInfo
    {
        /// <summary>First frame of the range.</summary>
        public uint inPoint;
        /// <summary>Frame after the last frame of the range.</summary>
        public uint outPoint;
        /// <summary>True when the range is kept in the preview.</summary>
        public bool state;
    }
}
