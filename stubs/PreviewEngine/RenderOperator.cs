// Stands in for the render engine rendering a timeline to a file. There is no encoder here:
// Exec runs on a worker thread, reports the start, one step per scene, and the end, and leaves
// an empty file under the output name (an error is reported when it cannot be written); Cancel
// stops it at the next step.
using System;
using System.IO;
using System.Threading;
using Poolbar.DataSource.ProjectData;

namespace Poolbar.DataSource.RenderData
{
    public class RenderOperator : IRenderOperator, IProcessControl
    {
        private readonly ITimeline m_Timeline;
        private readonly RenderCommand m_Command = new RenderCommand();
        private readonly RenderHandler m_Handler = new RenderHandler();
        private volatile bool m_IsCanceled;

        public RenderOperator(ITimeline timeline)
        {
            m_Timeline = timeline;
            ExportOutPoint = -1;
            m_Command.OnCommandChange += OnCommandChange;
        }

        public RenderCommand Operate { get { return m_Command; } }
        public RenderHandler EventHandler { get { return m_Handler; } }
        public string ExportFilename { get; set; }
        public ExportMediaType ExportType { get; set; }
        public RenderMP4AVCQuality Mp4AvcQuality { get; set; }
        public RenderAVCHDQuality AvchdQuality { get; set; }
        public RenderMPEG2Quality Mpeg2Quality { get; set; }
        public RenderEnhanceVideo EnhanceVideo { get; set; }
        public ExportStandar StandarType { get; set; }
        public RenderAspectType AspectType { get; set; }
        public long ExportOutPoint { get; set; }

        private void OnCommandChange(object sender, RenderCommand command)
        {
            switch (command.Id)
            {
                case RenderCommandID.Exec:
                    m_IsCanceled = false;
                    Thread worker = new Thread(Render);
                    worker.IsBackground = true;
                    worker.Start();
                    break;
                case RenderCommandID.Cancel:
                    Cancel();
                    break;
            }
        }

        private void Render()
        {
            ulong total = m_Timeline == null ? 0 : (ulong)m_Timeline.Count;
            RenderEventArgs args = new RenderEventArgs(this, total);
            m_Handler.RaiseStart(this, args);
            for (ulong i = 0; i < total; i++)
            {
                if (m_IsCanceled || args.IsCancel)
                {
                    m_Handler.RaiseCanceled(this, args);
                    return;
                }
                args.Process = i + 1;
                m_Handler.RaiseRenderring(this, args);
            }
            try
            {
                File.WriteAllBytes(ExportFilename, new byte[0]);
            }
            catch (Exception)
            {
                args.ErrorCode = -1;
                m_Handler.RaiseError(this, args);
                return;
            }
            m_Handler.RaiseEnd(this, args);
        }

        public void Suspend()
        {
        }

        public void Resume()
        {
        }

        public void Cancel()
        {
            m_IsCanceled = true;
        }

        private class RenderEventArgs : IRenderEventArgs
        {
            private readonly IProcessControl m_Control;
            private readonly ulong m_Total;

            public RenderEventArgs(IProcessControl control, ulong total)
            {
                m_Control = control;
                m_Total = total;
            }

            public ulong Process { get; set; }
            public ulong TotalLength { get { return m_Total; } }
            public long ErrorCode { get; set; }
            public bool IsCancel { get; set; }
            public IProcessControl ProcessControl { get { return m_Control; } }
        }
    }
}
