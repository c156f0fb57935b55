using System.Collections;

namespace PbCore
{
    /// <summary>
    /// Adds files to the project as materials, one by one, on the task thread. Each file is
    /// reported with its material or error. When the tray already holds the most materials it
    /// may (PBEnvironment.MaterialMax), the file is reported as beyond the limit and the rest
    /// are not added. The end is reported with a TotalCount of -1.
    /// </summary>
    public class AddMaterialTaskCommand : TaskCommand
    {
        private readonly ArrayList m_FileNames = new ArrayList();

        public AddMaterialTaskCommand(MaterialArrayList fileNames)
        {
            if (fileNames != null)
            {
                m_FileNames.AddRange(fileNames);
            }
        }

        /// <summary>Adds more files to the work while it runs.</summary>
        public void AddFiles(ICollection fileNames)
        {
            lock (m_FileNames)
            {
                m_FileNames.AddRange(fileNames);
            }
        }

        protected override void Execute()
        {
            int index = 0;
            while (!IsStopped)
            {
                string fileName;
                int total;
                lock (m_FileNames)
                {
                    if (index >= m_FileNames.Count)
                    {
                        break;
                    }
                    fileName = m_FileNames[index] as string;
                    total = m_FileNames.Count;
                }
                index++;

                AddMaterailTaskWorkingEventArgs args = new AddMaterailTaskWorkingEventArgs();
                args.FileName = fileName;
                args.PassedCount = index;
                args.TotalCount = total;
                if (PbMaterialMgr.GetMaterialNum() >= PBEnvironment.MaterialMax)
                {
                    args.IsNumBeyond = true;
                    OnTaskWorking(args);
                    break;
                }

                FacadeException error;
                args.Material = PbMaterialMgr.AddMaterial(fileName, out error);
                args.Error = error;
                OnTaskWorking(args);
            }

            AddMaterailTaskWorkingEventArgs end = new AddMaterailTaskWorkingEventArgs();
            end.TotalCount = -1;
            OnTaskWorking(end);
        }
    }
}
