/*
 * Plays a background music file in a preview player hosted inside a given Border, and loops the
 * span from the fade data's fade-in start to its fade-out end. Play stops any earlier playback,
 * obtains the player, subscribes to its events and starts it at volume 0. The start event seeks to
 * the fade-in point and requests a pause. Each play event is handled on the UI thread: it turns
 * the frame index into a time, then ramps the volume up, holds it, ramps it down, or seeks back to
 * the start. Stop sends the stop command and always releases the player.
 */
using System;
using System.Windows.Controls;
using PbCore;
using Poolbar.DataSource.PreviewData;
using System.Windows.Forms;

using System.Windows;
using System.Windows.Threading;
using Briradex.PoolBar.Area.Preview;


namespace Briradex.PoolBar.Area.BackgroundMusic
{
    public class BgmPlayer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Command object that carries every request to the player; null before InitializePlay and
        /// after UnInitializePlay.
        /// </summary>
        private PreviewCommand previewCommand;
        private PreviewHandler previewHandler;
        /// <summary>
        /// Time per preview frame, total length divided by frame count; used to turn the fade-in
        /// time into a seek frame.
        /// </summary>
        private double frameRate;////总的播放帧长

        /// <summary>
        /// Fade points in the same time units as the player's TotalTimelength, since play events
        /// compare them with a time scaled from it; replaced by each Play call.
        /// </summary>
        private FadePlayData musicFadePlayData;

        /// <summary>
        /// Full volume, 100 by default; fades scale it between 0 and this value.
        /// </summary>
        private double currentVolume = 100;

        private Border playBorder;

        /// <summary>
        /// Set once full volume has been sent in the middle section, so it is not re-sent on every
        /// play event; cleared by Play and on each loop back.
        /// </summary>
        private bool commonVolumeSetted;

        /// <summary>
        /// Status tracked locally from the commands sent; SetPlayerCommand uses it to decide
        /// whether a command is raised.
        /// </summary>
        private PlayStatus bgmPlayStatus;

        /// <summary>
        /// Guards InitializePlay and UnInitializePlay so the player is obtained and released only
        /// once per cycle.
        /// </summary>
        private bool playInitialized;

        /// <summary>
        /// Kept so UnInitializePlay destroys the same player that InitializePlay obtained.
        /// </summary>
        private string m_strFilePath=string.Empty;

        public BgmPlayer(Border border)
        {
            // The border only hosts the player window; the player itself is obtained later, by
            // Play.
            playBorder = border;
            bgmPlayStatus = PlayStatus.Status_Stop;
            playInitialized = false;
        }

        /// <summary>
        /// 设置当前播放的音量
        /// </summary>
        public double CurrentVolume
        {
            get
            {
                return currentVolume;
            }
            set
            {
                currentVolume = value;
                // With no player nothing is sent, but the stored value is still used by the next
                // fade or Play.
                if (previewCommand != null)
                {
                    SetPlayerCommand(PreviewCommandID.PreviewCommandID_SetVolume, currentVolume);//调用设置音量   
                }
            }
        }

        /// <summary>
        /// Gets a player for the file, shows its window in the border and subscribes to its start
        /// and play events; does nothing if already initialized.
        /// </summary>
        private void InitializePlay(string filePath)
        {
            if (!playInitialized)
            {
                m_strFilePath=filePath;
                IPreviewOperator previewOperator = PbPreviewMgr.GetFilePlayer(filePath);
                previewCommand = previewOperator.Operate;
                previewHandler = previewOperator.PlayHandler;
                playBorder.Child = (UIElement)previewOperator.Window;

                previewHandler.OnPreviewStart += new PreviewStartHandler(PlayHandler_OnPreviewStart);
                previewHandler.OnPreviewPlay += new PreviewPlayHandler(PlayHandler_OnPreviewPlay);
                playInitialized = true;
            }
        }

