/*
 * Holds one material handed out while a project opens, with a running count of materials handed
 * out so far and how many still wait in the queue.
 */
using Poolbar.DataSource.ProjectData;

namespace PbCore
{
    /// <summary>One material of a project being opened, with how many are done and how many are left.</summary>
    public class LoadProjectMaterialWorkingEventArgs : TaskWorkingEventArgs
    {
        private readonly IMaterial m_Material;
        private readonly long m_AddedMaterialCount;
        private readonly long m_LeftTime;

        public LoadProjectMaterialWorkingEventArgs(IMaterial material, long addedMaterialCount, long leftTime)
        {
            m_Material = material;
            m_AddedMaterialCount = addedMaterialCount;
            m_LeftTime = leftTime;
        }

        public IMaterial Material
        {
            get { return m_Material; }
        }

        public long AddedMaterialCount
        {
            get { return m_AddedMaterialCount; }
        }

        /// <summary>
        /// This is a count of materials, not a time: with three queued, the first event carries
        /// count 1 and 2 left.
        /// </summary>
        public long LeftTime
        {
            get { return m_LeftTime; }
        }
    }
}
