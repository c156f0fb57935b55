/*
 * Carries an untyped media payload and a NavigateType target, and both can be changed after
 * construction. It does not derive from EventArgs.
 */
namespace Bravenia.UI.Base
{
    public class NavigateEventArgs
    {
        public NavigateEventArgs(object info, NavigateType type)
        {
            mediaInfo = info;
            targetType = type;
        }

        /// <summary>
        /// Typed as object, so receivers must cast it to what they expect.
        /// </summary>
        public object MediaInfo
        {
            get { return mediaInfo; }
            set { mediaInfo = value; }
        }

        public NavigateType TargetType
        {
            get { return targetType; }
            set { targetType = value; }
        }

        private object mediaInfo;
        private NavigateType targetType;
    }
}