        /// <summary>
        /// Reverses InitializePlay: destroys the player for the stored path, unsubscribes both
        /// handlers and clears the border child and command references.
        /// </summary>
        private void UnInitializePlay()
        {
            if (playInitialized)
            {
                PbPreviewMgr.DestroyMp4Player(m_strFilePath);

                // A new delegate for the same instance method compares equal to the subscribed
                // one, so this removal succeeds.
                previewHandler.OnPreviewStart -= new PreviewStartHandler(PlayHandler_OnPreviewStart);


                previewHandler.OnPreviewPlay -= new PreviewPlayHandler(PlayHandler_OnPreviewPlay);

                playBorder.Child = null;
                previewHandler = null;
                previewCommand = null;

                playInitialized = false;
            }
        }

        /// <summary>
        /// 播放开始测试
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="param"></param>
        void PlayHandler_OnPreviewStart(Object sender, IPreviewEventArgs param)
        {
            // Example: total length 10000 over 250 frames gives 40 per frame, so a fade-in point
            // of 2000 seeks to frame 50.
            frameRate = param.TotalTimelength / param.PreviewFrames;

            ulong SeekPos = (ulong)(musicFadePlayData.BeginFadeInPoint / frameRate);
            SetPlayerCommand(PreviewCommandID.PreviewCommandID_Seek, SeekPos);//seek
            // The pause takes effect here because Play has just set the status to playing.
            SetPlayerCommand(PreviewCommandID.PreviewCommandID_Pause, 1);

        }

        void PlayHandler_OnPreviewPlay(Object Sender, IPreviewEventArgs param)
        {
            // 转发到UI线程
            if (Dispatcher.CheckAccess())
            {
                // A zero frame count would make the time computation below divide by zero, so such
                // events are ignored.
                if (0 == param.PreviewFrames)
                {
                    return;
                }

                // Example: frame 125 of 250 with total length 10000 gives time 5000. All
                // comparisons below are strict, so a time equal to a fade point, or before the
                // fade-in start, matches no branch and leaves the volume as it is.
                long CurrentTime = (long)((double)param.CurrentFrameIndex / (double)param.PreviewFrames * param.TotalTimelength);

                //设置淡出
                #region

                if (musicFadePlayData.BeginFadeInPoint < CurrentTime && musicFadePlayData.EndFadeInPoint > CurrentTime)
                {
                    PlayFadeIn(CurrentTime);
                    return;
                }
                if (musicFadePlayData.EndFadeInPoint < CurrentTime && musicFadePlayData.BeginFadeOutPoint > CurrentTime)
                {
                    // Full volume is sent only on the first event in the middle section.
                    if (!commonVolumeSetted)
                    {
                        SetPlayerCommand(PreviewCommandID.PreviewCommandID_SetVolume, currentVolume);
                        commonVolumeSetted = true;
                    }
                    return;
                }
                if (musicFadePlayData.BeginFadeOutPoint < CurrentTime && musicFadePlayData.EndFadeOutPoint > CurrentTime)
                {
                    PlayFadeOut(CurrentTime);
                    return;
                }
                if (musicFadePlayData.EndFadeOutPoint < CurrentTime)
                {
                    // Recomputed locally in doubles; the fallback seek to 0 is used only when the
                    // frame count is zero.
                    double frameRate = 0;
                    ulong SeekPos = 0;
                    if (0 != param.PreviewFrames)
                    {
                        frameRate = (double)param.TotalTimelength / (double)param.PreviewFrames;
                        SeekPos = (ulong)(musicFadePlayData.BeginFadeInPoint / frameRate);
                    }
                    // Clearing the flag lets full volume be sent again on the next pass through
                    // the middle section.
                    commonVolumeSetted = false;
                    SetPlayerCommand(PreviewCommandID.PreviewCommandID_Seek, SeekPos);
                }

                #endregion

            }
            else
            {
                // 转发到UI线程
                this.Dispatcher.Invoke(DispatcherPriority.Send, new PreviewPlayHandler(PlayHandler_OnPreviewPlay), Sender, param);
            }
        }

        private void PlayFadeIn(long CurrentTime)
        {
            long FadeInLength = musicFadePlayData.EndFadeInPoint - musicFadePlayData.BeginFadeInPoint;
            // Example: fade-in from 1000 to 3000 at time 2000 gives 0.5, so volume 100 becomes 50.
            double pos = (double)(CurrentTime - musicFadePlayData.BeginFadeInPoint) / FadeInLength;
            double setVolume = this.currentVolume * pos;
            SetPlayerCommand(PreviewCommandID.PreviewCommandID_SetVolume, setVolume);

        }

