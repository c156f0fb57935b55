// Stand-in for the disc burner drives of the machine: one drive, its letter, the name shown for
// it, the folder that stands for the disc in it, the kind of disc and its capacity in bytes.
using ASProxy;

namespace DiscBurner
{
    public class BurnerDrive
    {
        public sbyte Letter { get; set; }
        public string Name { get; set; }
        public string Folder { get; set; }
        public MediaType MediaType { get; set; }
        public ulong Capacity { get; set; }
        /// <summary>The disc was ejected and not yet put back (its folder not written since).</summary>
        internal bool Ejected { get; set; }
        internal System.DateTime EjectTime { get; set; }
    }
}
