/*
 * Plays a list of image sources along a preview timeline. On initialization it loads the
 * timeline's sources into itself, seeds the image cache with them, creates the preview Image and
 * subscribes to four timeline events. Each event chooses the current source index and calls
 * PlayCurrentSource. That method asks the cache for the source's image in the playing direction
 * and either draws it at once or waits for its download. Progressing converts the frame to
 * milliseconds and finds the source whose InPoint-to-OutPoint range holds it, trying the current,
 * next and previous entries before a full scan.
 */
using System;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Preview Track。
    /// </summary>
    public partial class PreviewTrack : PreviewTrackBase
    {
        #region 変数
        /// <summary>
        /// 現在再生ソース
        /// </summary>
        private Int32 m_currentSourceIndex = 0;

        /// <summary>
        /// Preview Timeline
        /// </summary>
        private IPreviewTimeline m_timeline = null;
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public PreviewTrack()
            : base()
        {

        }


        /// <summary>
        /// 初期化内部処理。
        /// </summary>
        /// <param name="timeline">Preview Timeline</param>
        protected override void InitializeCore(IPreviewTimeline timeline)
        {
            // The same source list fills this track and seeds the image cache.
            var sources = timeline.GetSource();
            Add(sources);

            // 画像のキャッシュ-> Download
            ImageCacheMgr.InitializeImageCache(sources);

            // The timeline is stored before the handlers are attached, since every handler reads
            // m_timeline.
            m_timeline = timeline;
            // Preview窓の作成
            CreatePreviewWindow(timeline.PreviewWindow);

            // 相对应的事件

            // Preview開始事件
            timeline.Started += new TimelineEventHandler(timeline_Started);

            // Preview停止事件
            timeline.Stoped += new TimelineEventHandler(timeline_Stoped);

            // Preview終了事件
            timeline.Ended += new TimelineEventHandler(timeline_Ended);

            // Preview進行事件
            timeline.Progressing += new TimelineEventHandler(timeline_Progressing);
        }

        /// <summary>
        /// 解体内部処理。
        /// </summary>
        protected override void DisposeCore()
        {
            // Releases the image cache that InitializeCore set up.
            ImageCacheMgr.UnInitializeImageCache();
        }

        #region PreviewTimeline事件
        /// <summary>
        /// 清单文件播放结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeline_Ended(object sender, TimelineEventArgs e)
        {
            // Ending rewinds to the first source and redraws its picture.
            m_currentSourceIndex = 0;
            PlayCurrentSource();
        }

        /// <summary>
        /// 清单文件播放停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeline_Stoped(object sender, TimelineEventArgs e)
        {
            // Stopping also rewinds to the first source and redraws its picture.
            m_currentSourceIndex = 0;
            PlayCurrentSource();
        }

        /// <summary>
        /// 清单文件播放开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeline_Started(object sender, TimelineEventArgs e)
        {

            // The timeline supplies the start index. Waiting begins before the image is requested;
            // PlayCurrentSource ends it once the picture is drawn, or keeps it while a download is
            // pending.
            m_currentSourceIndex = m_timeline.StartSourceIndex;
            m_timeline.CurrentSource = this[m_currentSourceIndex];
            m_timeline.WaitForPreparingSource(WaitEventEnum.BeginWaitting);
            PlayCurrentSource();
        }

        /// <summary>
        /// 清单文件播放中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeline_Progressing(object sender, TimelineEventArgs e)
        {
            // 如果当前播放列表中无文件，则不进行当前清单的搜索
            if (Count == 0)
            {
                // An empty track has nothing to match, and the lookups below would index this[0].
                return;
            }

            // 把帧数转换成时间
            if (null == m_timeline)
            {
                return;
            }
            // A zero frame rate would divide by zero, so the tick is ignored.
            if (0.0 == m_timeline.FrameRate)
            {
                return;
            }
            // Example: frame 90 at 30 fps gives 90 / 30 * 1000 = 3000 ms, the value that is
            // compared with each source's InPoint and OutPoint.
            Double currentTime = m_timeline.CurrentFrame / m_timeline.FrameRate * 1000;
            // 进度条拖动可能会导致当前时间位置错误
            if(currentTime < 0 || currentTime > (m_timeline.TotalFrame / m_timeline.FrameRate * 1000))
            {
                // 当前时间位置错误，不作为。
                return;
            }

            // 根据时间定位到具体的清单
            SearchCurrentSource(currentTime);
            // This runs on every tick, even when the search leaves the index unchanged.
            PlayCurrentSource();
        }

        /// <summary>
        /// 检索当前播放中的清单
        /// </summary>
        /// <param name="currentTime">当前时间</param>
        private void SearchCurrentSource(Double currentTime)
        {
            // 当前列表索引为0表示第一个
            if (m_currentSourceIndex == 0)
            {
                //刚刚好是第一个
                if (currentTime >= this[0].InPoint && currentTime < this[0].OutPoint)
                {
                    // Ranges are half-open, so a time equal to OutPoint belongs to the next
                    // source. Example: with sources [0, 5000) and [5000, 9000), a time of 5000
                    // selects index 1.
                    return;
                }
                else if (m_currentSourceIndex + 1 < Count && currentTime >= this[m_currentSourceIndex + 1].InPoint && currentTime < this[m_currentSourceIndex + 1].OutPoint)
                {
                    // Checking the next source first covers normal forward play without a full
                    // scan.
                    m_currentSourceIndex++;
                    return;
                }
                //如果播放中的是一个素材，匹配fwd或者rev
                else
                {
                    // The scan takes the first range that matches. If none matches, as with a time
                    // in a gap between sources, the index stays as it was.
                    for (Int32 iFor = 0; iFor < Count; iFor++)
                    {
                        if (currentTime >= this[iFor].InPoint && currentTime < this[iFor].OutPoint)
                        {
                            m_currentSourceIndex = iFor;
                            return;
                        }
                    }
                }
            }
            //刚刚好是最后一个
            else if (Count - 1 == m_currentSourceIndex)
            {
                // Index 0 is caught by the branch above, so here the index is at least 1 and Count
                // is at least 2; this makes this[Count - 2] valid.
                if (currentTime >= this[Count - 1].InPoint && currentTime < this[Count - 1].OutPoint)
                {
                    return;
                }
                else if (currentTime >= this[Count - 2].InPoint && currentTime < this[Count - 2].OutPoint)
                {
                    // Stepping back one covers reverse play out of the last source.
                    m_currentSourceIndex--;
                    return;
                }
                //如果播放中的是一个素材，匹配fwd或者rev
                else
                {
                    for (Int32 iFor = 0; iFor < Count; iFor++)
                    {
                        if (currentTime >= this[iFor].InPoint && currentTime < this[iFor].OutPoint)
                        {
                            m_currentSourceIndex = iFor;
                            return;
                        }
                    }
                }
            }
            else
            {
                // 还是当前的
                if (currentTime >= this[m_currentSourceIndex].InPoint && currentTime < this[m_currentSourceIndex].OutPoint)
                {
                    // In this branch the index lies between 1 and Count - 2, so both neighbours
                    // exist.
                    return;
                }
                // 下一个
                else if (currentTime >= this[m_currentSourceIndex + 1].InPoint && currentTime < this[m_currentSourceIndex + 1].OutPoint)
                {
                    m_currentSourceIndex++;
                    return;
                }
                // 上一个
                else if (currentTime >= this[m_currentSourceIndex - 1].InPoint && currentTime < this[m_currentSourceIndex - 1].OutPoint)
                {
                    m_currentSourceIndex--;
                    return;
                }
                //如果播放中的是一个素材，匹配fwd或者rev
                else
                {
                    for (Int32 iFor = 0; iFor < Count; iFor++)
                    {
                        if (currentTime >= this[iFor].InPoint && currentTime < this[iFor].OutPoint)
                        {
                            m_currentSourceIndex = iFor;
                            return;
                        }
                    }
                }
            }
            
            
        }

        /// <summary>
        /// 根据清单取相对应的图片并显示
        /// </summary>
        private void PlayCurrentSource()
        {
            // 如果当前播放列表中无文件，则不显示
            if (Count == 0)
            {
                // With no sources there is nothing to draw.
                return;
            }
            // 是Fwd还是Rewind的方向
            var cacheDir = CacheDirection.Forward;
            // A negative preview rate means reverse play, so the cache is asked to look backward.
            if (m_timeline.CurrentPreviewRate < 0)
            {
                cacheDir = CacheDirection.Backward;
            }

            // CurrentSource is updated even if no image is found below.
            m_timeline.CurrentSource = this[m_currentSourceIndex];

            // 取相对应的图片
            IImageSourceItem item = ImageCacheMgr.GetImage(cacheDir, this[m_currentSourceIndex].ImageURL);
            if (item == null)
            {
                // Without a cache item, the previous picture stays on screen and the waiting state
                // is left unchanged.
                return;
            }
            // 文件存在 DrawingImage
            if (System.IO.File.Exists(item.ImageURL))
            {
                // A file already on disk is drawn at once, without checking the download state.
                m_timeline.WaitForPreparingSource(WaitEventEnum.EndWaitting);
                DrawingImage(item);
                return;
            }
            // Download端
            if (item.IsDownloadCompleted)
            {
                m_timeline.WaitForPreparingSource(WaitEventEnum.EndWaitting);
                DrawingImage(item);
            }
            else
            {
                // 事件登录、等画像的Download完。
                item.DownloadCompleted += new DownloadCompletedCallBackEventHandler(item_DownloadCompleted);
                // item_DownloadFailedイベントを登録する。
                item.DownloadFailed += new DownloadFailedCallBackEventHandler(item_DownloadFailed);
                // Waiting begins and the picture is cleared until one of the two handlers fires
                // for this item.
                m_timeline.WaitForPreparingSource(WaitEventEnum.BeginWaitting);
                DrawingImage(null);

            }
        }

        /// <summary>
        /// 图片下载出错处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_DownloadFailed(object sender, EventArgs e)
        {
            // Event解除
            ((IImageSourceItem)sender).DownloadCompleted -= new DownloadCompletedCallBackEventHandler(item_DownloadCompleted);
            // EventHandlerのDataを削除する。
            ((IImageSourceItem)sender).DownloadFailed -= new DownloadFailedCallBackEventHandler(item_DownloadFailed);
            // The handlers detach themselves first. The picture is changed only if the failed
            // image still belongs to the current source, so a late failure for a source already
            // passed is ignored.
            if (this[m_currentSourceIndex].ImageURL == ((IImageSourceItem)sender).ImageURL)
            {
                m_timeline.WaitForPreparingSource(WaitEventEnum.EndWaitting);
                DrawingImage(null);
            }
        }

        /// <summary>
        /// 图片下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_DownloadCompleted(object sender, EventArgs e)
        {
            // Event解除。
            ((IImageSourceItem)sender).DownloadCompleted -= new DownloadCompletedCallBackEventHandler(item_DownloadCompleted);
            // EventHandlerのDataを削除する。
            ((IImageSourceItem)sender).DownloadFailed -= new DownloadFailedCallBackEventHandler(item_DownloadFailed);
            // As in the failure handler, a download that finishes after playback has moved to
            // another source is not drawn.
            if (this[m_currentSourceIndex].ImageURL == ((IImageSourceItem)sender).ImageURL)
            {
                m_timeline.WaitForPreparingSource(WaitEventEnum.EndWaitting);
                // The downloaded item itself is drawn, and the check above ties its URL to the
                // current source.
                DrawingImage((IImageSourceItem)sender);
            }
        }
        #endregion
    }
}
