/*
 * Runs one export in a fixed order: Export stores the owner window and resets the result to
 * ErError, then calls BeforeExport, then calls DoExport only when that returned ErOK, and always
 * calls AfterExport last. The stored result changes only through OnExportFinished, which a
 * subclass connects to a progress window's finished event with AttachFinishHandler, and the
 * handler then detaches itself. So Export returns ErError unless that event fired during one of
 * the three steps. A failing AfterExport result replaces the stored result only when the stored
 * result is ErOK.
 */
using System.Windows;
namespace Briradex.Export
{
    /// <summary>
    /// 所有导出器的基类
    /// </summary>
    public abstract class ExporterBase
    {
        #region "字段"
        /// <summary>
        /// Holds what BeforeExport returned for the current call, and Export uses it only to decide
        /// whether DoExport runs.
        /// </summary>
        private ExportResult m_BeforeResult = ExportResult.ErError;
        private ExportResult m_ExportResult = ExportResult.ErError;

        private Window m_OwnerWindow;
        #endregion "字段"

        protected abstract ExportResult BeforeExport();

        protected abstract void DoExport();

        /// <summary>
        /// 导出信息窗全文后的后续处理
        /// </summary>
        protected abstract ExportResult AfterExport();
        #region "公开的API"

        public abstract bool IsAvailable();
        /// <summary>
        /// 导出
        /// </summary>
        public ExportResult Export(Window ownerWindow)
        {
            OwnerWindow = ownerWindow;
            // The result is reset on every call, so a result from an earlier export is never
            // returned again.
            m_ExportResult = ExportResult.ErError;
            m_BeforeResult = BeforeExport();
            if (m_BeforeResult == ExportResult.ErOK)
            {
                DoExport();
            }

             // AfterExport runs even when BeforeExport failed and DoExport was skipped, so it must
             // handle both cases. If the stored result is ErOK and AfterExport returns a failure,
             // the failure is returned; if the stored result is already a failure, it is kept.
             ExportResult afterResult = AfterExport();
             if (m_ExportResult == ExportResult.ErOK && afterResult != ExportResult.ErOK)
             {
                 m_ExportResult = afterResult;
             }

             return m_ExportResult;
        }

        /// <summary>
        /// 读取导出结果
        /// </summary>
        public ExportResult ExportRet
        {
            get
            {
                return m_ExportResult;
            }
        }
        #endregion "公开的API"

        /// <summary>
        /// 窗口拥有者
        /// </summary>
        public Window OwnerWindow
        {
            get { return m_OwnerWindow; }
            set { m_OwnerWindow = value; }
        }

        protected void OnExportFinished(IExportProgressWindow sender, ExportProgressFinishedEventArgs e)
        {
            // Copies the progress window's final result into the value that Export and ExportRet
            // report.
            m_ExportResult = e.ExportFinishedResult;
            DetachFinishHandler(sender);
        }

        protected void AttachFinishHandler(IExportProgressWindow window)
        {
            window.ExportFinishedEvent += new ExportProgressFinishedEventHandler(OnExportFinished);
        }

        protected void DetachFinishHandler(IExportProgressWindow window)
        {
            // Removing a newly created delegate works because delegates compare equal when their
            // target and method match.
            window.ExportFinishedEvent -= new ExportProgressFinishedEventHandler(OnExportFinished);
        }
    }
}
