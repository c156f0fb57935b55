/*
 * Checks how MusicRandomPageList splits a track list into pages of at most eight and moves between
 * those pages at random.
 */
using System.Collections.Generic;
using System.Linq;
using PbControls;
using Xunit;

namespace Tests.StoryMakerScreens
{
    /// <summary>
    /// The recommended music of the background music screen comes in pages of 8 tracks
    /// (RecommendMusicStrategy builds a MusicRandomPageList of the channel with MaxCount 8).
    /// </summary>
    public class RecommendMusicPagesTests
    {
        private const int MaxCount = 8;

        private static List<string> Tracks(int count)
        {
            return Enumerable.Range(1, count).Select(i => "track" + i + ".mp3").ToList();
        }

        [Fact]
        public void ChannelOfTwentyTracks_GivesPagesOfEightAndTheRest_EachTrackOnOnePage()
        {
            List<string> tracks = Tracks(20);
            // 20 tracks at 8 a page make ceil(20/8) = 3 pages, holding 8, 8 and 4 tracks.
            MusicRandomPageList pages = new MusicRandomPageList(tracks, MaxCount);

            Assert.Equal(3, pages.PageCount);
            List<List<string>> seen = new List<List<string>>();
            // Random moves repeat until three pages with different contents have been seen, capped
            // at 30 tries so the loop always ends; comparing contents catches a page met twice.
            for (int i = 0; i < 30 && seen.Count < 3; i++)
            {
                pages.RandomNextPage();
                List<string> page = pages.CurrentPage.Cast<string>().ToList();
                if (!seen.Any(p => p.SequenceEqual(page)))
                {
                    seen.Add(page);
                }
            }
            Assert.Equal(new[] { 4, 8, 8 }, seen.Select(p => p.Count).OrderBy(c => c).ToArray());
            // The sorted counts 4, 8, 8 and a sorted union equal to all 20 tracks mean each track
            // is on exactly one page.
            Assert.Equal(tracks.OrderBy(t => t), seen.SelectMany(p => p).OrderBy(t => t));
        }

        [Fact]
        public void NextPage_IsNeverTheCurrentOne_WhenThereIsAnother()
        {
            // 16 tracks make two full pages, so every move must switch to the other page; NotSame
            // compares references, and the first call picks the starting page.
            MusicRandomPageList pages = new MusicRandomPageList(Tracks(16), MaxCount);
            pages.RandomNextPage();
            for (int i = 0; i < 20; i++)
            {
                IMusicRandomPage before = pages.CurrentPage;
                pages.RandomNextPage();
                Assert.NotSame(before, pages.CurrentPage);
            }
        }

        [Fact]
        public void ChannelWithoutTracks_HasNoPage()
        {
            // An empty track list still has no current page after a move.
            MusicRandomPageList pages = new MusicRandomPageList(new List<string>(), MaxCount);
            pages.RandomNextPage();
            Assert.Null(pages.CurrentPage);
        }
    }
}
