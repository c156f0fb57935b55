// Stands in for the device's import program, which the editor starts (the registry's
// ImporterPath) with the arguments of TemujinBaseUI.StartImporter: the instruction file, the
// output file, the owner window, the centre x and y, the calling program. The device is the
// folder Device beside this program: its files are written to the output file as the editor
// reads them (XmlFileReader.GetFileList), one import group and one playlist of them named by
// their first date, and the exit code 1 tells a finished import. With the folder missing or
// empty nothing is written and the exit code is 0.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bravenia.Model;

namespace Importer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string device = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device");
            string[] files = Directory.Exists(device) ? Directory.GetFiles(device) : new string[0];
            if (files.Length == 0)
            {
                return 0;
            }
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            int pictures = files.Count(MediaFileManager.GetInstance().IsPicture);
            string type = pictures == files.Length ? "image" : pictures == 0 ? "movie" : "movieAndImage";
            string name = files.Min(file => File.GetLastWriteTime(file)).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            string group = Guid.NewGuid().ToString();
            new XElement("import",
                new XElement("contents", files.Select(file => new XElement("content", new XAttribute("sourcePath", file),
                    new XElement("metadata", new XAttribute("groupGuid", group))))),
                new XElement("sceneList", new XAttribute("type", type), new XAttribute("name", name),
                    files.Select(file => new XElement("content", new XAttribute("sourcePath", file))))).Save(args[1]);
            return 1;
        }
    }
}
