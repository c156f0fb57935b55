// Stand-in for the label database of PMB (the photo manager that the editor imports from), which
// tells the labels the user gave each file. The labels are listed in PMBLabels.xml beside the
// program:
//   <PMBLabels><File Path="..."><Label>...</Label></File></PMBLabels>
// (Path named relative to the file's folder, or in full). A file not listed, or without that file,
// has no label, and the editor puts it in its no-label playlist.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PMBLabel
{
    public class PMBLabelDatabase
    {
        private const string LABELS_FILE = "PMBLabels.xml";

        private static readonly PMBLabelDatabase s_instance = new PMBLabelDatabase();

        public static PMBLabelDatabase GetInstance()
        {
            return s_instance;
        }

        /// <summary>The labels of the file at filePath.</summary>
        public List<string> GetLabels(string filePath)
        {
            string labelsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LABELS_FILE);
            if (!File.Exists(labelsFile))
            {
                return new List<string>();
            }
            string folder = Path.GetDirectoryName(labelsFile);
            return XDocument.Load(labelsFile).Root.Elements("File")
                .Where(file => string.Equals(Path.GetFullPath(Path.Combine(folder, (string)file.Attribute("Path"))), Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase))
                .SelectMany(file => file.Elements("Label")).Select(label => label.Value).ToList();
        }
    }
}
