/*
 * Declares shared types for the preview area: an abstract UserControl base whose subclasses must
 * implement selecting an item by index, and event data for preview playback, built-in subtitle
 * font settings and storyboard ranges. PlayEventArgs keeps the frame rate as a numerator,
 * Framerate, and a denominator, FramerateBase, so 30000 and 1001 give about 29.97 frames per
 * second. Every event-data property has a public setter, so handlers can change the values they
 * receive.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using PbResource;
using Poolbar.DataSource.ProjectData;
using PbCore;

using ProjectData = Poolbar.DataSource.ProjectData;
using System.Windows.Forms;
using Poolbar.DataSource.PreviewData;
using Poolbar.DataSource;
using System.Windows.Media.Animation;
namespace Briradex.PoolBar.Area.Preview
{
    public abstract class StoryBoradArea : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each concrete area defines how the item at this index becomes selected.
        /// </summary>
        public abstract void SetItemSelected(ulong index);
        protected void RaiseItemDBClickEvent(ulong newIndex, ulong oldIndex, System.Windows.Forms.MouseButtons mouseButton)
        {

        }
        protected void RaiseItemMouseClickEvent(ulong newIndex, ulong oldIndex, System.Windows.Forms.MouseButtons mouseButton)
        {

        }
        protected void RaiseItemSelectChangedEvent(ulong newIndex, ulong oldIndex)
        {

        }
    }
    /// <summary>
    /// 预览参数
    /// </summary>
    public class PlayEventArgs : EventArgs
    {
        /// <summary>
        /// 总的预览帧数
        /// </summary>
        public ulong PreviewFrames
        { get; set; }
        /// <summary>
        /// 视频帧率的分子
        /// </summary>
        public uint Framerate
        { get; set; }
        /// <summary>
        /// 视频帧率的分母
        /// </summary>
        public uint FramerateBase
        { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public ulong ErrorCode
        { get; set; }
        /// <summary>
        /// 当前帧的序号
        /// </summary>
        public ulong CurrentFrameIndex
        { get; set; }
        /// <summary>
        /// 视频总的播放时间
        /// </summary>
        public ulong TotalTimelength
        { get; set; }
        /// <summary>
        /// 总的帧数
        /// </summary>
        public ulong TotalFrames
        { get; set; }
        public string VedioFile
        { get; set; }
    }

    /// <summary>
    /// 内置字幕配置参数
    /// </summary>
    public class FontSettingEvevtArgs : EventArgs
    {
        /// <summary>
        /// Backing field for FontInfoArgs; null until it is set.
        /// </summary>
        private FontsInfo fontInfoArgs;

        public FontsInfo FontInfoArgs
        {
            get { return fontInfoArgs; }
            set { fontInfoArgs = value; }
        }
    }

    public class StoryBoradAreaEventArgs : EventArgs
    {
        /// <summary>
        /// The range given here can be replaced later through the Range setter.
        /// </summary>
        public StoryBoradAreaEventArgs(IRange range)
        {
            m_range = range;
        }

        public Poolbar.DataSource.ProjectData.IRange Range
        {
            get { return m_range; }
            set { m_range = value; }
        }

        Poolbar.DataSource.ProjectData.IRange m_range;
    }


}
