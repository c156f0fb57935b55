// Stands in for the render engine's material: the file as it was added. Its length is read from
// the file's header with TagLibSharp (0 for a picture or a file it cannot read); its shape is not
// known (0), and when it was shot is taken from the file's last write time.
using System;
using System.Globalization;
using System.IO;
using Poolbar.DataSource.PreviewData;
using Poolbar.DataSource.ProjectData;

namespace Poolbar.EngineFacade
{
    public class Material : IMaterial
    {
        public Material(string fileName)
        {
            Filename = fileName;
            DateTime = File.GetLastWriteTime(fileName).ToString(CultureInfo.InvariantCulture);
            Timelength = MediaLength.Read(fileName);
        }

        public string Filename { get; private set; }

        public string DateTime { get; set; }

        public double Aspect
        {
            get { return 0; }
        }

        public ulong Timelength { get; private set; }
    }
}
