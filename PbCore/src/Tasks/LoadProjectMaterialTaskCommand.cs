using System.Collections.Generic;
using Poolbar.DataSource.ProjectData;

namespace PbCore
{
    /// <summary>
    /// Hands the materials of a project being opened to the loading window one by one, counting
    /// them, on the task thread.
    /// </summary>
    public class LoadProjectMaterialTaskCommand : TaskCommand
    {
        private readonly Queue<IMaterial> m_Materials = new Queue<IMaterial>();
        private long m_AddedMaterialCount;

        public void AddMaterial(IMaterial material)
        {
            lock (m_Materials)
            {
                m_Materials.Enqueue(material);
            }
        }

        protected override void Execute()
        {
            while (!IsStopped)
            {
                IMaterial material;
                int left;
                lock (m_Materials)
                {
                    if (m_Materials.Count == 0)
                    {
                        return;
                    }
                    material = m_Materials.Dequeue();
                    left = m_Materials.Count;
                }
                m_AddedMaterialCount++;
                OnTaskWorking(new LoadProjectMaterialWorkingEventArgs(material, m_AddedMaterialCount, left));
            }
        }
    }
}
