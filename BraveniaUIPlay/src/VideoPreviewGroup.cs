/*
 * Adds one new track to the video group each time the group is initialized, then initializes that
 * track with the timeline.
 */
namespace Bravenia.UI.Play
{
  /// <summary>
  /// ビデオトラックを管理するグループ
  /// </summary>
  public class VideoPreviewGroup : PreviewGroupBase
  {
    public VideoPreviewGroup()
    {
    }

    protected override void InitializeCore(IPreviewTimeline timeline)
    {
      //VideoGroupにVideoTrackを登録。
      IPreviewTrack track = new PreviewTrack();
      this.Add(track);
      track.Initialize( timeline);
    }
  }
}
