// Stand-in for the authoring server (reached through the ASProxy library): it makes the disc image
// of an export definition, the XML that the editor writes for a disc. Every file that the
// definition names (the values of its attributes whose names end in "Path") must exist, else the
// definition is refused. The files are then copied, with the definition, into the folder
// DiscImage under the work folder, on a worker thread that reports each step and its percent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace ASProxy
{
    public class DiscImageMaker
    {
        private const string IMAGE_FOLDER = "DiscImage";
        private const string DEFINITION_FILE = "Definition.xml";

        private readonly string m_workFolder;
        private volatile bool m_cancelled;

        public DiscImageMaker(string workFolder)
        {
            m_workFolder = workFolder;
        }

        /// <summary>The files that the definition names, in the order it names them.</summary>
        public static List<string> GetNamedFiles(string definitionFile)
        {
            return XDocument.Load(definitionFile).Descendants()
                .SelectMany(element => element.Attributes())
                .Where(attribute => attribute.Name.LocalName.EndsWith("Path", StringComparison.OrdinalIgnoreCase)
                    && !string.IsNullOrEmpty(attribute.Value))
                .Select(attribute => attribute.Value)
                .Distinct()
                .ToList();
        }

        public AuthoringServerResult Start(string definitionFile, IExportCallbackRef callback)
        {
            List<string> files;
            try
            {
                files = GetNamedFiles(definitionFile);
            }
            catch (Exception)
            {
                return AuthoringServerResult.ERROR_FILE;
            }
            if (files.Any(file => !File.Exists(file)))
            {
                return AuthoringServerResult.ERROR_FILE;
            }
            m_cancelled = false;
            Thread worker = new Thread(() => Make(definitionFile, files, callback));
            worker.IsBackground = true;
            worker.Start();
            return AuthoringServerResult.ASR_OK;
        }

        public void Cancel()
        {
            m_cancelled = true;
        }

        private void Make(string definitionFile, List<string> files, IExportCallbackRef callback)
        {
            try
            {
                string imageFolder = Path.Combine(m_workFolder, IMAGE_FOLDER);
                callback.ExportProgress(ExportPhase.Initializing, 0, 0);
                if (Directory.Exists(imageFolder))
                {
                    Directory.Delete(imageFolder, true);
                }
                Directory.CreateDirectory(imageFolder);
                callback.ExportProgress(ExportPhase.Initializing, 100, 0);

                callback.ExportProgress(ExportPhase.MenuMaking, 0, 0);
                File.Copy(definitionFile, Path.Combine(imageFolder, DEFINITION_FILE), true);
                callback.ExportProgress(ExportPhase.MenuMaking, 100, 5);

                for (int i = 0; i < files.Count; i++)
                {
                    if (m_cancelled)
                    {
                        return;
                    }
                    string target = Path.Combine(imageFolder, string.Format("{0:0000}_{1}", i, Path.GetFileName(files[i])));
                    File.Copy(files[i], target, true);
                    callback.ExportProgress(ExportPhase.FileConverting, (uint)((i + 1) * 100 / files.Count), (uint)(5 + (i + 1) * 90 / files.Count));
                }
                if (m_cancelled)
                {
                    return;
                }
                callback.ExportProgress(ExportPhase.DiscImageMaking, 100, 100);
                callback.ExportCompleted(imageFolder);
            }
            catch (IOException)
            {
                callback.ExportFailed(AuthoringServerResult.ERROR_FILE);
            }
            catch (UnauthorizedAccessException)
            {
                callback.ExportFailed(AuthoringServerResult.ERROR_FILE);
            }
        }
    }
}
