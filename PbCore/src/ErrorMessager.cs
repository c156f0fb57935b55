using Poolbar.DataSource.ProjectData;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// Follows one project loading: the engine reports through LoadEvent, and errors shown while
    /// it runs are owned by MessageParent.
    /// </summary>
    public class ErrorMessager : IProjectTrack
    {
        private LoadHandler m_LoadEvent = new LoadHandler();

        public LoadHandler LoadEvent
        {
            get { return m_LoadEvent; }
        }

        public IMessageBoxParent MessageParent
        {
            get { return ErrorCase.MessageParent; }
            set { ErrorCase.MessageParent = value; }
        }
    }
}