        private void PlayFadeOut(long CurrentTime)
        {
            long FadeOutLength = musicFadePlayData.EndFadeOutPoint - musicFadePlayData.BeginFadeOutPoint;
            // Example: fade-out from 8000 to 10000 at time 9500 gives 0.25, so volume 100 becomes
            // 25.
            double pos = (double)(musicFadePlayData.EndFadeOutPoint - CurrentTime) / FadeOutLength;
            double setVolume = this.currentVolume * pos;
            SetPlayerCommand(PreviewCommandID.PreviewCommandID_SetVolume, setVolume);
        }

        /// <summary>
        /// Stores the id and argument on the shared command, updates the local status and raises
        /// the change only when the status allows it. Stop and play are always raised, pause only
        /// while playing, and seek and volume only while playing or paused; other ids are stored
        /// but not raised. A player must exist, because previewCommand is used without a check.
        /// </summary>
        private void SetPlayerCommand(PreviewCommandID commandID, double param)
        {
            previewCommand.Id = commandID;
            previewCommand.wParam = param;

            switch (commandID)
            {
                case PreviewCommandID.PreviewCommandID_Stop:
                    bgmPlayStatus = PlayStatus.Status_Stop;
                    previewCommand.raise_OnCommandChange(null);
                    break;
                case PreviewCommandID.PreviewCommandID_Play:
                    bgmPlayStatus = PlayStatus.Status_Playing;
                    previewCommand.raise_OnCommandChange(null);
                    break;
                case PreviewCommandID.PreviewCommandID_Pause:
                    if (bgmPlayStatus == PlayStatus.Status_Playing)
                    {
                        bgmPlayStatus = PlayStatus.Status_Paused;
                        previewCommand.raise_OnCommandChange(null);
                    }
                    break;
                case PreviewCommandID.PreviewCommandID_Seek:
                    if ((bgmPlayStatus == PlayStatus.Status_Playing) || (bgmPlayStatus == PlayStatus.Status_Paused))
                    {
                        previewCommand.raise_OnCommandChange(null);
                    }
                    break;
                case PreviewCommandID.PreviewCommandID_SetVolume:
                    if ((bgmPlayStatus == PlayStatus.Status_Playing) || (bgmPlayStatus == PlayStatus.Status_Paused))
                    {
                        previewCommand.raise_OnCommandChange(null);
                    }
                    break;
                default:
                    break;
            }
        }

        public void Play(string filePath, FadePlayData playData)
        {
            /*
             * 播放一次背景音乐之后没有停止，同一个Controller保存同一个Player，直接再次播放的时候播放器
             * 仍然处于上次的播放状态，需要停止再播放
             * 切换场景的时候，可能不会发布停止消息。所以需要在播放之前加上一次停止状态。
            */            

            if (bgmPlayStatus != PlayStatus.Status_Stop) 
            {
                // Stopping first releases the previous player, so a new one is obtained for this
                // file.
                Stop();
            }

            if (String.IsNullOrEmpty (filePath) || playData == null)
            {
                // An empty path or missing fade data leaves the player stopped and released.
                return;
            }

            this.musicFadePlayData = playData;
            this.commonVolumeSetted = false;

            InitializePlay(filePath);
            // Starting at volume 0 keeps the sound silent until the fade-in ramp raises it.
            SetPlayerCommand(PreviewCommandID.PreviewCommandID_Play, 0);
            SetPlayerCommand(PreviewCommandID.PreviewCommandID_SetVolume, 0);
        }

        public void Stop()
        {
            // bug 10294 从背景音乐列表页编辑会报错
            // 如果本身播放状态就是停止，则不会有需要再次停止
            if (bgmPlayStatus == PlayStatus.Status_Stop)
            {
                // The stopped status means the player is already released, and SetPlayerCommand
                // would have no command object to use.
                return;
            }
            try
            {
                SetPlayerCommand(PreviewCommandID.PreviewCommandID_Stop, 0);
            }
            catch
            {
                throw;
            }
            finally
            {
                // This runs even if the stop command throws, so the player is released and its
                // handlers are removed either way.
                UnInitializePlay();
            }
        }
    }
}
