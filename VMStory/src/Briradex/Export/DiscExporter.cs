/*
 * Exports the open project to an external program by saving it to a temporary .vmp file and
 * launching the executable at PBEnvironment.TorontoPath with that file as input. IsAvailable gates
 * the feature on the executable existing. BeforeExport and AfterExport do nothing. DoExport saves
 * the file, strips the material and scene-list XML nodes when WithMaterials is 0, then starts the
 * process. The static m_tmpPrjFilePath is set first in DoExport and then read by both helpers, so
 * they must not run before it.
 */
using System;
using System.Diagnostics;
using PbCore;
using System.IO;
using System.Xml;


namespace Briradex.Export
{
    /// <summary>
    /// 刻录到工具菜单，启动Toronto
    /// </summary>
    public class DiscExporter : ExporterBase
    {
        /// <summary>
        /// Switch placed before the quoted project path on the command line.
        /// </summary>
        private const string COMMAND_CONST_STR = "/input";
        private const string PROJECT_FILE_EXTENSION = ".vmp";
        /// <summary>
        /// With the constants this yields e.g. /input "C:\Temp\tmp1A2B.tmp.vmp"; the quotes keep a
        /// path containing spaces as one argument.
        /// </summary>
        private const string START_PROCESS_ARGUMENT_FORMAT = "{0} \"{1}\"";
        private const string TMP_PRJ_FILE_XML_NAMESPACE = "http://xmlns.sony.net/pelvovan/vcm";

        /// <summary>
        /// Static, so every instance shares it and each export overwrites it.
        /// </summary>
        private static string m_tmpPrjFilePath;

        /// <summary>
        /// 该导出在PB中的功能是否可用
        /// </summary>
        /// <returns></returns>
        public override bool IsAvailable()
        {
            // The feature is offered only when the path is non-empty and names an existing file.
            if(!String.IsNullOrEmpty(PBEnvironment.TorontoPath )
                && File.Exists(PBEnvironment.TorontoPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 导出前操作：无
        /// </summary>
        /// <returns></returns>
        protected override ExportResult BeforeExport()
        {
            return ExportResult.ErSucceeded;
        }

        /// <summary>
        /// 导出中的操作：另存为项目文件，并删除相关的VCM节点（素材列表节点，场景列表节点）
        /// </summary>
        protected override void DoExport()
        {
            try
            {
                // GetTempFileName creates an empty file and returns its name, e.g. tmp1A2B.tmp, so
                // the project is saved to tmp1A2B.tmp.vmp. If no temp file can be created it
                // throws and the export stops with an error.
                m_tmpPrjFilePath = string.Format("{0}{1}", Path.GetTempFileName(), PROJECT_FILE_EXTENSION);
            }
            catch
            {
                PbMessageBox.ShowStartTorontoErrorInfo(null);
                return;
            }

            //以临时文件名保存项目文件
            if(!PbProjectMgr.SaveTempProject(m_tmpPrjFilePath, false))
            {
                PbMessageBox.ShowStartTorontoErrorInfo(null);
                return;
                
            }

            //如果不带素材
            bool bResult ;
            // A value of 0 means the project is exported without materials, so those nodes are
            // removed from the saved copy before launch.
            if(PBEnvironment.WithMaterials==0)
            {
                //删除素材信息
                bResult = DeleteMaterialInfoInProjectFile();
                if (!bResult)
                {
                    PbMessageBox.ShowStartTorontoErrorInfo(null);
                    return;
                }
              
            }
          

            // Launch runs only after saving and optional stripping, so the program reads the
            // finished file.
            bResult = StartToronto();
            if(!bResult)
            {
                try
                {
                    // Only a launch that threw is cleaned up; a failed delete is ignored because
                    // the export has already failed.
                    File.Delete(m_tmpPrjFilePath);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// 导出后操作：无
        /// </summary>
        /// <returns></returns>
        protected override ExportResult AfterExport()
        {
            return ExportResult.ErSucceeded;
        }

        /// <summary>
        /// 删除刚刚保存的项目文件中的素材信息
        /// 直接操作xml文件，效率较低
        /// </summary>
        /// <returns>false，出错; true,删除成功</returns>
        private bool DeleteMaterialInfoInProjectFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched while
            // loading.
            xmlDoc.XmlResolver = null;
            bool bResult = true;
            try
            {
                xmlDoc.Load(m_tmpPrjFilePath);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                // The prefix is arbitrary; it only has to match the one used in the XPath queries
                // below.
                nsmgr.AddNamespace("namespaceName", TMP_PRJ_FILE_XML_NAMESPACE);
                // The search covers the whole document, but only the first matching element is
                // removed; if none is found it is skipped.
                XmlNode xn = xmlDoc.SelectSingleNode("//namespaceName:contents", nsmgr);
                if (null != xn)
                {
                    xn.ParentNode.RemoveChild(xn);
                }

                XmlNode xnSceneList = xmlDoc.SelectSingleNode("//namespaceName:sceneList", nsmgr);
                if (null != xnSceneList)
                {
                    xnSceneList.ParentNode.RemoveChild(xnSceneList);
                }
                
                // Overwrites the same temp file. An exception from loading, querying or saving
                // makes the method return false.
                xmlDoc.Save(m_tmpPrjFilePath);
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// 启动Toronto
        /// </summary>
        private bool StartToronto()
        {
            if (!File.Exists(PBEnvironment.TorontoPath))
            {
                PbMessageBox.ShowStartTorontoErrorInfo(null);
            }
            Process toronto = new Process();
            ProcessStartInfo toronto_start_info = new ProcessStartInfo();
            toronto_start_info.FileName = PBEnvironment.TorontoPath;
            toronto_start_info.Arguments = string.Format(START_PROCESS_ARGUMENT_FORMAT, COMMAND_CONST_STR, m_tmpPrjFilePath);
            toronto_start_info.UseShellExecute = false;
            toronto.StartInfo = toronto_start_info;

            bool bResult = true;
            try
            {
                // An exception from Start is turned into false, which leads DoExport to delete the
                // temp file.
                if (!toronto.Start())
                {
                    PbMessageBox.ShowStartTorontoErrorInfo(null);

                }
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }
    }
}
