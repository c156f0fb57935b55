using System.Collections;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// The settings an online slideshow is played with: its music files, the time each picture is
    /// shown (ms) and whether the pictures are shuffled.
    /// </summary>
    public class SliderShowInfo
    {
        public SliderShowInfo(ArrayList musicFiles, int playTime, bool isShuffle)
        {
            MusicFiles = musicFiles;
            PlayTime = playTime;
            IsShuffle = isShuffle;
        }

        public ArrayList MusicFiles { get; private set; }
        public int PlayTime { get; private set; }
        public bool IsShuffle { get; private set; }
    }
}
