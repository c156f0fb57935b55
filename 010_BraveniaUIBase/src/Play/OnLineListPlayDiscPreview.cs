namespace Bravenia.UI.Play
{
    /// <summary>
    /// Plays an online album slideshow of the disc menu preview: the album that the data set
    /// names, with the slideshow settings (null: no music). The album's pictures are not on this
    /// computer, so there is nothing to hand to the video player engine until they are.
    /// </summary>
    public class OnLineListPlayDiscPreview : ListPlayDiscPreview
    {
        public OnLineListPlayDiscPreview(PlayDataSet dataSet, SliderShowInfo sliderShowInfo)
        {
            DataSet = dataSet;
            SliderShowInfo = sliderShowInfo;
        }

        public PlayDataSet DataSet { get; private set; }

        public SliderShowInfo SliderShowInfo { get; private set; }
    }
}
