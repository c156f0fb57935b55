using Poolbar.DataSource.ProjectData;

namespace PbCore
{
    /// <summary>
    /// A movie in the tray. A movie is its own header; the scenes of a split movie point at it.
    /// </summary>
    public class Animation : MaterialAdvanceBase, IAnimation
    {
        private Animation m_Header;
        private bool m_IsLastScene;

        public Animation(IMaterial material)
            : base(material)
        {
            m_Header = this;
            AnimationExtendType = AnimationExtendType.EXTEND_OFF;
        }

        /// <summary>
        /// A scene of the movie, covering the given stretch of it.
        /// </summary>
        public Animation(Animation header, IRange sceneRange, bool isLastScene)
            : base(header.Material)
        {
            m_Header = header;
            SceneRange = sceneRange;
            m_IsLastScene = isLastScene;
            AnimationExtendType = AnimationExtendType.EXTEND_ON;
        }

        /// <summary>
        /// The stretch of the movie a scene covers; null for the movie itself.
        /// </summary>
        public IRange SceneRange { get; private set; }

        public override MaterialType Type
        {
            get { return MaterialType.Movie; }
        }

        public AnimationExtendType AnimationExtendType { get; set; }

        public bool IsExtend { get; set; }

        public ulong StartFrame
        {
            get { return (null == SceneRange) ? 0 : SceneRange.FrameBegin; }
        }

        public long StartPoint
        {
            get { return (long)(StartFrame * 1000 / Poolbar.EngineFacade.EngineFacade.FRAME_RATE); }
        }

        public AnimationStyleEnum StyleEnum
        {
            get
            {
                if (ReferenceEquals(m_Header, this))
                {
                    return IsExtend ? AnimationStyleEnum.IsMarksAnimated : AnimationStyleEnum.Simple;
                }
                return m_IsLastScene ? AnimationStyleEnum.TailMarker : AnimationStyleEnum.IsMarksAnimated;
            }
        }

        public IAnimation Header
        {
            get { return m_Header; }
        }
    }
}
