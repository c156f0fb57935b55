// Stands in for the render engine's material: the file as it was added. No media is probed
// here: a movie's length and shape are not known (0), and when it was shot is taken from the
// file's last write time.
using System;
using System.Globalization;
using System.IO;
using Poolbar.DataSource.ProjectData;

namespace Poolbar.EngineFacade
{
    public class Material : IMaterial
    {
        public Material(string fileName)
        {
            Filename = fileName;
            DateTime = File.GetLastWriteTime(fileName).ToString(CultureInfo.InvariantCulture);
        }

        public string Filename { get; private set; }

        public string DateTime { get; set; }

        public double Aspect
        {
            get { return 0; }
        }

        public ulong Timelength
        {
            get { return 0; }
        }
    }
}
