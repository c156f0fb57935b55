using PbCore;

namespace PbAreas
{
    /// <summary>
    /// Moves or swaps two scenes of the timeline's story board (the scene list of PbSourceMgr).
    /// </summary>
    public class SourceCommand
    {
        private readonly int m_SrcIndex;
        private readonly int m_DesIndex;

        public SourceCommand(int srcIndex, int desIndex)
        {
            m_SrcIndex = srcIndex;
            m_DesIndex = desIndex;
        }

        /// <summary>Moves the scene at the source index to the destination index; the scenes between shift by one.</summary>
        public void ForwardExcute()
        {
            SourceAdvanceCollection sources = PbSourceMgr.GetSourceCollection();
            if (!IsValid(sources))
            {
                return;
            }
            sources.Move(m_SrcIndex, m_DesIndex);
        }

        /// <summary>Swaps the two scenes.</summary>
        public void ExchangeExcute()
        {
            SourceAdvanceCollection sources = PbSourceMgr.GetSourceCollection();
            if (!IsValid(sources))
            {
                return;
            }
            int first = System.Math.Min(m_SrcIndex, m_DesIndex);
            int second = System.Math.Max(m_SrcIndex, m_DesIndex);
            sources.Move(second, first);
            sources.Move(first + 1, second);
        }

        private bool IsValid(SourceAdvanceCollection sources)
        {
            return m_SrcIndex != m_DesIndex
                && m_SrcIndex >= 0 && m_SrcIndex < sources.Count
                && m_DesIndex >= 0 && m_DesIndex < sources.Count;
        }
    }
}
