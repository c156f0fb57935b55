// Stand-in for the label database of PMB (the photo manager that the editor imports from), which
// tells the labels the user gave each file. No such database is here, so every file comes back
// with no label, and the editor puts it in its no-label playlist.
using System.Collections.Generic;

namespace PMBLabel
{
    public class PMBLabelDatabase
    {
        private static readonly PMBLabelDatabase s_instance = new PMBLabelDatabase();

        public static PMBLabelDatabase GetInstance()
        {
            return s_instance;
        }

        /// <summary>The labels of the file at filePath.</summary>
        public List<string> GetLabels(string filePath)
        {
            return new List<string>();
        }
    }
}
